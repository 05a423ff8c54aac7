/*
 * Gives the current user's branch configuration or null. The tests show that refusals are thrown
 * as BusinessException.
 */
using System.Threading.Tasks;

namespace EvviRel.BranchAuthority.Abstractions
{
    public interface IBranchAuthorityConfigurationProvider
    {
        Task<BranchAuthorityConfiguration?> GetAsync(bool saveResolveResult = false);
    }
}
