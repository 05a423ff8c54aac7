/*
 * Exposes the current branch id and name from the shared accessor and lets callers switch it for a
 * scope. Change swaps in a new value and returns a disposable that puts the previous one back.
 */
using System;
using EvviRel.BranchAuthority.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace EvviRel.BranchAuthority
{
    public class CurrentAuthorityBranch : ICurrentAuthorityBranch, ITransientDependency
    {
        private readonly ICurrentAuthorityBranchAccessor _currentAuthorityBranchAccessor;

        /// <summary>
        /// The branch counts as available only when an id is set; a name alone does not make it
        /// available.
        /// </summary>
        public virtual bool IsAvailable => Id.HasValue;

        public virtual Guid? Id => _currentAuthorityBranchAccessor.Current?.AuthorityBranchId;

        public string? Name => _currentAuthorityBranchAccessor.Current?.Name;

        public CurrentAuthorityBranch(ICurrentAuthorityBranchAccessor currentAuthorityBranchAccessor)
        {
            _currentAuthorityBranchAccessor = currentAuthorityBranchAccessor;
        }

        public IDisposable Change(Guid? id, string? name = null)
        {
            return SetCurrent(id, name);
        }

        private IDisposable SetCurrent(
            Guid? authorityBranchId,
            string? name = null)
        {
            // The previous value is saved first so that nested Change calls unwind in order, with
            // each dispose restoring the value that was current before its own call.
            var parentScope = _currentAuthorityBranchAccessor.Current;
            _currentAuthorityBranchAccessor.Current = new BasicAuthorityBranchInfo(authorityBranchId, name);
            // The static lambda receives the accessor and the saved value as a state tuple, so it
            // captures nothing from this instance.
            return new DisposeAction<(ICurrentAuthorityBranchAccessor, BasicAuthorityBranchInfo?)>(static (state) =>
            {
                var (currentAuthorityBranchAccessor, parentScope) = state;
                currentAuthorityBranchAccessor.Current = parentScope;
            }, (_currentAuthorityBranchAccessor, parentScope));
        }

    }
}
