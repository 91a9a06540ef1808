/*
 * Specializes the shared Colibri HTTP client for the spectro server. Every constructor dependency
 * goes straight to the base class, and the only change is overriding NeverRenewToken to true.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Services.Http;

namespace Selratia.Services.Concerns.SpectroServer;

public class SpectroServerHttpClient : ColibriHttpClient
{
    public SpectroServerHttpClient(IColibriLoggerSingleton logger, IWebApiKeyProvider webApiKeyProvider,
        IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider, IConfigurationManager configurationManager,
        IJwtTokenFactory jwtTokenFactory, IProductInfoHelper productInfoHelper,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IUserState userState, IUserDbConnection userDbConnection, IColibriPlatformProvider colibriPlatformProvider, IHttpClientService httpClientService) :
        base(logger, webApiKeyProvider, webApiDbAccessDefaultPathProvider, configurationManager,
            jwtTokenFactory, productInfoHelper, colibriClaimsPrincipalProvider,
            userState, userDbConnection, colibriPlatformProvider, httpClientService)
    {
    }

    /// <summary>
    /// This client always reports true; the base class that reads the flag decides what that does
    /// to token renewal.
    /// </summary>
    protected override bool NeverRenewToken => true;
}
