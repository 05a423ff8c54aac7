/*
 * Module type with no ConfigureServices override, so it registers nothing of its own.
 */
using Volo.Abp.Modularity;

namespace EvviRel.BranchAuthority.Abstractions
{
    public class EvviRelBranchAuthorityAbstractionsModule : AbpModule
    {
    }
}
