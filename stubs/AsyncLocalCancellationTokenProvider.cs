// ABP stand-in.
using System;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Threading
{
    public class AsyncLocalCancellationTokenProvider : ICancellationTokenProvider, ITransientDependency
    {
        private static readonly AsyncLocal<CancellationToken> CurrentToken = new AsyncLocal<CancellationToken>();

        public CancellationToken Token => CurrentToken.Value;

        public IDisposable Use(CancellationToken cancellationToken)
        {
            var parentToken = CurrentToken.Value;
            CurrentToken.Value = cancellationToken;
            return new DisposeAction<CancellationToken>(static token => CurrentToken.Value = token, parentToken);
        }
    }
}
