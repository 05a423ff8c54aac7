/*
 * Immutable pair of an optional branch id and an optional name, both set once by the constructor.
 */
using System;

namespace EvviRel.BranchAuthority.Abstractions
{
    public class BasicAuthorityBranchInfo
    {
        public Guid? AuthorityBranchId { get; }

        public string? Name { get; }

        public BasicAuthorityBranchInfo(Guid? authorityBranchId, string? name)
        {
            AuthorityBranchId = authorityBranchId;
            Name = name;
        }
    }
}
