/*
 * Holds the current branch info, which is null when none is set.
 */
namespace EvviRel.BranchAuthority.Abstractions
{
    public interface ICurrentAuthorityBranchAccessor
    {
        BasicAuthorityBranchInfo? Current { get; set; }
    }
}
