/*
 * Holds the optional resolve result so that later code can read what resolution produced.
 */
namespace EvviRel.BranchAuthority.Abstractions
{
    public interface IBranchAuthorityResolveResultAccessor
    {
        AuthorityBranchResolveResult? Result { get; set; }
    }
}
