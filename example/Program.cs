/*
 * Builds an interactive-server Blazor host with MudBlazor, authorization and a scoped
 * authentication state provider, and then loads ExampleModule through the ABP module loader.
 * Requests pass through static files, including node_modules served under /lib, then routing,
 * antiforgery and mapped static assets, before they reach the App component.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.FileProviders;
using MudBlazor.Services;
using MudBlazorLeptonXTheme.Example;
using MudBlazorLeptonXTheme.Example.Components;
using Volo.Abp.Security.Claims;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
builder.Services.AddAuthorizationCore();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddScoped<AuthenticationStateProvider, ConfiguredAuthenticationStateProvider>();
builder.Services.AddApplication<ExampleModule>();

var app = builder.Build();

app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(builder.Environment.ContentRootPath, "node_modules")),
    RequestPath = "/lib"
});
app.UseRouting();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
