// Stand-in for ABP's current user and tenant (Volo.Abp.Users, Volo.Abp.MultiTenancy) and for the host's sign-in: the
// maker's packages and a sign-in service, not served here. Both read the signed-in principal of the Blazor
// AuthenticationStateProvider; ConfiguredAuthenticationStateProvider signs in the user that configuration "User" names,
// or nobody when it names no user name.
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Security.Claims
{
    public static class AbpClaimTypes
    {
        public const string TenantId = "tenantid";
        public const string TenantName = "tenantname";
    }

    public abstract class CurrentPrincipalReader(AuthenticationStateProvider authenticationStateProvider)
    {
        protected ClaimsPrincipal Principal => authenticationStateProvider.GetAuthenticationStateAsync().GetAwaiter().GetResult().User;

        protected string? FindClaimValue(string claimType) => Principal.FindFirst(claimType)?.Value;

        protected Guid? FindGuid(string claimType) => Guid.TryParse(FindClaimValue(claimType), out var id) ? id : null;
    }

    public class ConfiguredAuthenticationStateProvider(IConfiguration configuration) : AuthenticationStateProvider
    {
        public override Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var user = configuration.GetSection("User");
            if (user["UserName"].IsNullOrWhiteSpace())
            {
                return Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity())));
            }

            var claims = new (string Type, string? Value)[]
            {
                (ClaimTypes.NameIdentifier, user["Id"]), (ClaimTypes.Name, user["UserName"]), (ClaimTypes.GivenName, user["Name"]),
                (ClaimTypes.Surname, user["SurName"]), (ClaimTypes.Email, user["Email"]),
                (AbpClaimTypes.TenantId, user["TenantId"]), (AbpClaimTypes.TenantName, user["TenantName"])
            };
            var identity = new ClaimsIdentity(claims.Where(c => !c.Value.IsNullOrEmpty()).Select(c => new Claim(c.Type, c.Value!)), "Configured");
            return Task.FromResult(new AuthenticationState(new ClaimsPrincipal(identity)));
        }
    }
}

namespace Volo.Abp.Users
{
    using Volo.Abp.Security.Claims;

    public interface ICurrentUser
    {
        bool IsAuthenticated { get; }
        Guid? Id { get; }
        string? UserName { get; }
        string? Name { get; }
        string? SurName { get; }
        string? Email { get; }
    }

    public class CurrentUser(AuthenticationStateProvider authenticationStateProvider)
        : CurrentPrincipalReader(authenticationStateProvider), ICurrentUser, IScopedDependency
    {
        public bool IsAuthenticated => Id.HasValue;
        public Guid? Id => FindGuid(ClaimTypes.NameIdentifier);
        public string? UserName => FindClaimValue(ClaimTypes.Name);
        public string? Name => FindClaimValue(ClaimTypes.GivenName);
        public string? SurName => FindClaimValue(ClaimTypes.Surname);
        public string? Email => FindClaimValue(ClaimTypes.Email);
    }

    public static class CurrentUserExtensions
    {
        public static Guid GetId(this ICurrentUser currentUser) => currentUser.Id!.Value;
    }
}

namespace Volo.Abp.MultiTenancy
{
    using Volo.Abp.Security.Claims;

    public interface ICurrentTenant
    {
        bool IsAvailable { get; }
        string? Name { get; }
    }

    public class CurrentTenant(AuthenticationStateProvider authenticationStateProvider)
        : CurrentPrincipalReader(authenticationStateProvider), ICurrentTenant, IScopedDependency
    {
        public bool IsAvailable => FindGuid(AbpClaimTypes.TenantId).HasValue;
        public string? Name => FindClaimValue(AbpClaimTypes.TenantName);
    }
}
