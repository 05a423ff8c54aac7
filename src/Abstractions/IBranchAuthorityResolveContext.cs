/*
 * Context shared by the contributors: each one may write the id or name and set Handled.
 */
using Volo.Abp.DependencyInjection;

namespace EvviRel.BranchAuthority.Abstractions
{
    public interface IBranchAuthorityResolveContext : IServiceProviderAccessor
    {
        string? AuthorityBranchIdOrName { get; set; }

        bool Handled { get; set; }
    }
}
