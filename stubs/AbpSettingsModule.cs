// ABP stand-in.
using Volo.Abp.Modularity;

namespace Volo.Abp.Settings
{
    public class AbpSettingsModule : AbpModule
    {
    }
}
