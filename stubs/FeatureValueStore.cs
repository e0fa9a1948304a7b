// Stand-in for Abp.ZeroCore's FeatureValueStore.
using Abp.Application.Features;

namespace Abp.Zero;

public class FeatureValueStore : IFeatureValueStore, ITransientDependency
{
    public IRepository<TenantFeatureSetting, long> TenantFeatureSettingRepository { get; set; }

    public Task<string> GetValueOrNullAsync(int tenantId, Feature feature) => Task.FromResult(GetValueOrNull(tenantId, feature));

    /// <summary>
    /// Reads tenant settings only; Abp's store also checks edition features.
    /// </summary>
    public string GetValueOrNull(int tenantId, Feature feature) =>
        TenantFeatureSettingRepository.FirstOrDefault(x => x.TenantId == tenantId && x.Name == feature.Name)?.Value;
}
