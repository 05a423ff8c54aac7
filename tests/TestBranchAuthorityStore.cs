/*
 * Configuration store whose user-branch map a test can replace with a delegate that may delay,
 * throw or return other data. All other lookups still come from the configured options.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions.ConfigurationStore;
using EvviRel.BranchAuthority.ConfigurationStore;
using Microsoft.Extensions.Options;

namespace EvviRel.BranchAuthority.Tests
{
    public class TestBranchAuthorityStore : BranchAuthorityConfigurationStore
    {
        public Func<Task<Dictionary<Guid, string>>>? UserBranches { get; set; }

        public TestBranchAuthorityStore(IOptions<EvviRelDefaultBranchAuthorityStoreOptions> options)
            : base(options)
        {
        }

        public override Task<Dictionary<Guid, string>> GetUserAuthorityBranchConfigurationsAsync(Guid userId)
        {
            // Without a delegate, the configured assignments are used. A delegate that throws
            // without being async throws straight out of this call instead of returning a faulted
            // task.
            return UserBranches?.Invoke() ?? base.GetUserAuthorityBranchConfigurationsAsync(userId);
        }
    }
}
