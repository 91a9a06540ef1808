/*
 * An HTTP client for concern services that authenticates with a platform concern JWT read from the
 * user's settings. It derives from ColibriHttpClient, passes most dependencies to the base
 * constructor, and keeps the user state, a platform provider and a session id provider for its own
 * overrides. Those overrides supply the token, platform id and session id to the base class and
 * fix its token-handling switches. SendAsync exposes the base SendInternalAsync to callers of the
 * interface.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Services.Concerns.HttpClient;

public class ConcernHttpClient : Selratia.Services.Http.ColibriHttpClient, IConcernHttpClient
{
    private readonly IUserState userState;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly IColibriSessionIdProvider sessionIdProvider;

    /// <summary>
    /// Two platform providers are received: selratiaPlatformProvider goes to the base constructor,
    /// while platformProvider is the one that GetPlatform reads.
    /// </summary>
    public ConcernHttpClient(
        IColibriLoggerSingleton logger,
        IWebApiKeyProvider webApiKeyProvider,
        IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider,
        IConfigurationManager configurationManager,
        IJwtTokenFactory jwtTokenFactory,
        IProductInfoHelper productInfoHelper,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        IUserState userState,
        IUserDbConnection userDbConnection,
        IColibriPlatformProvider selratiaPlatformProvider,
        IColibriPlatformProvider platformProvider,
        IColibriSessionIdProvider sessionIdProvider,
        IHttpClientService httpClientService)
        : base(
            logger,
            webApiKeyProvider,
            webApiDbAccessDefaultPathProvider,
            configurationManager,
            jwtTokenFactory,
            productInfoHelper,
            selratiaClaimsPrincipalProvider,
            userState,
            userDbConnection,
            selratiaPlatformProvider,
            httpClientService)
    {
        this.userState = userState;
        this.platformProvider = platformProvider;
        this.sessionIdProvider = sessionIdProvider;
    }

    /// <summary>
    /// These three switches are constants here, so they have the same value for every instance of
    /// this client.
    /// </summary>
    protected override bool MustDoNormalReLogin => false;

    protected override bool ReCreateTokenByMyself => true;

    protected override bool NeverRenewToken => false;

    protected override string GetToken()
    {
        // Reads the JWT directly from the settings DTO without a null check, so missing settings
        // end in a NullReferenceException.
        return userState.GetSettingsDto().PlatformConcernJwt;
    }

    protected override string GetRefreshToken()
    {
        //This shouldn't be called in this implementation.
        return "";
    }

    protected override string GetPlatform()
    {
        return this.platformProvider.GetPlatformId();
    }

    protected override string GetSession()
    {
        return this.sessionIdProvider.SessionId;
    }

    /// <summary>
    /// The cancellation token defaults to none, and the call is forwarded unchanged to the base
    /// SendInternalAsync.
    /// </summary>
    public Task<HttpResponseMessage> SendAsync(Uri uri, HttpMethod httpMethod, HttpContent httpContent, CancellationToken ct = default)
    {
        return SendInternalAsync(uri, httpMethod, httpContent, ct);
    }
}
