/*
 * Shows a page toolbar row with the injected layout's title and one column per toolbar item, each
 * drawn as a dynamic component whose arguments become attributes. On initialization it subscribes
 * to the layout's item-collection and property change events. It rebuilds its cached fragments on
 * first render and whenever either event fires. Dispose sets a flag that late events check, then
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.Theming.MudBlazor.Layout;
namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme.Components.ApplicationLayout.Common;
public class ContentToolbar : ComponentBase, IDisposable
{
    [Inject]
    protected PageLayout PageLayout { get; set; }
    /// <summary>
    /// One fragment per toolbar item, cleared and refilled by RenderAsync and read by
    /// BuildRenderTree.
    /// </summary>
    protected List<RenderFragment> ToolbarItemRenders { get; } = new();
    private bool _isDisposed;
    protected override Task OnInitializedAsync()
    {
        PageLayout.ToolbarItems.CollectionChanged += OnToolbarItemsChanged;

        PageLayout.PropertyChanged += OnPageLayoutPropertyChanged;

        return base.OnInitializedAsync();
    }

    /// <summary>
    /// Items are first built after the first render, so that initial render shows only the title.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await RenderAsync();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Being an event handler, this is async void; an ObjectDisposedException raised while
    /// re-rendering is caught and ignored.
    /// </summary>
    private async void OnToolbarItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (_isDisposed)
        {
            return;
        }

        try
        {
            await RenderAsync();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private async void OnPageLayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (_isDisposed)
        {
            return;
        }

        try
        {
            await RenderAsync();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    protected virtual async Task RenderAsync()
    {
        ToolbarItemRenders.Clear();
        // Iterates a snapshot so a change to the collection during the loop cannot break
        // enumeration.
        foreach (var item in PageLayout.ToolbarItems.ToImmutableList())
        {
            ToolbarItemRenders.Add((builder) =>
            {
                // The component takes sequence 0 and each argument the next number, so two
                // arguments get 1 and 2.
                var sequence = 0;
                builder.OpenComponent(sequence, item.ComponentType);
                if (item.Arguments != null)
                {
                    foreach (var argument in item.Arguments)
                    {
                        builder.AddAttribute(++sequence, argument.Key, argument.Value);
                    }
                }
                builder.CloseComponent();
            });
        }

        // InvokeAsync runs StateHasChanged on the renderer's dispatcher, which matters when the
        // event is raised off that context.
        await InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        // The flag is set first so that handlers already running see it and return.
        _isDisposed = true;
        PageLayout.ToolbarItems.CollectionChanged -= OnToolbarItemsChanged;
        PageLayout.PropertyChanged -= OnPageLayoutPropertyChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (PageLayout.ShowToolbar)
        {
            // Nothing is emitted if the toolbar is hidden, or if there are no items and no title;
            // a title without items still renders an empty item row.
            if (!ToolbarItemRenders.IsNullOrEmpty() || !PageLayout.Title.IsNullOrEmpty())
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "row lpx-content-toolbar");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "col");
                builder.OpenElement(4, "h1");
                builder.AddAttribute(5, "class", "lpx-main-title");
                builder.AddContent(6, PageLayout.Title);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(7, "\r\n\t\t");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "col-auto");
                builder.AddAttribute(10, "id", "AbpContentToolbar");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "row");
                // Every iteration reuses sequence numbers 13 to 15, so the same frame layout
                // repeats per item.
                foreach (var toolbarItemRender in ToolbarItemRenders)
                {
                    builder.OpenElement(13, "div");
                    builder.AddAttribute(14, "class", "col-auto p-1");
                    builder.AddContent(15, toolbarItemRender);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
