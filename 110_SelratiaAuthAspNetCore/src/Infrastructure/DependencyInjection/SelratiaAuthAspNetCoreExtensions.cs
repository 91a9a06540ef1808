using System.Security.Claims;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.Auth.AspNetCore.Infrastructure.Middlewares;
using Selratia.Auth.AspNetCore.Infrastructure.Options;
using Selratia.Auth.Entities.Session;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;

namespace Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;

/// <summary>
/// Adds Selratia authentication to an ASP.NET Core host: the services, the "selratia-auth"
/// scheme, development principals and the middlewares in the order they depend on each other.
/// </summary>
public static class SelratiaAuthAspNetCoreExtensions
{
    /// <summary>
    /// The auth facades and the bindings of this part; a null setting takes the bindings' default.
    /// </summary>
    public static IServiceCollection AddSelratiaAuthAspNetCore(this IServiceCollection services, ColibriSessionSettings? sessionSettings = null)
    {
        services.UseSelratiaBindings()
            .Add<AuthBindings>()
            .Add(new AuthAspNetCoreBindings(sessionSettings));

        return services;
    }

    /// <summary>
    /// Makes "selratia-auth" the default scheme, which admits the user the middlewares put on the request.
    /// </summary>
    public static IServiceCollection AddSelratiaAuthentication(this IServiceCollection services)
    {
        services.AddAuthentication(AuthOptionConstants.Scheme)
            .AddSelratiaAuthenticationOptions(_ => { });

        return services;
    }

    /// <summary>
    /// A request whose bearer token equals userId is given this principal without any check; hosts
    /// call it only in Development.
    /// </summary>
    public static IServiceCollection AddSelratiaAuthenticationDevPrincipal(this IServiceCollection services, string userId, ClaimsPrincipal claimsPrincipal)
    {
        SelratiaJwtMiddleware.AddSelratiaAuthenticationDevPrincipal(userId, claimsPrincipal);
        return services;
    }

    /// <summary>
    /// Token first, then platform, so the JWT middleware can check the token against the
    /// platform's keys; a session named in the request then replaces that user, and the result
    /// is handed to the principal provider last.
    /// </summary>
    public static IApplicationBuilder UseSelratiaAuthAspNetCoreInRightOrder(this IApplicationBuilder app)
    {
        return app.UseMiddleware<TokenProviderMiddleware>()
            .UseMiddleware<SelratiaPlatformMiddleware>()
            .UseMiddleware<SelratiaJwtMiddleware>()
            .UseMiddleware<SelratiaSessionMiddleware>()
            .UseMiddleware<SelratiaPrincipalProviderMiddleware>();
    }
}
