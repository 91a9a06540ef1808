using Microsoft.AspNetCore.Http;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.AspNetCore.Domain.Models;
using Selratia.Auth.AspNetCore.Domain.Models.Interfaces;
using Selratia.Auth.AspNetCore.Domain.Services;
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;
using Selratia.Auth.Entities.Session;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;

/// <summary>
/// Registers what the Selratia auth middlewares read per request: token, platform, principal,
/// sessions and the JWT options. A host that has its own platform, principal or JWT options
/// provider registers it after these bindings.
/// </summary>
public class AuthAspNetCoreBindings : ColibriDiBindings
{
    /// <summary>
    /// Session lifetime when the host gives none; the same as the platform services' fallback.
    /// </summary>
    private static readonly TimeSpan DefaultSessionLifeTime = TimeSpan.FromMinutes(15);

    private readonly ColibriSessionSettings sessionSettings;
    private readonly IColibriPlatformSettings platformSettings;

    /// <summary>
    /// Without platform settings the platform is not guessed from the request path.
    /// </summary>
    public AuthAspNetCoreBindings(ColibriSessionSettings? authSettings = null, IColibriPlatformSettings? platformSettings = null)
    {
        sessionSettings = authSettings ?? new ColibriSessionSettings(DefaultSessionLifeTime);
        this.platformSettings = platformSettings ?? new SelratiaPlatformSettings(false);
    }

    public override void Register(IContainer container)
    {
        container.Register<IHttpContextAccessor, HttpContextAccessor>(LifeStyle.Singleton);
        container.Register<ColibriSessionSettings>(LifeStyle.Singleton, () => sessionSettings);
        container.Register<IColibriPlatformSettings>(LifeStyle.Singleton, () => platformSettings);
        container.Register<ISessionRepository, SessionRepository>(LifeStyle.Singleton);

        container.Register<ITokenProviderService, TokenProviderService>(LifeStyle.Scoped);
        // Scoped: one platform per request.
        container.Register<IColibriPlatformProvider, HttpRequestColibriPlatformProvider>(LifeStyle.Scoped);
        // Reads the principal from the current request on each resolve.
        container.Register<IColibriPrincipalProvider, HttpRequestColibriPrincipalProvider>(LifeStyle.Transient);
        container.Register<IJwtOptionsProvider, SettingsServicePlatformJwtOptionsProvider>(LifeStyle.Singleton);

        // Singletons: SelratiaPlatformMiddleware takes them in its constructor.
        container.Register<IRequestHeaderPlatformExtractor, RequestHeaderPlatformExtractor>(LifeStyle.Singleton);
        container.Register<IRequestQueryParameterPlatformExtractor, RequestQueryParameterPlatformExtractor>(LifeStyle.Singleton);
        container.Register<IOldPlatformExtractor, OldPlatformExtractor>(LifeStyle.Singleton);
    }
}
