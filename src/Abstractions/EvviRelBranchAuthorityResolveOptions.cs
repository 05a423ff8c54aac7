/*
 * Ordered list of resolve contributors. The list itself can't be replaced, but tests append to it
 * through Configure.
 */
using System.Collections.Generic;

namespace EvviRel.BranchAuthority.Abstractions
{
    public class EvviRelBranchAuthorityResolveOptions
    {
        public List<IBranchAuthorityResolveContributor> BranchAuthorityResolvers { get; } = new List<IBranchAuthorityResolveContributor>();
    }
}
