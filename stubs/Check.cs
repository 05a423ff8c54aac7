// ABP stand-in.
using System;

namespace Volo.Abp
{
    public static class Check
    {
        public static T NotNull<T>(T? value, string parameterName)
        {
            return value ?? throw new ArgumentNullException(parameterName);
        }
    }
}
