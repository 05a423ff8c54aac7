/*
 * Branch checks are tuned here. Membership validation is on by default, and foreign branch
 * handling defaults to the enum's zero value, UseDefaultBranch. The lookup timeout is five seconds
 * and cache entries expire after five minutes.
 */
using System;

namespace EvviRel.BranchAuthority
{
    public class EvviRelBranchAuthorityOptions
    {
        public bool ValidateMembership { get; set; } = true;

        public ForeignBranchBehavior ForeignBranchBehavior { get; set; }

        public TimeSpan LookupTimeout { get; set; } = TimeSpan.FromSeconds(5);

        public TimeSpan UserBranchesCacheExpiration { get; set; } = TimeSpan.FromMinutes(5);
    }
}
