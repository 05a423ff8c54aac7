/*
 * Base for resolve contributors: each supplies a Name, which the resolver records, and fills the
 * context in ResolveAsync.
 */
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;

namespace EvviRel.BranchAuthority
{
    public abstract class BranchAuthorityResolveContributorBase : IBranchAuthorityResolveContributor
    {
        public abstract string Name { get; }

        public abstract Task ResolveAsync(IBranchAuthorityResolveContext context);
    }
}
