/*
 * Starts after the shared and core modules, adds a mapping configurator to AutoMapper, then
 * registers this assembly's classes with the ABP container by convention.
 */
using Abp.Modules;
using System.Reflection;
using Peltafen.Compliance.Pyc.Application.Shared;
using Peltafen.Compliance.Pyc.Core;

namespace Peltafen.Compliance.Pyc.Application
{
    [DependsOn(typeof(PycApplicationSharedModule), typeof(PycCoreModule))]
    public class PycApplicationModule : AbpModule
    {
        public override void PreInitialize()
        {
            // Added in PreInitialize so the configurator is in place before AutoMapper builds its
            // mappings.
            Configuration.Modules.AbpAutoMapper().Configurators.Add(PycDtoMapper.CreateMappings);
        }

        public override void Initialize()
        {
            IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        }
    }
}
