/*
 * Registers this assembly's classes by convention, after the Pyc core module has initialized.
 */
using System.Reflection;
using Peltafen.Compliance.Pyc.Core;

namespace Peltafen.Compliance.Pyc.Application.Shared;

[DependsOn(typeof(PycCoreModule))]
public class PycApplicationSharedModule : AbpModule
{
    public override void Initialize()
    {
        IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
    }
}
