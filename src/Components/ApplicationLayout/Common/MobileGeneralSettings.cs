/*
 * Renders just the inherited style list items, without the dropdown toggle or the ul wrapper.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;

public class MobileGeneralSettings : GeneralSettings
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        BuildStyleItems(builder);
    }
}
