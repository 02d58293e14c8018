/*
 * Builds the header brand area from the selected LeptonX style and the branding provider. The
 * selected style is read once at init. Each render emits style blocks that set the --lpx-logo CSS
 * variable: a root default picked by that style, plus overrides scoped to the light, dark and dim
 * theme classes. It then adds a link that contains either the app name as text or an empty logo
 * div that shows the logo through that variable.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.LeptonX.Shared;
using Volo.Abp.Ui.Branding;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu.MainHeader;

public class MainHeaderBranding : ComponentBase
{
    private string? _selectedStyle;
    
    [Inject]
    protected ILeptonXStyleProvider LeptonXStyleProvider { get; set; }
    
    [Inject] 
    protected IBrandingProvider BrandingProvider { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        _selectedStyle = await LeptonXStyleProvider.GetSelectedStyleAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Only the exact value "light" picks LogoUrl. For example, "dark", "dim", or a null style
        // before init finishes all pick LogoReverseUrl.
        var logoUrl = _selectedStyle == "light" ? BrandingProvider.LogoUrl : BrandingProvider.LogoReverseUrl;
        if (!logoUrl.IsNullOrWhiteSpace())
        {
            var rootStyle = ":root {--lpx-logo:url('" + logoUrl + "')}";
            builder.OpenElement(0, "style");
            // Wrapping in MarkupString writes the CSS unencoded, so its quotes and braces reach
            // the browser as written.
            builder.AddContent(1, new MarkupString(rootStyle));
            builder.CloseElement();
        }

        if (!BrandingProvider.LogoUrl.IsNullOrEmpty())
        {
            // The class-scoped rules let the logo follow a theme class change on the page without
            // this component re-rendering.
            var lightStyle = ":root .lpx-theme-light{--lpx-logo:url('" + BrandingProvider.LogoUrl + "')}";
            builder.OpenElement(2, "style");
            builder.AddContent(3, new MarkupString(lightStyle));
            builder.CloseElement();
        }

        if (!BrandingProvider.LogoReverseUrl.IsNullOrWhiteSpace())
        {
            // Dark and dim share one rule, so both themes use the reverse logo.
            var darkStyle = ":root .lpx-theme-dark,:root .lpx-theme-dim{--lpx-logo:url('" + BrandingProvider.LogoReverseUrl + "')}";
            builder.OpenElement(4, "style");
            builder.AddContent(5, new MarkupString(darkStyle));
            builder.CloseElement();
        }

        builder.OpenElement(6, "a");
        builder.AddAttribute(7, "href");
        builder.AddAttribute(8, "class", "text-decoration-none");
        // The choice depends only on LogoUrl. With LogoUrl empty, the app name text is shown even
        // if LogoReverseUrl is set.
        if (BrandingProvider.LogoUrl.IsNullOrEmpty())
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "lpx-brand-name");
            builder.AddAttribute(11, "style", "position: inherit;");
            builder.AddContent(12, BrandingProvider.AppName);
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(13, "<div class=\"lpx-brand-logo\"></div>");
        }
        builder.CloseElement();
    }
}
