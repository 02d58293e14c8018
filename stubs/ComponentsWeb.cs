// Stand-in for ABP's Blazor web services (Volo.Abp.AspNetCore.Components.Web), the maker's package, not served here.
// AddClassToTagAsync calls the browser's abp.utils.addClassToTag (stand-in script in wwwroot/abp-leptonx.js).
using Microsoft.JSInterop;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.AspNetCore.Components.Web
{
    public interface IAbpUtilsService
    {
        ValueTask AddClassToTagAsync(string tagName, string className);
    }

    public class AbpUtilsService(IJSRuntime jsRuntime) : IAbpUtilsService, IScopedDependency
    {
        public ValueTask AddClassToTagAsync(string tagName, string className)
        {
            return jsRuntime.InvokeVoidAsync("abp.utils.addClassToTag", tagName, className);
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Security
{
    public class ApplicationConfigurationChangedService : IScopedDependency
    {
        public event Action? Changed;

        public void NotifyChanged() => Changed?.Invoke();
    }
}
