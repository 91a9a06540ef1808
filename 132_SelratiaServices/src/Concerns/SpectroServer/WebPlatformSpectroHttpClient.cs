/*
 * Adapts the shared Colibri HTTP client to a web platform spectro server whose address and
 * credentials come from an injected client state. The server URL in that state replaces web API
 * discovery. Login and token refresh both post the same password-grant form to the token path on
 * that URL. The JWT and refresh token received are written back into the state, which is also
 * where later requests read them. The web API key is an empty string.
 */
using System.Net.Http.Headers;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Services.Http;

namespace Selratia.Services.Concerns.SpectroServer;

public class WebPlatformSpectroHttpClient : ColibriHttpClient, IWebPlatformSpectroHttpClient
{
    /// <summary>
    /// Holds the server URL, the platform credentials and both tokens; this class keeps no token of
    /// its own.
    /// </summary>
    private readonly IWebPlatformSpectroClientState state;

    public WebPlatformSpectroHttpClient(IColibriLoggerSingleton logger, IWebApiKeyProvider webApiKeyProvider,
        IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider, IConfigurationManager configurationManager,
        IJwtTokenFactory jwtTokenFactory, IProductInfoHelper productInfoHelper,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IUserState userState, IUserDbConnection userDbConnection, IColibriPlatformProvider colibriPlatformProvider, IWebPlatformSpectroClientState state, IHttpClientService httpClientService) :
        base(logger, webApiKeyProvider, webApiDbAccessDefaultPathProvider, configurationManager,
            jwtTokenFactory, productInfoHelper, colibriClaimsPrincipalProvider,
            userState, userDbConnection, colibriPlatformProvider, httpClientService)
    {
        this.state = state;
    }

    protected override Uri CreateLoginRequestUri(Uri webApiUrl)
    {
        // The web API URL passed in by the base class is ignored; login always targets the spectro
        // server's token path.
        return CreateEmeasLoginRequestUri();
    }

    private Uri CreateEmeasLoginRequestUri()
    {
        var path = SelratiaHttpPathBuilder.CreatePath(state.SpectroServerUrl, TokenPath);
        var requestUri = new UriBuilder(path).Uri;
        return requestUri;
    }

    protected override bool TryGetRefreshTokenUri(out Uri loginRequestUri)
    {
        // Refresh uses the same URI as login and always reports that one is available.
        loginRequestUri = CreateEmeasLoginRequestUri();
        return true;
    }

    protected override Task<Uri?> FindAndSetWebApiUrlAsync(CancellationToken ct)
    {
        return Task.FromResult<Uri?>(new Uri(state.SpectroServerUrl));
    }

    protected override FormUrlEncodedContent GetLoginHttpContent()
    {
        // A missing platform name or secret becomes an empty string, so the form is still sent and
        // any rejection comes from the server.
        var values = new List<KeyValuePair<string, string>>
        {
            new("grant_type", "password"),
            new("platform", state.SpectroPlatform ?? ""),
            new("platformSecret", state.SpectroPlatformSecret ?? ""),
        };

        return new FormUrlEncodedContent(values);
    }

    protected override FormUrlEncodedContent GetRefreshTokenHttpContent()
    {
        return GetLoginHttpContent();
    }

    protected override void SetToken(string newJwt, string? newRefreshToken)
    {
        state.SpectroServerToken = newJwt;
        state.SpectroServerRefreshToken = newRefreshToken;
    }

    protected override string? GetToken()
    {
        return state.SpectroServerToken;
    }

    protected override string? GetRefreshToken()
    {
        return state.SpectroServerRefreshToken;
    }

    protected override string? GetWebApiKey()
    {
        return "";
    }

    protected override bool MustDoNormalReLogin => true;
}
