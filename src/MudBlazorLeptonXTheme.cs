/*
 * Implements the MudBlazorLeptonX theme, which answers layout requests with the single layout held
 * in the dynamic options.
 */
using System;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Theming;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Threading;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

[ThemeName(Name)]
public class MudBlazorLeptonXTheme : ITheme, ITransientDependency
{
    public const string Name = "MudBlazorLeptonX";

    private readonly IOptions<MudBlazorLeptonXThemeBlazorOptions> _options;

    public MudBlazorLeptonXTheme(IOptions<MudBlazorLeptonXThemeBlazorOptions> options)
    {
        _options = options;
    }

    public Type? GetLayout(string name, bool fallbackToDefault = true)
    {
        // GetLayout is synchronous, so this blocks while Layout is refreshed from settings before
        // it is read.
        AsyncHelper.RunSync(_options.SetAsync);

        switch (name)
        {
            case "Application":
            case "Account":
            case "Public":
            case "Empty":
                return _options.Value.Layout;
            default:
                // For example, GetLayout("Custom", false) returns NullLayout, while
                // GetLayout("Custom") returns the configured layout, just as the four named cases
                // do.
                return fallbackToDefault ? _options.Value.Layout : typeof(NullLayout);
        }
    }
}
