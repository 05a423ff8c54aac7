/*
 * Works out which branch id or name applies to the current call by running the configured
 * contributors in order against a context built on a fresh service scope. Each contributor's name
 * is recorded in the result, and the first value found is kept. The CurrentUser contributor is
 * treated specially: its value is stored but does not end the search, so a later contributor can
 * replace it.
 */
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using System;


namespace EvviRel.BranchAuthority
{
    public class AuthorityBranchResolver : IAuthorityBranchResolver, ITransientDependency
    {        
        private readonly IServiceProvider _serviceProvider;
        private readonly EvviRelBranchAuthorityResolveOptions _options;

        public AuthorityBranchResolver(
            IOptions<EvviRelBranchAuthorityResolveOptions> options,
            IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            _options = options.Value;
        }

        /// <summary>
        /// Example: CurrentUser finds "X" from the claim and a later contributor finds "Y", so the
        /// result is "Y". If no later contributor resolves anything, the result stays "X". If
        /// nothing resolves at all, AuthorityBranchIdOrName stays null.
        /// </summary>
        public virtual async Task<AuthorityBranchResolveResult> ResolveAuthorityBranchIdOrNameAsync()
        {
            var result = new AuthorityBranchResolveResult();

            // Contributors resolve their services from this scope, and it is disposed once the
            // loop ends.
            using (var scope = _serviceProvider.CreateScope())
            {
                var context = new BranchAuthorityResolveContext(scope.ServiceProvider);

                foreach (var branchAuthorityResolver in _options.BranchAuthorityResolvers)
                {
                    await branchAuthorityResolver.ResolveAsync(context);
                    result.AppliedResolvers.Add(branchAuthorityResolver.Name);

                    // HasResolved is also true when a contributor sets Handled without setting a
                    // value. In that case a null id or name is copied and the search stops.
                    if (context.HasResolved())
                    {
                        result.AuthorityBranchIdOrName = context.AuthorityBranchIdOrName;

                        // Any contributor other than CurrentUser has the final word, so the loop
                        // stops at the first one that resolves.
                        if (branchAuthorityResolver.Name != CurrentUserAuthorityBranchResolveContributor.ContributorName)
                        {
                            break;
                        }

                        // A fresh context is needed here; otherwise HasResolved would stay true
                        // and the next contributor's result could not be told apart from the claim
                        // value.
                        context = new BranchAuthorityResolveContext(scope.ServiceProvider);
                    }
                }
            }

            return result;
        }
    }
}
