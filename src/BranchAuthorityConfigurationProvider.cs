/*
 * Turns the resolved branch id or name into a branch configuration for the current user. It loads
 * the branch from the store, rejects missing or inactive branches, and can check the branch
 * against the user's assigned branches. When the request names no branch, or names a foreign one
 * that is not rejected, it falls back to the user's default branch. Admins, as judged by user
 * name, skip the membership checks and get a placeholder branch when their default is unusable.
 * The resolve result can be stored for later readers and is marked when a foreign branch was
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Volo.Abp;
using Volo.Abp.Threading;
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Users;

namespace EvviRel.BranchAuthority
{
    public partial class BranchAuthorityConfigurationProvider : IBranchAuthorityConfigurationProvider, ITransientDependency
    {
        /// <summary>
        /// Raised only when a foreign branch is requested and ForeignBranchBehavior is Throw; the
        /// other behaviour falls back to the default branch instead.
        /// </summary>
        public const string ForeignBranchErrorCode = "EvviRel.BranchAuthority:010003";
        public const string MembershipLookupFailedErrorCode = "EvviRel.BranchAuthority:010004";

        public ILogger<BranchAuthorityConfigurationProvider> Logger { get; set; }

        protected virtual IAuthorityBranchResolver AuthorityBranchResolver { get; }
        protected virtual IBranchAuthorityStore BranchAuthorityStore { get; }
        protected virtual IBranchAuthorityResolveResultAccessor BranchAuthorityResolveResultAccessor { get; }
        protected virtual ICurrentUser CurrentUser { get; }
        protected virtual ICurrentTenant CurrentTenant { get; }
        protected virtual IDistributedCache<EvviRelUserAuthorityBranchesCacheItem> UserBranchesCache { get; }
        protected virtual IDistributedCache<EvviRelUserAuthorityBranchesLastKnownGoodCacheItem> LastKnownGoodUserBranchesCache { get; }
        protected virtual ICancellationTokenProvider CancellationTokenProvider { get; }
        protected virtual EvviRelBranchAuthorityOptions Options { get; }

        public BranchAuthorityConfigurationProvider(
            IAuthorityBranchResolver branchAuthorityResolver,
            IBranchAuthorityStore branchAuthorityStore,
            IBranchAuthorityResolveResultAccessor branchAuthorityResolveResultAccessor,
            ICurrentUser currentUser,
            ICurrentTenant currentTenant,
            IDistributedCache<EvviRelUserAuthorityBranchesCacheItem> userBranchesCache,
            IDistributedCache<EvviRelUserAuthorityBranchesLastKnownGoodCacheItem> lastKnownGoodUserBranchesCache,
            ICancellationTokenProvider cancellationTokenProvider,
            IOptions<EvviRelBranchAuthorityOptions> options)
        {
            // Starts as a null logger, so warning calls work even when no logger is set through
            // the property.
            Logger = NullLogger<BranchAuthorityConfigurationProvider>.Instance;
            AuthorityBranchResolver = branchAuthorityResolver;
            BranchAuthorityStore = branchAuthorityStore;
            BranchAuthorityResolveResultAccessor = branchAuthorityResolveResultAccessor;
            CurrentUser = currentUser;
            CurrentTenant = currentTenant;
            UserBranchesCache = userBranchesCache;
            LastKnownGoodUserBranchesCache = lastKnownGoodUserBranchesCache;
            CancellationTokenProvider = cancellationTokenProvider;
            Options = options.Value;
        }

        /// <summary>
        /// Returns null only when nothing was resolved and there is no authenticated user with an
        /// id; every other outcome is a branch or an exception.
        /// </summary>
        public virtual async Task<BranchAuthorityConfiguration?> GetAsync(bool saveResolveResult = false)
        {
            var resolveResult = await AuthorityBranchResolver.ResolveAuthorityBranchIdOrNameAsync();
            // The result is handed over before any lookup, so it is stored even when a later step
            // throws.
            if (saveResolveResult)
            {
                BranchAuthorityResolveResultAccessor.Result = resolveResult;
            }

            BranchAuthorityConfiguration? branchAuthority = null;
            if (resolveResult.AuthorityBranchIdOrName != null)
            {
                branchAuthority = await FindBranchAuthorityAsync(resolveResult.AuthorityBranchIdOrName);

                // 010001 means no branch matches the id or name, and 010002 means the branch
                // exists but is inactive. GetDefaultBranchAuthorityAsync reuses the same two
                // codes.
                if (branchAuthority == null)
                {
                    throw new BusinessException("EvviRel.BranchAuthority:010001");
                }
                if (!branchAuthority.IsActive)
                {
                    throw new BusinessException("EvviRel.BranchAuthority:010002");
                }

                // Membership is checked only when the option is on and the user is authenticated
                // with an id. Admins skip the check and keep the requested branch.
                if (Options.ValidateMembership && CurrentUser?.IsAuthenticated == true)
                {
                    if (CurrentUser.Id.HasValue && !IsAdmin())
                    {
                        var userBranchIds = await GetUserBranchIdsAsync(CurrentUser.Id.Value, resolveResult);
                        // A null branch list makes the requested branch give way to the user's
                        // default branch rather than being accepted unchecked.
                        if (userBranchIds == null)
                        {
                            return await GetDefaultBranchAuthorityAsync(CurrentUser.Id.Value, resolveResult);
                        }

                        if (!userBranchIds.Contains(branchAuthority.Id))
                        {
                            Logger.LogWarning(
                                "User {UserId} requested branch {BranchId} that is not assigned to them",
                                CurrentUser.Id.Value,
                                branchAuthority.Id);

                            // The foreign id is recorded on the result object before either
                            // throwing or falling back, so code that reads that result can see
                            // which branch was refused.
                            resolveResult.ForeignBranchAuthorityId = branchAuthority.Id;

                            if (Options.ForeignBranchBehavior == ForeignBranchBehavior.Throw)
                            {
                                throw new BusinessException(
                                    ForeignBranchErrorCode,
                                    "The requested branch is not assigned to the current user.");
                            }

                            // The branch list already loaded is passed along so that the default
                            // branch is checked without a second lookup.
                            return await GetDefaultBranchAuthorityAsync(CurrentUser.Id.Value, resolveResult, userBranchIds);
                        }
                    }
                }
            }
            else
            {
                // Nothing was resolved: an authenticated user with an id gets their default
                // branch, and anyone else gets null.
                if (CurrentUser?.IsAuthenticated == true && CurrentUser.Id.HasValue)
                {
                    return await GetDefaultBranchAuthorityAsync(CurrentUser.Id.Value, resolveResult);
                }
            }

            return branchAuthority;
        }

        /// <summary>
        /// Loads the user's default branch and, unless the user is an admin, checks that it is
        /// still among the user's assigned branches.
        /// </summary>
        protected virtual async Task<BranchAuthorityConfiguration> GetDefaultBranchAuthorityAsync(
            Guid userId,
            AuthorityBranchResolveResult resolveResult,
            IReadOnlyCollection<Guid>? userBranchIds = null)
        {
            var branchAuthority = await FindDefaultBranchAuthorityAsync(userId);
            // The membership check is skipped when the option is off, when the resolve result
            // marks the membership lookup as failed, or when the user is an admin. A missing or
            // inactive default branch also skips it, because the checks below handle those cases.
            if (branchAuthority != null &&
                branchAuthority.IsActive &&
                Options.ValidateMembership &&
                !resolveResult.MembershipLookupFailed &&
                !IsAdmin())
            {
                userBranchIds ??= await GetUserBranchIdsAsync(userId, resolveResult);
                // A null list leaves the default branch in place. Only a list that lacks the
                // branch id clears it.
                if (userBranchIds != null && !userBranchIds.Contains(branchAuthority.Id))
                {
                    Logger.LogWarning(
                        "Default branch {BranchId} of user {UserId} is no longer assigned to them",
                        branchAuthority.Id,
                        userId);

                    branchAuthority = null;
                }
            }

            // For an admin, a missing, inactive or unassigned default branch becomes an active
            // placeholder with an empty id instead of an error.
            if (branchAuthority == null || !branchAuthority.IsActive)
            {
                // если по умолчанию выбрана не существующая филиал, то ставим значение шаблона
                if (IsAdmin())
                {
                    return new BranchAuthorityConfiguration()
                    { 
                        Id = Guid.Empty,
                        IsActive = true,
                        Name = "tmpadminbranch",
                        NormalizedName = "TEMPADMINBRANCH"
                    };
                }
            }
            
            // Non-admins reach here with a missing branch, including one cleared by the membership
            // check, or with an inactive branch, and each case throws.
            if (branchAuthority == null)
            {
                throw new BusinessException("EvviRel.BranchAuthority:010001");
            }

            if (!branchAuthority.IsActive)
            {
                throw new BusinessException("EvviRel.BranchAuthority:010002");
            }

            return branchAuthority;
        }



        /// <summary>
        /// Admin status depends only on the user name passed to BranchAuthorityAdmin.IsAdmin; roles
        /// and claims play no part here.
        /// </summary>
        protected virtual bool IsAdmin()
        {
            return BranchAuthorityAdmin.IsAdmin(CurrentUser.UserName);
        }

        /// <summary>
        /// The store call runs through BranchAuthorityTimeout with the configured LookupTimeout and
        /// the ambient cancellation token. The token passed to the delegate is made ambient during
        /// the call, so the store sees that token.
        /// </summary>
        protected virtual Task<Dictionary<Guid, string>> GetUserBranchesFromStoreAsync(Guid userId)
        {
            return BranchAuthorityTimeout.RunAsync(
                async token =>
                {
                    using (CancellationTokenProvider.Use(token))
                    {
                        return await BranchAuthorityStore.GetUserAuthorityBranchConfigurationsAsync(userId);
                    }
                },
                Options.LookupTimeout,
                CancellationTokenProvider.Token);
        }

        protected virtual async Task<BranchAuthorityConfiguration?> FindBranchAuthorityAsync(string branchAuthorityIdOrName)
        {
            // A string in Guid form is looked up by id; any other string, such as a branch name,
            // is looked up by name.
            if (Guid.TryParse(branchAuthorityIdOrName, out var branchAuthorityId))
            {
                return await BranchAuthorityStore.FindAsync(branchAuthorityId);
            }

            return await BranchAuthorityStore.FindAsync(branchAuthorityIdOrName);
        }

        protected virtual async Task<BranchAuthorityConfiguration?> FindDefaultBranchAuthorityAsync(Guid userId)
        {
            return await BranchAuthorityStore.FindDefaultUserBranchAsync(userId);
        }
    }
}
