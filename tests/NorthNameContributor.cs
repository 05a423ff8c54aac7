/*
 * Test contributor that writes its BranchName, "north" unless set otherwise, into the context. It
 * overwrites whatever earlier contributors left, even with null.
 */
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;

namespace EvviRel.BranchAuthority.Tests
{
    public class NorthNameContributor : BranchAuthorityResolveContributorBase
    {
        public string? BranchName { get; set; } = "north";

        public override string Name => "NorthName";

        public override Task ResolveAsync(IBranchAuthorityResolveContext context)
        {
            context.AuthorityBranchIdOrName = BranchName;
            return Task.CompletedTask;
        }
    }
}
