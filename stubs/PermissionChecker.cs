// Stand-in for Abp.ZeroCore's PermissionChecker.
using Abp.Authorization;
using Abp.Runtime.Session;

namespace Abp.Zero;

public class PermissionChecker : IPermissionChecker, ITransientDependency
{
    public IRepository<UserPermissionSetting, long> UserPermissionSettingRepository { get; set; }

    public IAbpSession AbpSession { get; set; }

    public Task<bool> IsGrantedAsync(string permissionName) => Task.FromResult(IsGranted(permissionName));

    public bool IsGranted(string permissionName) => AbpSession.UserId.HasValue && IsGranted(AbpSession.ToUserIdentifier(), permissionName);

    public Task<bool> IsGrantedAsync(UserIdentifier user, string permissionName) => Task.FromResult(IsGranted(user, permissionName));

    /// <summary>
    /// Counts only user grants and ignores the tenant; Abp's checker also weighs roles and
    /// prohibitions.
    /// </summary>
    public bool IsGranted(UserIdentifier user, string permissionName) =>
        UserPermissionSettingRepository.Count(x => x.UserId == user.UserId && x.Name == permissionName && x.IsGranted) > 0;
}
