// Stand-in for Abp.ZeroCore's UserPermissionSetting.
namespace Abp.Zero;

/// <summary>
/// No TenantId, unlike Abp's class.
/// </summary>
public class UserPermissionSetting : Entity<long>
{
    public virtual long UserId { get; set; }

    public virtual string Name { get; set; }

    public virtual bool IsGranted { get; set; }
}
