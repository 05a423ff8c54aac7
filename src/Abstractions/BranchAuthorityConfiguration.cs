/*
 * Mutable record of one branch. The store matches NormalizedName against an upper-cased query, so
 * it must hold the upper-case form.
 */
using System;

namespace EvviRel.BranchAuthority.Abstractions
{
    public class BranchAuthorityConfiguration
    {
        public Guid Id { get; set; }

        public string Name { get; set; } = default!;

        public string NormalizedName { get; set; } = default!;

        public bool IsActive { get; set; }
    }
}
