/*
 * Gives Pyc application services the tenant and user managers, plus a helper that resolves the
 * session's tenant id.
 */
using Abp.Application.Services;
using Abp.Runtime.Session;
using Peltafen.Compliance.MultiTenancy;
using Peltafen.Compliance.Authorization.Users;

namespace Peltafen.Compliance.Pyc.Application
{
    /// <summary>
    /// Derive your application services from this class.
    /// </summary>
    public abstract class PycAppServiceBase : ApplicationService
    {
        public TenantManager TenantManager { get; set; }

        public UserManager UserManager { get; set; }

        protected async Task<int> GetTenantId()
        {
            // Loads the tenant entity for the session's tenant and returns its Id.
            return (await TenantManager.GetByIdAsync(AbpSession.GetTenantId())).Id;
        }
    }
}
