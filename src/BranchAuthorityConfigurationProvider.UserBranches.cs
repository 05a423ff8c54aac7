/*
 * Finds which branch ids a user belongs to by reading a short-lived cache first, then the store.
 * It also keeps a second, last-known-good copy for when the store fails. A failed store lookup is
 * logged and answered from that copy. Only when no copy exists is the resolve result flagged and
 * null returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Logging;

namespace EvviRel.BranchAuthority
{
    public partial class BranchAuthorityConfigurationProvider
    {
        protected virtual async Task<IReadOnlyCollection<Guid>?> GetUserBranchIdsAsync(Guid userId, AuthorityBranchResolveResult resolveResult)
        {
            // Without a tenant the key is a colon followed by the user id, so all tenantless users
            // share one key space.
            var cacheKey = $"{CurrentTenant.Id}:{userId}";
            var cacheItem = await UserBranchesCache.GetAsync(cacheKey);
            if (cacheItem != null)
            {
                // A cached list is returned without asking the store, so store changes only show
                // once the entry expires.
                return cacheItem.BranchIds;
            }

            try
            {
                var branchIds = (await GetUserBranchesFromStoreAsync(userId)).Keys.ToList();
                await UserBranchesCache.SetAsync(
                    cacheKey,
                    new EvviRelUserAuthorityBranchesCacheItem { BranchIds = branchIds },
                    new DistributedCacheEntryOptions { AbsoluteExpirationRelativeToNow = Options.UserBranchesCacheExpiration });
                // The fallback copy is refreshed on every successful lookup and written without
                // entry options.
                await LastKnownGoodUserBranchesCache.SetAsync(
                    cacheKey,
                    new EvviRelUserAuthorityBranchesLastKnownGoodCacheItem { BranchIds = branchIds });
                return branchIds;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(
                    ex,
                    "{ErrorCode}: branch membership lookup of user {UserId} failed",
                    MembershipLookupFailedErrorCode,
                    userId);
            }

            var lastKnownGood = await LastKnownGoodUserBranchesCache.GetAsync(cacheKey);
            if (lastKnownGood == null)
            {
                // When a fallback copy exists, the failure stays hidden from the resolve result.
                resolveResult.MembershipLookupFailed = true;
            }

            return lastKnownGood?.BranchIds;
        }
    }
}
