// Stand-in for ABP's System extensions (Volo.Abp.Core), which no registry here serves: only the members the theme calls.
namespace System
{
    public static class AbpStringExtensions
    {
        public static bool IsNullOrEmpty(this string? str) => string.IsNullOrEmpty(str);

        public static bool IsNullOrWhiteSpace(this string? str) => string.IsNullOrWhiteSpace(str);
    }
}

namespace System.Collections.Generic
{
    public static class AbpCollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this ICollection<T>? source) => source == null || source.Count <= 0;
    }
}
