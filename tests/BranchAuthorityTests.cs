/*
 * Builds a fresh container per provider from appsettings.json and runs the branch provider against
 * the configured branches and users. Each test signs in through Thread.CurrentPrincipal before
 * asking for the branch. StartWithStore swaps in TestBranchAuthorityStore so that a test can make
 * the membership lookup change, throw or stall, which drives the cache, fallback and timeout
 * paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;
using EvviRel.BranchAuthority.Example;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Xunit;

namespace EvviRel.BranchAuthority.Tests
{
    public class BranchAuthorityTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own container
        /// and caches.
        /// </summary>
        private readonly IBranchAuthorityConfigurationProvider _provider = Get<IBranchAuthorityConfigurationProvider>();

        /// <summary>
        /// These ids must match appsettings.json. The tests rely on Alice having Main and North
        /// with Main as her default, and on Bob having North as his default without Main.
        /// </summary>
        private static readonly Guid Main = Guid.Parse("a1000000-0000-0000-0000-000000000001");
        private static readonly Guid North = Guid.Parse("a1000000-0000-0000-0000-000000000002");
        private static readonly Guid Alice = Guid.Parse("b2000000-0000-0000-0000-000000000001");
        private static readonly Guid Bob = Guid.Parse("b2000000-0000-0000-0000-000000000002");

        private static T Get<T>(Action<IServiceCollection>? configure = null)
            where T : notnull
        {
            return Program.Start(configure).GetRequiredService<T>();
        }

        /// <summary>
        /// Taking an object lets a test pass a Guid or a raw string such as "North". A null omits
        /// the claim.
        /// </summary>
        private static void SignIn(string userName, Guid userId, object? branchId = null)
        {
            Program.SignIn(userName, userId.ToString(), branchId?.ToString());
        }

        private static IBranchAuthorityConfigurationProvider StartWithStore(Action<EvviRelBranchAuthorityOptions> configureOptions, out TestBranchAuthorityStore store)
        {
            var services = Program.Start(s =>
            {
                s.AddSingleton<IBranchAuthorityStore, TestBranchAuthorityStore>();
                s.Configure(configureOptions);
            });
            // The cast succeeds only if this singleton is the registration that gets resolved.
            store = (TestBranchAuthorityStore)services.GetRequiredService<IBranchAuthorityStore>();
            return services.GetRequiredService<IBranchAuthorityConfigurationProvider>();
        }

        private static async Task<string?> GetRefusalCodeAsync(IBranchAuthorityConfigurationProvider provider)
        {
            // The test fails unless GetAsync throws BusinessException. The exception's code is
            // returned for comparison.
            return (await Assert.ThrowsAsync<BusinessException>(() => provider.GetAsync())).Code;
        }

        [Fact]
        public async Task Example_starts_the_module_and_prints_the_current_branch()
        {
            var output = new StringWriter();
            // Captures what Main prints.
            Console.SetOut(output);

            // The arguments are user name, user id and branch claim.
            await Program.Main(new[] { "alice", Alice.ToString(), North.ToString() });

            Assert.Equal($"Current branch: North ({North})", output.ToString().Trim());
        }

        [Fact]
        public async Task Resolver_gives_the_users_branch_claim()
        {
            SignIn("alice", Alice, North);

            var result = await Get<IAuthorityBranchResolver>().ResolveAuthorityBranchIdOrNameAsync();

            Assert.Equal(North.ToString(), result.AuthorityBranchIdOrName);
            // Only the CurrentUser contributor applied, and the claim string comes back unchanged.
            Assert.Equal(new[] { "CurrentUser" }, result.AppliedResolvers);
        }

        [Fact]
        public async Task Change_sets_the_branch_for_the_flow_and_dispose_restores_the_outer_one()
        {
            var currentBranch = Get<ICurrentAuthorityBranch>();

            using (currentBranch.Change(Main, "Main"))
            {
                using (currentBranch.Change(North, "North"))
                {
                    // The yield checks that the changed branch survives an await continuation.
                    await Task.Yield();
                    Assert.Equal(North, currentBranch.Id);
                    Assert.Equal("North", currentBranch.Name);
                }

                Assert.Equal(Main, currentBranch.Id);
            }

            // Once both scopes are disposed, no branch is current.
            Assert.False(currentBranch.IsAvailable);
        }

        [Fact]
        public async Task Store_serves_branches_and_assignments_from_configuration()
        {
            var store = Get<IBranchAuthorityStore>();

            Assert.Equal("North", (await store.FindAsync(North))!.Name);
            Assert.Equal(North, (await store.FindAsync("nOrTh"))!.Id);
            Assert.Equal(North, (await store.FindDefaultUserBranchAsync(Bob))!.Id);
            Assert.Equal(new[] { Main, North }, (await store.GetUserAuthorityBranchConfigurationsAsync(Alice)).Keys);
        }

        [Fact]
        public async Task Get_without_a_usable_claim_gives_the_default_branch_and_none_when_anonymous()
        {
            // A branch name in the claim is not a usable id here, so Alice's default, Main, is
            // given.
            SignIn("alice", Alice, "North");
            Assert.Equal(Main, (await _provider.GetAsync())!.Id);

            Thread.CurrentPrincipal = null;
            // With no principal there is no user, and the result is null.
            Assert.Null(await _provider.GetAsync());
        }

        [Fact]
        public async Task Get_refuses_unknown_and_inactive_branches()
        {
            // An id of no configured branch is refused with one code, and the third configured id,
            // an inactive branch, with another.
            SignIn("alice", Alice, Guid.NewGuid());
            Assert.Equal("EvviRel.BranchAuthority:010001", await GetRefusalCodeAsync(_provider));

            SignIn("alice", Alice, "a1000000-0000-0000-0000-000000000003");
            Assert.Equal("EvviRel.BranchAuthority:010002", await GetRefusalCodeAsync(_provider));
        }

        [Fact]
        public async Task Get_gives_the_admin_without_a_default_the_temporary_branch()
        {
            // "Admin" matches the admin name regardless of case. A fresh user id has no default
            // branch, so the temporary branch is given.
            SignIn("Admin", Guid.NewGuid());
            Assert.Equal("tmpadminbranch", (await _provider.GetAsync())!.Name);
        }

        [Fact]
        public async Task Get_gives_the_branch_named_by_a_contributor_added_after_the_user_claim()
        {
            // Both contributors run after the user claim. The first writes null and the second
            // writes "north", so North replaces the claimed Main.
            var provider = Get<IBranchAuthorityConfigurationProvider>(s => s.Configure<EvviRelBranchAuthorityResolveOptions>(o => o.BranchAuthorityResolvers.AddRange(new[] { new NorthNameContributor { BranchName = null }, new NorthNameContributor() })));
            SignIn("alice", Alice, Main);

            Assert.Equal(North, (await provider.GetAsync())!.Id);
        }

        [Fact]
        public async Task Foreign_branch_gives_the_default_branch_or_throws()
        {
            SignIn("bob", Bob, Main);
            // Bob isn't assigned Main, so under the default UseDefaultBranch he gets his default,
            // North.
            Assert.Equal(North, (await _provider.GetAsync())!.Id);

            var provider = StartWithStore(o => o.ForeignBranchBehavior = ForeignBranchBehavior.Throw, out _);
            Assert.Equal(BranchAuthorityConfigurationProvider.ForeignBranchErrorCode, await GetRefusalCodeAsync(provider));
        }

        [Fact]
        public async Task Default_branch_no_longer_assigned_is_refused()
        {
            var provider = StartWithStore(o => { }, out var store);
            // The store now says Alice belongs only to North, while her configured default stays
            // Main.
            store.UserBranches = () => Task.FromResult(new Dictionary<Guid, string> { [North] = "North" });
            SignIn("alice", Alice);

            Assert.Equal("EvviRel.BranchAuthority:010001", await GetRefusalCodeAsync(provider));
        }

        [Fact]
        public async Task Lookup_is_cached_and_a_failed_lookup_serves_the_last_known_good_branches()
        {
            // The short expiry lets the test wait out the cached entry.
            var provider = StartWithStore(o => o.UserBranchesCacheExpiration = TimeSpan.FromMilliseconds(500), out var store);
            SignIn("alice", Alice, North);
            // This first call fills both the short-lived cache and the last-known-good cache.
            Assert.Equal(North, (await provider.GetAsync())!.Id);

            var storeAsked = false;
            store.UserBranches = () =>
            {
                storeAsked = true;
                throw new InvalidOperationException();
            };
            Assert.Equal(North, (await provider.GetAsync())!.Id);
            // The short-lived entry answers, so the throwing store is never asked.
            Assert.False(storeAsked);

            await Task.Delay(600);
            // After the entry expires, the store is asked and throws, and the last-known-good copy
            // still gives North.
            Assert.Equal(North, (await provider.GetAsync())!.Id);
            Assert.True(storeAsked);
        }

        [Fact]
        public async Task Lookup_outlasting_the_timeout_without_an_earlier_one_gives_the_default_branch_unchecked()
        {
            // The store takes two seconds against a 50 ms timeout, and with no earlier lookup
            // there is no fallback copy.
            var provider = StartWithStore(o => o.LookupTimeout = TimeSpan.FromMilliseconds(50), out var store);
            store.UserBranches = async () =>
            {
                await Task.Delay(2000);
                return new Dictionary<Guid, string>();
            };
            SignIn("alice", Alice, North);

            // Alice's default, Main, is given instead of the claimed North.
            Assert.Equal(Main, (await provider.GetAsync())!.Id);
        }
    }
}
