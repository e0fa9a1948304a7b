/*
 * SQLite context opened with the configured connection string. It registers every long- or
 * int-keyed entity class found in this assembly and in the assembly that defines
 * UserPermissionSetting. It then lets the base class configure those entities, and finally sets up
 * PycChapter's owned cache and seeds document types.
 */
using Abp.Configuration.Startup;
using Abp.EntityFrameworkCore;
using Abp.Zero;
using Peltafen.Compliance.Documents;
using Peltafen.Compliance.Pyc.Core;

namespace Peltafen.Compliance.EntityFrameworkCore;

public class ComplianceDbContext : AbpDbContext
{
    public ComplianceDbContext(IAbpStartupConfiguration configuration)
        : base(new DbContextOptionsBuilder().UseSqlite(configuration.DefaultNameOrConnectionString).Options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        var types = new[] { typeof(ComplianceDbContext), typeof(UserPermissionSetting) }.SelectMany(x => x.Assembly.GetTypes());
        foreach (var type in types.Where(x => typeof(IEntity<long>).IsAssignableFrom(x) || typeof(IEntity<int>).IsAssignableFrom(x)))
        {
            modelBuilder.Entity(type);
        }

        // The base configures the entity types already in the model, so the registration loop must
        // run first.
        base.OnModelCreating(modelBuilder);
        // DocumentDefinitionCached is stored in PycChapter's table, not as an entity of its own.
        modelBuilder.Entity<PycChapter>().OwnsOne(x => x.DocumentDefinitionCached);
        // Required, so EF always creates the owned object, even when both of its columns are null.
        modelBuilder.Entity<PycChapter>().Navigation(x => x.DocumentDefinitionCached).IsRequired();
        modelBuilder.Entity<DocumentType>().HasData(new DocumentType { Id = 1, Name = "Lectura" }, new DocumentType { Id = 2, Name = "Evaluación" });
    }
}
