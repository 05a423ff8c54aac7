/*
 * Assigns one user to one branch. The store takes the first entry marked IsDefault as the user's
 * default.
 */
using System;

namespace EvviRel.BranchAuthority.Abstractions.ConfigurationStore
{
    public class UserAuthorityBranchConfiguration
    {
        public Guid UserId { get; set; }

        public Guid BranchId { get; set; }

        public bool IsDefault { get; set; }
    }
}
