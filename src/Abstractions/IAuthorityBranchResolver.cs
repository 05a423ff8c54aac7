/*
 * Resolves the raw branch id or name for the current call and reports which resolvers applied.
 */
using System.Threading.Tasks;

namespace EvviRel.BranchAuthority.Abstractions
{
    public interface IAuthorityBranchResolver
    {
        Task<AuthorityBranchResolveResult> ResolveAuthorityBranchIdOrNameAsync();
    }
}
