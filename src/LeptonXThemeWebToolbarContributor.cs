/*
 * Adds the general settings component to the main toolbar only, and leaves other toolbars
 * unchanged. Before adding it, the settings-based layout override is applied to the theme options,
 * and SetAsync is awaited first.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

public class LeptonXThemeWebToolbarContributor : IToolbarContributor
{
    public async Task ConfigureToolbarAsync(IToolbarConfigurationContext context)
    {
        if (context.Toolbar.Name == StandardToolbars.Main)
        {
            var themeOptions = context.ServiceProvider.GetRequiredService<IOptions<MudBlazorLeptonXThemeBlazorOptions>>();
            await themeOptions.SetAsync();

            context.Toolbar.Items.Add(new ToolbarItem(typeof(GeneralSettings)));
        }
    }
}
