// Stand-in for the modules of Abp.ZeroCore and Abp.EntityFrameworkCore.
using System.Reflection;
using Abp.EntityFrameworkCore;

namespace Abp.Zero;

public class AbpZeroCoreModule : AbpModule
{
    public override void Initialize()
    {
        IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        IocManager.Register(typeof(IRepository<,>), typeof(EfCoreRepository<,>), DependencyLifeStyle.Transient);
    }
}
