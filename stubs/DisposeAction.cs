// ABP stand-in.
using System;

namespace Volo.Abp
{
    public class DisposeAction<T> : IDisposable
    {
        private readonly Action<T> _action;
        private readonly T _parameter;

        public DisposeAction(Action<T> action, T parameter)
        {
            _action = action;
            _parameter = parameter;
        }

        public void Dispose()
        {
            _action(_parameter);
        }
    }
}
