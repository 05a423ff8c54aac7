using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;

namespace EvviRel.BranchAuthority.Tests
{
    public class NorthNameContributor : BranchAuthorityResolveContributorBase
    {
        public override string Name => "NorthName";

        public override Task ResolveAsync(IBranchAuthorityResolveContext context)
        {
            context.AuthorityBranchIdOrName = "north";
            return Task.CompletedTask;
        }
    }
}
