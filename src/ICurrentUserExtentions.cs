/*
 * Reads the branch id from the user's "BranchId" claim. It returns the parsed Guid only when the
 * claim exists, is not blank and parses; a value such as "abc" gives null.
 */
using System;
using Volo.Abp;
using Volo.Abp.Users;

namespace EvviRel.BranchAuthority
{
    public static class ICurrentUserExtentions
    {
        public static Guid? FindAuthorityBranchId(this ICurrentUser currentUser)
        {
            Check.NotNull(currentUser, nameof(currentUser));

            var branchIdClaim = currentUser.FindClaim("BranchId");
            return branchIdClaim?.Value.IsNullOrWhiteSpace() == false && Guid.TryParse(branchIdClaim.Value, out var parsedBranchId)
                ? parsedBranchId
                : null;
        }
    }
}
