/*
 * A user whose tenant may be null, with per-user permission settings; ToUserIdentifier pairs
 * TenantId and Id into a UserIdentifier.
 */
using Abp.Zero;

namespace Peltafen.Compliance.Authorization.Users;

public class User : Entity<long>, IMayHaveTenant
{
    public virtual int? TenantId { get; set; }

    public virtual string UserName { get; set; }

    public virtual string Name { get; set; }

    public virtual string Surname { get; set; }

    public virtual ICollection<UserPermissionSetting> Permissions { get; set; }

    public virtual UserIdentifier ToUserIdentifier() => new UserIdentifier(TenantId, Id);
}
