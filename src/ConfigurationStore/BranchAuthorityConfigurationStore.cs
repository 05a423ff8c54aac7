/*
 * Serves branches and user assignments from the configured options arrays, wrapping each
 * synchronous search in a completed task. No lookup here consults IsActive, so inactive branches
 * are returned like any other, and any check on them happens elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;
using EvviRel.BranchAuthority.Abstractions.ConfigurationStore;
using Microsoft.Extensions.Options;

namespace EvviRel.BranchAuthority.ConfigurationStore
{
    public class BranchAuthorityConfigurationStore : IBranchAuthorityStore
    {
        protected virtual EvviRelDefaultBranchAuthorityStoreOptions Options { get; }

        public BranchAuthorityConfigurationStore(IOptions<EvviRelDefaultBranchAuthorityStoreOptions> options)
        {
            // The options are read once, at construction, and later option changes are not seen.
            Options = options.Value;
        }

        public virtual Task<BranchAuthorityConfiguration?> FindAsync(Guid id)
        {
            // An unknown id gives null. With duplicate ids, the first entry in the array wins.
            return Task.FromResult(Options.AuthorityBranches.FirstOrDefault(b => b.Id == id));
        }

        public virtual Task<BranchAuthorityConfiguration?> FindAsync(string name)
        {
            // The query is upper-cased before an exact match, so "nOrTh" becomes "NORTH" and finds
            // North. A null name throws.
            return Task.FromResult(Options.AuthorityBranches.FirstOrDefault(b => b.NormalizedName == name.ToUpperInvariant()));
        }

        public virtual Task<BranchAuthorityConfiguration?> FindDefaultUserBranchAsync(Guid userId)
        {
            // The first assignment marked default wins. If its branch id is missing from
            // AuthorityBranches, the result is null.
            var userBranch = Options.UserAuthorityBranches.FirstOrDefault(u => u.UserId == userId && u.IsDefault);
            return userBranch == null ? Task.FromResult<BranchAuthorityConfiguration?>(null) : FindAsync(userBranch.BranchId);
        }

        public virtual Task<Dictionary<Guid, string>> GetUserAuthorityBranchConfigurationsAsync(Guid userId)
        {
            // The hash set collapses duplicate assignments of the same branch.
            var branchIds = Options.UserAuthorityBranches.Where(u => u.UserId == userId).Select(u => u.BranchId).ToHashSet();
            // Filtering AuthorityBranches drops assignments to unlisted branch ids. A user with no
            // assignments gets an empty map. Duplicate branch ids in the array make ToDictionary
            // throw.
            return Task.FromResult(Options.AuthorityBranches.Where(b => branchIds.Contains(b.Id)).ToDictionary(b => b.Id, b => b.Name));
        }
    }
}
