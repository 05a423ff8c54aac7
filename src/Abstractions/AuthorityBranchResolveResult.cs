/*
 * Carries what branch resolution produced: the raw id or name, which resolvers applied, a foreign
 * branch id, and whether the membership lookup failed.
 */
using System;
using System.Collections.Generic;

namespace EvviRel.BranchAuthority.Abstractions
{
    public class AuthorityBranchResolveResult
    {
        public string? AuthorityBranchIdOrName { get; set; }

        public List<string> AppliedResolvers { get; } = new List<string>();

        public Guid? ForeignBranchAuthorityId { get; set; }

        public bool MembershipLookupFailed { get; set; }
    }
}
