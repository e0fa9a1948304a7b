// Stand-in for Abp.EntityFrameworkCore's AbpDbContext, with its tenant filter.
using System.Linq.Expressions;
using Abp.Runtime.Session;

namespace Abp.EntityFrameworkCore;

public abstract class AbpDbContext : DbContext
{
    protected AbpDbContext(DbContextOptions options)
        : base(options)
    {
    }

    public IAbpSession AbpSession { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        var types = modelBuilder.Model.GetEntityTypes().Select(x => x.ClrType);
        foreach (var type in types.Where(x => typeof(IMustHaveTenant).IsAssignableFrom(x) || typeof(IMayHaveTenant).IsAssignableFrom(x)).ToList())
        {
            var entity = Expression.Parameter(type);
            var tenantId = Expression.Convert(Expression.Property(entity, "TenantId"), typeof(int?));
            var currentTenantId = Expression.Property(Expression.Property(Expression.Constant(this), nameof(AbpSession)), "TenantId");
            // Only a fixed tenant filter is added; Abp's context also hides soft-deleted rows and
            // lets filters be disabled.
            modelBuilder.Entity(type).HasQueryFilter(Expression.Lambda(Expression.Equal(tenantId, currentTenantId), entity));
        }
    }
}
