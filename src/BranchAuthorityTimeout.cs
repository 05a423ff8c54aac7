/*
 * Runs a lookup under a deadline. The action gets a token that is cancelled after the timeout or
 * together with the caller's token, and the wait itself gives up after the same timeout with
 * TimeoutException, even if the action ignores its token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EvviRel.BranchAuthority
{
    public static class BranchAuthorityTimeout
    {
        public static async Task<T> RunAsync<T>(Func<CancellationToken, Task<T>> action, TimeSpan timeout, CancellationToken cancellationToken)
        {
            using (var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeoutSource.CancelAfter(timeout);
                return await action(timeoutSource.Token).WaitAsync(timeout, cancellationToken);
            }
        }
    }
}
