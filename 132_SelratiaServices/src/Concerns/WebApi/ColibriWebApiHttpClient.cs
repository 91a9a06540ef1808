/*
 * Configures the shared Colibri HTTP client for the Colibri web API. All dependencies go unchanged
 * to the base class, and the only behaviour change is setting ReCreateTokenByMyself to true.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Services.Http;

namespace Selratia.Services.Concerns.WebApi;

public class ColibriWebApiHttpClient : ColibriHttpClient
{
    public ColibriWebApiHttpClient(IColibriLoggerSingleton logger, IWebApiKeyProvider webApiKeyProvider,
        IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider, IConfigurationManager configurationManager,
        IJwtTokenFactory jwtTokenFactory, IProductInfoHelper productInfoHelper, 
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IUserState userState, IUserDbConnection userDbConnection, 
        IColibriPlatformProvider colibriPlatformProvider, IHttpClientService httpClientService) :
        base(logger, webApiKeyProvider, webApiDbAccessDefaultPathProvider, configurationManager,
            jwtTokenFactory, productInfoHelper, colibriClaimsPrincipalProvider,
            userState, userDbConnection, colibriPlatformProvider, httpClientService)
    {
    }

    /// <summary>
    /// This client always reports true; the base class that reads the flag decides how it changes
    /// token creation.
    /// </summary>
    protected override bool ReCreateTokenByMyself => true;
}
