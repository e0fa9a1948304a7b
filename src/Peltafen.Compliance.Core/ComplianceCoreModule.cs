/*
 * Turns multi-tenancy on, registers ComplianceDbContext as a transient AbpDbContext, and after all
 * modules have initialized, creates the database schema.
 */
using System.Reflection;
using Abp.AutoMapper;
using Abp.EntityFrameworkCore;
using Abp.Zero;
using Peltafen.Compliance.EntityFrameworkCore;

namespace Peltafen.Compliance;

[DependsOn(typeof(AbpAutoMapperModule), typeof(AbpZeroCoreModule))]
public class ComplianceCoreModule : AbpModule
{
    public override void PreInitialize()
    {
        Configuration.MultiTenancy.IsEnabled = true;
    }

    public override void Initialize()
    {
        IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        IocManager.Register<AbpDbContext, ComplianceDbContext>(DependencyLifeStyle.Transient);
    }

    public override void PostInitialize()
    {
        using var dbContext = IocManager.ResolveAsDisposable<AbpDbContext>();
        // EnsureCreated builds tables only when the database is absent; an existing database is
        // neither altered nor migrated.
        dbContext.Object.Database.EnsureCreated();
    }
}
