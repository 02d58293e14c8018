/*
 * Builds the right-hand header toolbar. At init it fetches the standard main toolbar and the
 * "LeptonXMain" toolbar, appends the second one's items to the first, and sorts them by Order. It
 * turns each item into a render fragment that instantiates the item's component type. Rendering
 * wraps each fragment in its own aligned div inside the menu container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Toolbars;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.TopMenu.MainHeader;

public class MainHeaderToolbar : ComponentBase
{
    [Inject]
    private IToolbarManager ToolbarManager { get; set; } = default!;

    private List<RenderFragment> toolbarItemRenders = new();

    protected override async Task OnInitializedAsync()
    {
        var mainToolbar = await ToolbarManager.GetAsync(StandardToolbars.Main);
        var leptonToolbar = await ToolbarManager.GetAsync("LeptonXMain");
        // The combined list is the main toolbar's own Items collection, extended in place with the
        // second toolbar's items.
        mainToolbar.Items.AddRange(leptonToolbar.Items);

        this.toolbarItemRenders.Clear();
        // OrderBy is a stable sort, so items with equal Order keep main-toolbar items ahead of
        // LeptonXMain items.
        foreach (var item in mainToolbar.Items.OrderBy(x => x.Order))
        {
            // Each lambda captures its own loop item, because a C# foreach variable is fresh on
            // every iteration.
            this.toolbarItemRenders.Add(builder =>
            {
                // The component is created with no parameters, so each toolbar item must render
                // using its type alone.
                builder.OpenComponent(0, item.ComponentType);
                builder.CloseComponent();
            });
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "lpx-right-menu");
        builder.AddAttribute(2, "id", "lpx-top-menu-right");
        foreach (var toolbarItemRender in this.toolbarItemRenders)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "align-self-center ms-2");
            builder.AddContent(5, toolbarItemRender);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
