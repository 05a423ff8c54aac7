// ABP stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpServiceCollectionExtensions
    {
        public static IConfiguration GetConfiguration(this IServiceCollection services)
        {
            return (IConfiguration)services.Last(d => d.ServiceType == typeof(IConfiguration)).ImplementationInstance!;
        }

        public static void AddApplication<TStartupModule>(this IServiceCollection services)
            where TStartupModule : AbpModule
        {
            var moduleTypes = new List<Type>();
            AddWithDependencies(typeof(TStartupModule), moduleTypes);

            var context = new ServiceConfigurationContext(services);
            foreach (var assembly in moduleTypes.Select(t => t.Assembly).Distinct())
            {
                foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && typeof(ITransientDependency).IsAssignableFrom(t)))
                {
                    services.AddTransient(type);
                    foreach (var serviceType in type.GetInterfaces().Where(i => i != typeof(ITransientDependency)))
                    {
                        // Every other interface is exposed here, whereas ABP's default convention
                        // exposes only the class and the interfaces named after it.
                        services.AddTransient(serviceType, type);
                    }
                }
            }

            foreach (var moduleType in moduleTypes)
            {
                var module = (AbpModule)Activator.CreateInstance(moduleType)!;
                module.ServiceConfigurationContext = context;
                // Only this pass runs here. ABP also runs pre- and post-configure passes.
                module.ConfigureServices(context);
            }
        }

        private static void AddWithDependencies(Type moduleType, List<Type> moduleTypes)
        {
            if (moduleTypes.Contains(moduleType))
            {
                return;
            }

            foreach (var dependedType in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(d => d.DependedTypes))
            {
                AddWithDependencies(dependedType, moduleTypes);
            }

            moduleTypes.Add(moduleType);
        }
    }
}
