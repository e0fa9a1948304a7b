/*
 * A test module on top of the application module; each bootstrap points the database at a new,
 * empty temporary file.
 */
using Peltafen.Compliance.Pyc.Application;

namespace Peltafen.Compliance.Pyc.Tests;

[DependsOn(typeof(PycApplicationModule))]
public class PycTestModule : AbpModule
{
    public override void PreInitialize()
    {
        Configuration.DefaultNameOrConnectionString = "Data Source=" + Path.GetTempFileName();
    }
}
