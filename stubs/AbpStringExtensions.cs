// ABP stand-in.
namespace System
{
    public static class AbpStringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string? str)
        {
            return string.IsNullOrWhiteSpace(str);
        }
    }
}
