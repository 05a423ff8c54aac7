/*
 * Branch lookups by id and by name, a user's default branch, and a map from the ids of a user's
 * branches to their names.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvviRel.BranchAuthority.Abstractions
{
    public interface IBranchAuthorityStore
    {
        Task<BranchAuthorityConfiguration?> FindAsync(Guid id);

        Task<BranchAuthorityConfiguration?> FindAsync(string name);

        Task<BranchAuthorityConfiguration?> FindDefaultUserBranchAsync(Guid userId);

        Task<Dictionary<Guid, string>> GetUserAuthorityBranchConfigurationsAsync(Guid userId);
    }
}
