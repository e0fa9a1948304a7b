/*
 * Loads a tenant by id; GetAsync throws when the tenant is missing.
 */
namespace Peltafen.Compliance.MultiTenancy;

public class TenantManager : DomainService
{
    public IRepository<Tenant, int> TenantRepository { get; set; }

    public Task<Tenant> GetByIdAsync(int id) => TenantRepository.GetAsync(id);
}
