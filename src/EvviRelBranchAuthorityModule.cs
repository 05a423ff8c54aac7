/*
 * Registers the branch authority services: the shared async-local accessor, store options bound
 * from configuration, a default store, a result accessor that discards results, and the
 * CurrentUser contributor.
 */
using EvviRel.BranchAuthority.Abstractions;
using EvviRel.BranchAuthority.Abstractions.ConfigurationStore;
using EvviRel.BranchAuthority.ConfigurationStore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Autofac;
using Volo.Abp.Data;
using Volo.Abp.Caching;
using Volo.Abp.EventBus.Abstractions;
using Volo.Abp.Modularity;
using Volo.Abp.Security;
using Volo.Abp.Settings;
using Microsoft.Extensions.Configuration;

namespace EvviRel.BranchAuthority
{
    [DependsOn(
        typeof(AbpAutofacModule),
        typeof(EvviRelBranchAuthorityAbstractionsModule),
        typeof(AbpDataModule),
        typeof(AbpSecurityModule),
        typeof(AbpSettingsModule),
        typeof(AbpCachingModule),
        typeof(AbpEventBusAbstractionsModule)
    )]
    public class EvviRelBranchAuthorityModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // The single shared instance is registered, so every consumer reads and writes the
            // same async-local value.
            context.Services.AddSingleton<ICurrentAuthorityBranchAccessor>(AsyncLocalCurrentAuthorityBranchAccessor.Instance);

            var configuration = context.Services.GetConfiguration();
            // The store options are bound from the application's configuration.
            Configure<EvviRelDefaultBranchAuthorityStoreOptions>(configuration);

            // TryAdd keeps any store or result accessor that was registered earlier, so these are
            // only fallbacks.
            context.Services.TryAddTransient<IBranchAuthorityStore, BranchAuthorityConfigurationStore>();
            context.Services.TryAddSingleton<IBranchAuthorityResolveResultAccessor, NullBranchAuthorityResolveResultAccessor>();

            Configure<EvviRelBranchAuthorityResolveOptions>(options =>
            {
                // Inserting at index 0 makes the claim-based contributor run first, which lets the
                // resolver pass its value on to later contributors that may override it.
                options.BranchAuthorityResolvers.Insert(0, new CurrentUserAuthorityBranchResolveContributor());
            });
        }
    }
}
