// Stand-in for Abp.ZeroCore's TenantFeatureSetting.
namespace Abp.Zero;

/// <summary>
/// Lacks IMustHaveTenant, which Abp's class implements.
/// </summary>
public class TenantFeatureSetting : Entity<long>
{
    public virtual int TenantId { get; set; }

    public virtual string Name { get; set; }

    public virtual string Value { get; set; }
}
