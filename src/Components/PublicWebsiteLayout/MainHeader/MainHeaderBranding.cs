/*
 * Renders the public-site header branding: style rules that set the --lpx-logo CSS variable, then
 * a link showing either the app name or a logo div. The selected LeptonX style, read once during
 * initialization, picks which logo URL goes into the unscoped :root rule. Further rules scope each
 * logo to the light, dark and dim theme classes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.LeptonX.Shared;
using Volo.Abp.Ui.Branding;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.PublicWebsiteLayout.MainHeader;
public class MainHeaderBranding : ComponentBase
{
    /// <summary>
    /// Null until OnInitializedAsync completes; only read in BuildRenderTree.
    /// </summary>
    private string _selectedStyle;

    [Inject]
    private ILeptonXStyleProvider LeptonXStyleProvider { get; set; } = default!;

    [Inject]
    private IBrandingProvider BrandingProvider { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        _selectedStyle = await LeptonXStyleProvider.GetSelectedStyleAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Only the exact style name "light" picks LogoUrl; any other value, including null before
        // initialization finishes, picks LogoReverseUrl.
        var currentLogo = _selectedStyle == "light" ? BrandingProvider.LogoUrl : BrandingProvider.LogoReverseUrl;
        if (!string.IsNullOrWhiteSpace(currentLogo))
        {
            builder.OpenElement(0, "style");
            // Emitted as a MarkupString so the rule's quotes and braces reach the page as written
            // inside the style element.
            builder.AddContent(1, (MarkupString)(":root {--lpx-logo:url('" + currentLogo + "')}"));
            builder.CloseElement();
        }

        // This rule sets the variable on elements with the lpx-theme-light class, so their
        // descendants inherit LogoUrl instead of the :root value.
        if (!string.IsNullOrEmpty(BrandingProvider.LogoUrl))
        {
            builder.OpenElement(2, "style");
            builder.AddContent(3, (MarkupString)(":root .lpx-theme-light{--lpx-logo:url('" + BrandingProvider.LogoUrl + "')}"));
            builder.CloseElement();
        }

        // The dark and dim theme classes share LogoReverseUrl through one grouped selector.
        if (!string.IsNullOrWhiteSpace(BrandingProvider.LogoReverseUrl))
        {
            builder.OpenElement(4, "style");
            builder.AddContent(5, (MarkupString)(":root .lpx-theme-dark,:root .lpx-theme-dim{--lpx-logo:url('" + BrandingProvider.LogoReverseUrl + "')}"));
            builder.CloseElement();
        }

        builder.OpenElement(6, "a");
        builder.AddAttribute(7, "href", "");
        builder.AddAttribute(8, "class", "text-decoration-none");
        // With no LogoUrl the link shows AppName as text. Otherwise it holds an empty
        // lpx-brand-logo div; no image element is rendered here, only the --lpx-logo variables
        // above.
        if (string.IsNullOrEmpty(BrandingProvider.LogoUrl))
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
