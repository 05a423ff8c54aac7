// ABP stand-in.
using System;

namespace Volo.Abp.DependencyInjection
{
    public interface IServiceProviderAccessor
    {
        IServiceProvider ServiceProvider { get; }
    }
}
