/*
 * Carries one contributor's outcome during resolution: the branch id or name it found, a Handled
 * flag, and the scoped service provider that contributors resolve their dependencies from.
 */
using System;
using EvviRel.BranchAuthority.Abstractions;
using Volo.Abp.DependencyInjection;

namespace EvviRel.BranchAuthority
{
    public class BranchAuthorityResolveContext : IBranchAuthorityResolveContext, IServiceProviderAccessor
    {
        public BranchAuthorityResolveContext(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; }

        public string? AuthorityBranchIdOrName { get; set; }

        public bool Handled { get; set; }

        /// <summary>
        /// True when a value was set or a contributor marked the context handled without setting a
        /// value.
        /// </summary>
        public bool HasResolved()
        {
            return Handled || (AuthorityBranchIdOrName != null);
        }
    }
}
