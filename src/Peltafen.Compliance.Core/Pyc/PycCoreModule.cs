/*
 * Registers PycFeatureProvider before initialization, on top of the core compliance module.
 */
namespace Peltafen.Compliance.Pyc.Core;

[DependsOn(typeof(ComplianceCoreModule))]
public class PycCoreModule : AbpModule
{
    public override void PreInitialize()
    {
        Configuration.Features.Providers.Add<PycFeatureProvider>();
    }
}
