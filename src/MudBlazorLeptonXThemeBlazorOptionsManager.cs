/*
 * Dynamic options manager that rewrites the theme's Layout from the application layout setting
 * whenever SetAsync is called on the options. It returns without changes when the setting is not
 * defined or its value does not parse as a LeptonXApplicationLayout, so the configured default
 * stays in place.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Volo.Abp.Options;
using Volo.Abp.LeptonXTheme.Management;
using Volo.Abp.Settings;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

public class MudBlazorLeptonXThemeBlazorOptionsManager : AbpDynamicOptionsManager<MudBlazorLeptonXThemeBlazorOptions>
{
    protected ISettingProvider SettingProvider { get; }

    protected ISettingDefinitionManager SettingDefinitionManager { get; }

    public MudBlazorLeptonXThemeBlazorOptionsManager(
        IOptionsFactory<MudBlazorLeptonXThemeBlazorOptions> factory, 
        ISettingProvider settingProvider,
        ISettingDefinitionManager settingDefinitionManager) : base(factory)
    {
        SettingProvider = settingProvider;
        SettingDefinitionManager = settingDefinitionManager;
    }

    protected override async Task OverrideOptionsAsync(string name, MudBlazorLeptonXThemeBlazorOptions options)
    {
        if (await SettingDefinitionManager.GetOrNullAsync(LeptonXThemeSettingNames.ApplicationLayout) == null)
        {
            return;   
        }

        // A null or unrecognized value makes TryParse fail. A numeric string such as "7" still
        // parses with no matching member, falls to the default case and selects the side menu.
        // Names are matched case sensitively.
        if (!Enum.TryParse(await SettingProvider.GetOrNullAsync(LeptonXThemeSettingNames.ApplicationLayout), out LeptonXApplicationLayout applicationLayout))
        {
            return;
        }

        switch (applicationLayout)
        {
            // None keeps whatever layout the options already hold, including one set by other
            // configuration.
            case LeptonXApplicationLayout.None:
                break;
            case LeptonXApplicationLayout.LeftMenu:
                options.Layout = MudBlazorLeptonXBlazorLayouts.SideMenu;
                break;
            case LeptonXApplicationLayout.TopMenu:
                options.Layout = MudBlazorLeptonXBlazorLayouts.TopMenu;
                break;
            case LeptonXApplicationLayout.PublicWebsite:
                options.Layout = MudBlazorLeptonXBlazorLayouts.PublicWebsite;
                break;
            default:
                options.Layout = MudBlazorLeptonXBlazorLayouts.SideMenu;
                break;
        }
    }
}
