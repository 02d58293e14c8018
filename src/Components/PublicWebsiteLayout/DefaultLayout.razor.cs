/*
 * Once, on the first render, adds a theme class built from the configured default style to the
 * body tag, waits half a second, then calls two JavaScript functions to set up the public-website
 * layout with that style and the configured container width. Later renders do nothing here.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout.MainHeader;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout.Navigation;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Components.LayoutHooks;
using Volo.Abp.LeptonX.Shared;
using Volo.Abp.MudBlazorUI.Components;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout;

public partial class DefaultLayout
{
    [Inject] protected IAbpUtilsService UtilsService { get; set; } = default!;
    [Inject] protected IJSRuntime JSRuntime { get; set; } = default!;
    [Inject] protected IOptions<LeptonXThemeOptions> Options { get; set; } = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
           await UtilsService.AddClassToTagAsync("body", GetStylingClass());
           await Task.Delay(500);
           await JSRuntime.InvokeVoidAsync("initLeptonX", "public-website" , Options.Value.DefaultStyle, Options.Value.ContainerWidth);
           // This runs only after the initLeptonX call has returned, so the two script calls never
           // overlap.
           await JSRuntime.InvokeVoidAsync("afterLeptonXInitialization", "public-website", Options.Value.DefaultStyle);
        }
    }
    
    /// <summary>
    /// Builds the body class from the configured style; a DefaultStyle of "dark" gives
    /// "lpx-theme-dark".
    /// </summary>
    private string GetStylingClass()
    {
        return $"lpx-theme-{Options.Value.DefaultStyle}";
    }
}
