/*
 * Holds the current authority branch for each asynchronous flow, so a value set in one request
 * follows that request's awaited continuations but is not seen by unrelated concurrent requests.
 */
using System.Threading;
using EvviRel.BranchAuthority.Abstractions;
using Volo.Abp.DependencyInjection;

namespace EvviRel.BranchAuthority
{
    public class AsyncLocalCurrentAuthorityBranchAccessor : ICurrentAuthorityBranchAccessor
    {
        public static AsyncLocalCurrentAuthorityBranchAccessor Instance { get; } = new AsyncLocalCurrentAuthorityBranchAccessor();

        public BasicAuthorityBranchInfo? Current
        {
            get => _currentScope.Value;
            set => _currentScope.Value = value;
        }

        private readonly AsyncLocal<BasicAuthorityBranchInfo> _currentScope;

        /// <summary>
        /// The constructor is private, so the static Instance, which the module registers as a
        /// singleton, is the only accessor and every consumer shares one AsyncLocal slot.
        /// </summary>
        private AsyncLocalCurrentAuthorityBranchAccessor()
        {
            _currentScope = new AsyncLocal<BasicAuthorityBranchInfo>();
        }
    }
}
