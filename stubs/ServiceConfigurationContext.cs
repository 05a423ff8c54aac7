// ABP stand-in.
using Microsoft.Extensions.DependencyInjection;

namespace Volo.Abp.Modularity
{
    public class ServiceConfigurationContext
    {
        public IServiceCollection Services { get; }

        public ServiceConfigurationContext(IServiceCollection services)
        {
            Services = services;
        }
    }
}
