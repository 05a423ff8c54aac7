/*
 * Resolves the branch from the authenticated user's BranchId claim. It does nothing for anonymous
 * users, and it marks the context handled only when a usable id was found.
 */
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Users;

namespace EvviRel.BranchAuthority
{
    public class CurrentUserAuthorityBranchResolveContributor : BranchAuthorityResolveContributorBase
    {
        public const string ContributorName = "CurrentUser";

        public override string Name => ContributorName;

        public override Task ResolveAsync(IBranchAuthorityResolveContext context)
        {
            var currentUser = context.ServiceProvider.GetRequiredService<ICurrentUser>();
            if (currentUser.IsAuthenticated)
            {
                // The claim value passes through FindAuthorityBranchId, so a missing, blank or
                // non-Guid claim leaves the value null.
                context.AuthorityBranchIdOrName = currentUser.FindAuthorityBranchId()?.ToString();
                context.Handled = !string.IsNullOrWhiteSpace(context.AuthorityBranchIdOrName);
            }

            return Task.CompletedTask;
        }
    }
}
