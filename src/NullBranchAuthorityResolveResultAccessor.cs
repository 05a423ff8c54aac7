using EvviRel.BranchAuthority.Abstractions;

namespace EvviRel.BranchAuthority
{
    /// <summary>
    /// Discards every assigned result and always returns null, so saving a resolve result has no
    /// effect unless another accessor is registered.
    /// </summary>
    public class NullBranchAuthorityResolveResultAccessor : IBranchAuthorityResolveResultAccessor
    {
        public AuthorityBranchResolveResult? Result
        {
            get => null;
            set { }
        }
    }
}
