// Stand-in for ABP's dynamic options (Volo.Abp.Options), the maker's package, not served here: the manager overrides the
// options instance that IOptions<T>.Value returns when SetAsync is called.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Volo.Abp.Options
{
    public abstract class AbpDynamicOptionsManager<T>(IOptionsFactory<T> factory) : OptionsManager<T>(factory) where T : class
    {
        public Task SetAsync() => SetAsync(Microsoft.Extensions.Options.Options.DefaultName);

        public virtual Task SetAsync(string name) => OverrideOptionsAsync(name, Get(name));

        protected abstract Task OverrideOptionsAsync(string name, T options);
    }
}

namespace Microsoft.Extensions.Options
{
    public static class AbpDynamicOptionsExtensions
    {
        public static Task SetAsync<T>(this IOptions<T> options) where T : class
        {
            // Options that are not a dynamic manager are skipped here with a completed task,
            // whereas ABP's SetAsync throws for them.
            return options is Volo.Abp.Options.AbpDynamicOptionsManager<T> manager ? manager.SetAsync() : Task.CompletedTask;
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpDynamicOptionsServiceCollectionExtensions
    {
        public static IServiceCollection AddAbpDynamicOptions<TOptions, TManager>(this IServiceCollection services)
            where TOptions : class
            where TManager : Volo.Abp.Options.AbpDynamicOptionsManager<TOptions>
        {
            services.Replace(ServiceDescriptor.Scoped<IOptions<TOptions>, TManager>());
            services.Replace(ServiceDescriptor.Scoped<IOptionsSnapshot<TOptions>, TManager>());
            return services;
        }
    }
}
