using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu;

public class Footer : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "lpx-footbar-container");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "lpx-footbar");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "lpx-footbar-copyright");
        builder.OpenElement(6, "span");
        // The year is read from DateTime.UtcNow on each render, so around midnight on New Year's
        // Eve it can differ from the viewer's local year.
        builder.AddContent(7, DateTime.UtcNow.Year);
        builder.AddMarkupContent(8, "©");
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n            ");
        // The links are fixed markup strings, inserted as-is with no parameters.
        builder.AddMarkupContent(10, "<a href=\"https://theme.example/\" target=\"_blank\">Lepton Theme</a>\r\n            ");
        builder.AddMarkupContent(11, "<span>by</span>\r\n            ");
        builder.AddMarkupContent(12, "<a href=\"https://jalnerel.example/\" target=\"_blank\">Jalnerel</a>");
        builder.CloseElement();
        builder.AddMarkupContent(13, "\r\n        ");
        builder.AddMarkupContent(14, "<div class=\"lpx-footbar-solo-links\"><a href=\"#\">About</a>\r\n            <a href=\"#\">Privacy</a>\r\n            <a href=\"#\">Contact</a></div>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
