// Stand-in for LeptonX's shared package (Volo.Abp.LeptonX.Shared): the maker's, not served here. The selected style is
// the one the theme's script stored in the "lpx-style" cookie, else LeptonXThemeOptions.DefaultStyle; the side menu is
// open unless the "lpx-side-menu-state" cookie says "closed".
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Volo.Abp.LeptonX.Shared
{
    [DependsOn(typeof(AbpLocalizationModule))]
    public class AbpAspNetCoreLeptonXSharedModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddHttpContextAccessor();
            Configure<AbpLocalizationOptions>(options => options.Resources[typeof(Localization.LeptonXResource)] = new()
            {
                ["Settings"] = "Settings",
                ["Login"] = "Login",
                ["Menu"] = "Menu",
                ["Theme:light"] = "Light",
                ["Theme:dim"] = "Dim",
                ["Theme:dark"] = "Dark",
                ["Theme:system"] = "System"
            });
        }
    }

    public static class LeptonXStyleNames
    {
        public const string Dark = "dark";
        public const string System = "system";
    }

    public class LeptonXThemeStyle(LocalizableString displayName, string icon)
    {
        public LocalizableString DisplayName { get; } = displayName;

        public string Icon { get; } = icon;
    }

    public class LeptonXThemeOptions
    {
        public string DefaultStyle { get; set; } = LeptonXStyleNames.System;

        public string ContainerWidth { get; set; } = "lpx-container-full";

        public Dictionary<string, LeptonXThemeStyle> Styles { get; } = new();
    }

    public interface ILeptonXStyleProvider
    {
        Task<string> GetSelectedStyleAsync();

        Task<bool> GetSideMenuStateAsync();
    }

    public class CookieLeptonXStyleProvider(IHttpContextAccessor httpContextAccessor, IOptions<LeptonXThemeOptions> options)
        : ILeptonXStyleProvider, ITransientDependency
    {
        public Task<string> GetSelectedStyleAsync()
        {
            return Task.FromResult(GetCookie("lpx-style") ?? options.Value.DefaultStyle);
        }

        public Task<bool> GetSideMenuStateAsync()
        {
            return Task.FromResult(GetCookie("lpx-side-menu-state") != "closed");
        }

        private string? GetCookie(string name) => httpContextAccessor.HttpContext?.Request.Cookies[name];
    }
}

namespace Volo.Abp.LeptonX.Shared.Localization
{
    public class LeptonXResource { }
}
