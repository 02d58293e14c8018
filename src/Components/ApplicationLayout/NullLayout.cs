/*
 * Renders a bare layout with no header, menu or footer. MudBlazor's theme, popover, dialog and
 * snackbar providers come first, then the routed page body, then the message, notification and
 * page-progress components.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Volo.Abp.MudBlazorUI.Components;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout;

public class NullLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        // Create runs on every render, so each render hands the provider a new theme instance, and
        // no IsDarkMode value is passed.
        builder.AddComponentParameter(1, "Theme", LeptonXMudTheme.Create());
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");
        builder.OpenComponent<MudPopoverProvider>(3);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n");
        builder.OpenComponent<MudDialogProvider>(5);
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\r\n");
        builder.OpenComponent<MudSnackbarProvider>(7);
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n\r\n");
        // The body sits after the providers and before the alert components, so page content
        // renders inside their scope and the alerts follow it in the markup.
        builder.AddContent(9, Body);
        builder.AddMarkupContent(10, "\r\n\r\n");
        builder.OpenComponent<UiMessageAlert>(11);
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\r\n");
        builder.OpenComponent<UiNotificationAlert>(13);
        builder.CloseComponent();
        builder.AddMarkupContent(14, "\r\n");
        builder.OpenComponent<UiPageProgress>(15);
        builder.CloseComponent();
    }
}
