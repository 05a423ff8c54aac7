/*
 * Store options: the configured branches and the user-to-branch assignments, both empty arrays by
 * default.
 */
namespace EvviRel.BranchAuthority.Abstractions.ConfigurationStore
{
    public class EvviRelDefaultBranchAuthorityStoreOptions
    {
        public BranchAuthorityConfiguration[] AuthorityBranches { get; set; } = [];

        public UserAuthorityBranchConfiguration[] UserAuthorityBranches { get; set; } = [];
    }
}
