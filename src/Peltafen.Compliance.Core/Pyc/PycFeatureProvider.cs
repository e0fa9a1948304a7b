/*
 * Defines the App.PycModule feature, off by default unless a tenant's value overrides it.
 */
using Abp.Application.Features;

namespace Peltafen.Compliance.Pyc.Core;

public class PycFeatureProvider : FeatureProvider
{
    public override void SetFeatures(IFeatureDefinitionContext context)
    {
        context.Create("App.PycModule", "false");
    }
}
