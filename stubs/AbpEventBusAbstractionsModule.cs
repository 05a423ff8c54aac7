// ABP stand-in.
using Volo.Abp.Modularity;

namespace Volo.Abp.EventBus.Abstractions
{
    public class AbpEventBusAbstractionsModule : AbpModule
    {
    }
}
