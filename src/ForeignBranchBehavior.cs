/*
 * UseDefaultBranch is the zero value and so the options default. Throw refuses instead.
 */
namespace EvviRel.BranchAuthority
{
    public enum ForeignBranchBehavior
    {
        UseDefaultBranch,
        Throw
    }
}
