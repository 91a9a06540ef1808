/*
 * Sends authenticated HTTP requests to a Web API and keeps the access token they carry current.
 * Each public verb method hands the shared send service a factory that builds a fresh request with
 * bearer token, API key, platform, session and user-agent headers, along with a refresh callback.
 * Login first probes for the Web API path with HelloWorld requests and records that path and port
 * on the user connection. It then posts password credentials to the token endpoint and stores the
 * returned access and refresh tokens in user state. Refresh either mints a token locally, logs in
 * again or exchanges the refresh token, depending on overridable flags, and two single-slot
 * semaphores serialize logins and refreshes separately.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;

namespace Selratia.Services.Http;

public class ColibriHttpClient : IColibriHttpClient
{
	private readonly IColibriLoggerSingleton logger;
	private readonly IWebApiKeyProvider webApiKeyProvider;
	private readonly IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider;
	private readonly IConfigurationManager configurationManager;
	private readonly IJwtTokenFactory jwtTokenFactory;
	private readonly IProductInfoHelper productInfoHelper;
	private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
	private readonly IUserState userState;
	private readonly IUserDbConnection userDbConnection;
	private readonly IColibriPlatformProvider colibriPlatformProvider;
	private readonly IHttpClientService httpClientService;

	/// <summary>
	/// Appended to the Web API path to form the token endpoint, which both login and refresh post
	/// to.
	/// </summary>
	protected const string TokenPath = "token";

	/// <summary>
	/// Each semaphore admits one caller at a time. Login and refresh use separate ones, so a login
	/// and a refresh can overlap, while two logins or two refreshes cannot.
	/// </summary>
	private readonly SemaphoreSlimExtended loginAndStoreTokenSemaphore = new(1);
	private readonly SemaphoreSlimExtended tryRefreshSemaphore = new(1);

	public ColibriHttpClient(
		IColibriLoggerSingleton logger,
		IWebApiKeyProvider webApiKeyProvider,
		IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider,
		IConfigurationManager configurationManager,
		IJwtTokenFactory jwtTokenFactory,
		IProductInfoHelper productInfoHelper,
		IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
		IUserState userState,
		IUserDbConnection userDbConnection,
		IColibriPlatformProvider colibriPlatformProvider,
		IHttpClientService httpClientService)
	{
		this.logger = logger;
		this.webApiKeyProvider = webApiKeyProvider;
		this.webApiDbAccessDefaultPathProvider = webApiDbAccessDefaultPathProvider;
		this.configurationManager = configurationManager;
		this.jwtTokenFactory = jwtTokenFactory;
		this.productInfoHelper = productInfoHelper;
		this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
		this.userState = userState;
		this.userDbConnection = userDbConnection;
		this.colibriPlatformProvider = colibriPlatformProvider;
		this.httpClientService = httpClientService;
	}

	public Task<HttpResponseMessage> GetAsync(Uri uri, CancellationToken ct = default)
	{
		return GetAsync(uri, null, ct);
	}

	public Task<HttpResponseMessage> GetAsync(
		Uri uri,
		IReadOnlyDictionary<string, string>? requestHeaders,
		CancellationToken ct = default)
	{
		// The send service runs this factory lambda instead of it being run once here, so each
		// request it builds reads the token at that moment. A request rebuilt after a refresh
		// therefore carries the new token.
		return httpClientService.SendAsync(() =>
		{
			return 
				GetRequestMessage(uri, GetToken(), GetWebApiKey(), HttpMethod.Get, GetPlatform(), GetSession(), requestHeaders);
		}, true, TryRefreshTokenInternalAsync, ct);
	}

	public Task<HttpResponseMessage> PostAsync(Uri uri, string content, CancellationToken ct = default)
	{
		return httpClientService.SendWithUtf8JsonHttpContentAsync(
			() => GetRequestMessage(uri, GetToken(), GetWebApiKey(), HttpMethod.Post, GetPlatform(), GetSession()), content, true, TryRefreshTokenInternalAsync, ct);
	}

	public Task<HttpResponseMessage> PutAsync(Uri uri, string content, CancellationToken ct = default)
	{
		return httpClientService.SendWithUtf8JsonHttpContentAsync(
			() => GetRequestMessage(uri, GetToken(), GetWebApiKey(), HttpMethod.Put, GetPlatform(), GetSession()), content, true, TryRefreshTokenInternalAsync, ct);
	}

	public Task<HttpResponseMessage> PatchAsync(Uri uri, string content, CancellationToken ct = default)
	{
		// PATCH is built from its method name and is otherwise sent like PutAsync.
		return httpClientService.SendWithUtf8JsonHttpContentAsync(
			() => GetRequestMessage(uri, GetToken(), GetWebApiKey(), new HttpMethod("PATCH"), GetPlatform(), GetSession()), content, true, TryRefreshTokenInternalAsync, ct);
	}

	public Task<HttpResponseMessage> DeleteAsync(Uri uri, CancellationToken ct = default)
	{
		return httpClientService.SendAsync(() =>
		{
			return 
				GetRequestMessage(uri, GetToken(), GetWebApiKey(), HttpMethod.Delete, GetPlatform(), GetSession());
		}, true, TryRefreshTokenInternalAsync, ct);
	}

	/// <summary>
	/// Sends caller-supplied content with any method. The content factory returns the same
	/// HttpContent instance each time it is called.
	/// </summary>
	protected async Task<HttpResponseMessage> SendInternalAsync(
		Uri uri,
		HttpMethod httpMethod,
		HttpContent httpContent,
		CancellationToken ct)
	{
		return await httpClientService.SendWithHttpContentAsync(() =>
		{
			return 
				GetRequestMessage(uri, GetToken(), "", httpMethod, GetPlatform(), GetSession());
		}, () => httpContent, false, TryRefreshTokenInternalAsync, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Builds a new request with the standard headers first and then any custom headers. Null keys
	/// or values in the custom dictionary are added as empty strings.
	/// </summary>
	private HttpRequestMessage GetRequestMessage(
		Uri uri,
		string bearerToken,
		string apiKey,
		HttpMethod httpMethod,
		string platform,
		string session,
		IReadOnlyDictionary<string, string>? customHeaders = null)
	{
		var requestMessage = new HttpRequestMessage(httpMethod, uri);

		requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
		requestMessage.Headers.Add("apiKey", apiKey);
		requestMessage.Headers.Add("platform", platform);
		requestMessage.Headers.Add("session", session);

		requestMessage.AddUserAgentHeaders(productInfoHelper);

		if (customHeaders is null)
		{
			return requestMessage;
		}

		foreach (var keyValuePair in customHeaders)
		{
			requestMessage.Headers.Add(keyValuePair.Key ?? "", keyValuePair.Value ?? "");
		}

		return requestMessage;
	}

	protected virtual string GetWebApiKey()
	{
		return webApiKeyProvider.WebApiKey;
	}

	protected virtual string GetPlatform()
	{
		return colibriPlatformProvider.GetPlatformId();
	}

	/// <summary>
	/// Reads the access token that SetToken writes, so requests built after a login or refresh pick
	/// up the new value.
	/// </summary>
	protected virtual string GetToken()
	{
		return userState.WebApiDbAccessJwt;
	}

	/// <summary>
	/// Derived classes override this to send a session value; by default the header is sent empty.
	/// </summary>
	protected virtual string GetSession()
	{
		return "";
	}

	public Task LoginAsync(CancellationToken ct = default)
	{
		return LoginAndStoreTokenAsync(ct);
	}

	/// <summary>
	/// TryRefreshTokenInternalAsync logs and swallows refresh failures, so this task completes
	/// normally even when no new token could be obtained.
	/// </summary>
	public Task TryRefreshTokenAsync(CancellationToken ct = default)
	{
		return TryRefreshTokenInternalAsync(ct);
	}

	private async Task LoginAndStoreTokenAsync(CancellationToken ct)
	{
		// Path discovery runs before the semaphore is taken, so concurrent logins may each probe
		// and record the path. Only the token request and its storing are serialized.
		var webApiUri = await FindAndSetWebApiUrlAsync(ct).ConfigureAwait(false);

		var loginRequestUri = CreateLoginRequestUri(webApiUri);

		var waitSuccess = false;

		try
		{
			// A timeout of -1 waits without limit. The flag stays false if the wait is cancelled,
			// so the finally block releases only a slot this call actually took.
			waitSuccess = await loginAndStoreTokenSemaphore.WaitAsync(-1, ct).ConfigureAwait(false);

			var jToken = await LoginAndGetTokenAsync(loginRequestUri, ct).ConfigureAwait(false);

			SetToken(jToken);
		}
		catch (Exception e)
		{
			// Login failures are logged with the token URI and rethrown, unlike refresh failures.
			logger.WarnFormat("Could not login with '{0}'. Reason: '{1}'.", loginRequestUri, e);
			throw;
		}
		finally
		{
			if (waitSuccess)
			{
				loginAndStoreTokenSemaphore.Release();
			}
		}
	}

	protected virtual Uri CreateLoginRequestUri(Uri webApiUrl)
	{
		var loginRequestUri = new UriBuilder(SelratiaHttpPathBuilder.CreatePath(webApiUrl.ToString(), TokenPath)).Uri;
		return loginRequestUri;
	}

	protected virtual async Task<Uri> FindAndSetWebApiUrlAsync(CancellationToken ct)
	{
		var webApiDbAccessUri = await FindActualPathAsync(ct).ConfigureAwait(false);

		logger.DebugFormat("The following WebAPI URL was detected: '{0}'.", webApiDbAccessUri);

		// Only the path and port are stored. TryGetRefreshTokenUri later combines them with the
		// scheme and host of the connection's base URI.
		userDbConnection.SetWebApiDbAccessUri(webApiDbAccessUri.AbsolutePath, webApiDbAccessUri.Port);

		return webApiDbAccessUri;
	}

	protected virtual bool TryGetRefreshTokenUri(out Uri loginRequestUri)
	{
		var databaseConnectionUri = userDbConnection.ReadonlyColibriDbConnection.BaseUri;

		// A base URI containing this placeholder address is treated as not configured, and no
		// refresh URI is produced.
		if (databaseConnectionUri.ToString().Contains("http://example.com"))
		{
			logger.Info("The default URI is configured. Cannot refresh.");
			loginRequestUri = null;
			return false;
		}

		var loginRequestUriBuilder = new UriBuilder(
			databaseConnectionUri.Scheme,
			databaseConnectionUri.Host,
			userDbConnection.WebApiDbAccessPort,
			SelratiaHttpPathBuilder.CreatePath(userDbConnection.WebApiDbAccessAbsolutePath, TokenPath)
		);

		loginRequestUri = loginRequestUriBuilder.Uri;

		return true;
	}

	private async Task<JToken> LoginAndGetTokenAsync(Uri loginRequestUri, CancellationToken ct)
	{
		// The login request carries an empty bearer token, because no token exists yet at this
		// point. A refreshed token cannot help it, so an unauthorized login is retried without a
		// refresh; the re-login inside the refresh would otherwise wait on its own lock.
		var httpResponseMessage = await httpClientService.SendWithHttpContentAsync(
			() => GetRequestMessage(loginRequestUri, "", GetWebApiKey(), HttpMethod.Post, GetPlatform(), GetSession()), GetLoginHttpContent, true, _ => Task.CompletedTask, ct).ConfigureAwait(false);

		// The body is parsed as JSON whatever the status code. A body that is not JSON makes
		// JToken.Parse throw, and the exception propagates to the caller.
		var result = await httpResponseMessage.Content.ReadAsStringAsync(ct).ConfigureAwait(false);

		var jToken = JToken.Parse(result);
		return jToken;
	}

	/// <summary>
	/// Sends the stored user id and encrypted password as a password grant. Passing it as a
	/// delegate lets the send service create the content whenever it builds a request.
	/// </summary>
	protected virtual FormUrlEncodedContent GetLoginHttpContent()
	{
		var content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
		{
			new("grant_type", "password"),
			new("username", userDbConnection.ColibriUserId),
			new("password", userDbConnection.ColibriEncryptedPassword)
		});

		return content;
	}

	/// <summary>
	/// Exchanges the stored refresh token through a refresh_token grant posted to the same token
	/// endpoint.
	/// </summary>
	protected virtual FormUrlEncodedContent GetRefreshTokenHttpContent()
	{
		var refreshToken = GetRefreshToken();

		var content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
		{
			new("grant_type", "refresh_token"),
			new("refresh_token", refreshToken)
		});

		return content;
	}

	protected virtual string GetRefreshToken()
	{
		return userState.WebApiDbAccessRefreshToken;
	}

	private async Task TryRefreshTokenInternalAsync(CancellationToken ct)
	{
		var waitSuccess = false;

		try
		{
			// When renewal is disabled, the method returns before taking the semaphore, so the
			// finally block has nothing to release.
			if (NeverRenewToken)
			{
				logger.Debug("We are in the mode where we cannot retrieve any token.");
				return;
			}

			waitSuccess = await tryRefreshSemaphore.WaitAsync(-1, ct).ConfigureAwait(false);

			// Strategies are chosen in order: local token creation first, then a full re-login,
			// then the refresh-token exchange. Both of the last two need a refresh URI first.
			if (ReCreateTokenByMyself)
			{
				logger.Debug("Creating token by ourselves.");

				var principal = colibriClaimsPrincipalProvider.ClaimsPrincipal;

				// A GenericPrincipal, a principal not allowed to connect, or a blank user id
				// leaves no user to mint a token for, so the stored token is kept.
				if (principal is System.Security.Principal.GenericPrincipal ||
				    !principal.IsConnectAllowed() ||
				    string.IsNullOrWhiteSpace(principal.UserId()))
				{
					logger.Info("Principal is not valid.");
					return;
				}

				var platform = colibriPlatformProvider.GetPlatformId();

				var jwt = await jwtTokenFactory.CreateTokenAsync(principal, platform, false, ct);

				logger.Info("New token created.");

				// A locally created token has no refresh token, so the stored one is cleared to
				// empty.
				SetToken(jwt, "");

				return;
			}
			else
			{
				// Both the re-login and the exchange post to the URI built from the stored path
				// and port, so without it neither can run.
				if (!TryGetRefreshTokenUri(out var loginRequestUri))
				{
					logger.Debug("We could not retrieve a refresh-token URI.");
					return;
				}

				if (MustDoNormalReLogin)
				{
					logger.Debug("We have to do a normal re-login.");

					var normalJToken = await LoginAndGetTokenAsync(loginRequestUri, ct).ConfigureAwait(false);
					SetToken(normalJToken);

					logger.Debug("Normal re-login completed.");

					return;
				}

				var jToken = await TryRefreshAndGetTokenAsync(loginRequestUri, ct).ConfigureAwait(false);

				logger.Debug("New token was retrieved.");

				SetToken(jToken);

				logger.Debug("New token was set.");

				return;
			}
		}
		catch (Exception e)
		{
			logger.Error("Error during token refresh.", e);
			return;
		}
		finally
		{
			if (waitSuccess)
			{
				tryRefreshSemaphore.Release();
			}
		}
	}

	/// <summary>
	/// Overridable switches that select the renewal strategy. All are off by default, which leads
	/// to the refresh-token exchange.
	/// </summary>
	protected virtual bool ReCreateTokenByMyself => false;

	protected virtual bool NeverRenewToken => false;

	protected virtual bool MustDoNormalReLogin => false;

	private void SetToken(JToken jToken)
	{
		try
		{
			// A missing key yields a null string rather than an exception, so a response without a
			// refresh token stores null. A token that is not an object throws, and that is logged
			// and rethrown.
			var newJwt = (string)jToken["access_token"];
			var newRefreshToken = (string)jToken["refresh_token"];

			SetToken(newJwt, newRefreshToken);
		}
		catch (Exception e)
		{
			logger.ErrorFormat("Could not parse token. Error: '{0}'", e);
			throw;
		}
	}

	/// <summary>
	/// Both tokens are written together; GetToken and GetRefreshToken read them back for the next
	/// request or refresh.
	/// </summary>
	protected virtual void SetToken(string newJwt, string newRefreshToken)
	{
		userState.WebApiDbAccessJwt = newJwt;
		userState.WebApiDbAccessRefreshToken = newRefreshToken;
	}

	private async Task<JToken> TryRefreshAndGetTokenAsync(Uri loginRequestUri, CancellationToken ct)
	{
		try
		{
			// The refresh request carries the current access token as its bearer header.
			var response = await httpClientService.SendWithHttpContentAsync(
				() => GetRequestMessage(loginRequestUri, GetToken(), GetWebApiKey(), HttpMethod.Post, GetPlatform(), GetSession()), GetRefreshTokenHttpContent, false, TryRefreshTokenInternalAsync, ct).ConfigureAwait(false);

			var result = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);

			// A success status is not enough: a body containing invalid_grant also counts as a
			// rejected refresh and raises SessionInvalidException.
			if (!response.IsSuccessStatusCode || result.Contains("invalid_grant"))
			{
				logger.ErrorFormat("Error during login, status '{0}', response '{1}'.", response.StatusCode, result);

				throw new SessionInvalidException();
			}

			var jToken = JToken.Parse(result);

			return jToken;
		}
		catch (Exception e)
		{
			logger.ErrorFormat("Could not refresh token on Uri '{0}'. Error: '{1}'", loginRequestUri, e);
			throw;
		}
	}

	private async Task<Uri> FindActualPathAsync(CancellationToken ct)
	{
		var baseUri = userDbConnection.ReadonlyColibriDbConnection.BaseUri;
		// A base path of "/" is treated as empty before it is joined with other paths.
		var absolutePath = userDbConnection.ReadonlyColibriDbConnection.BaseUri.AbsolutePath == "/" ? string.Empty : userDbConnection.ReadonlyColibriDbConnection.BaseUri.AbsolutePath;

		try
		{
			var setting = configurationManager.GetSetting("WebApiUrl");

			// A WebApiUrl setting, when present, replaces the default location. Otherwise the
			// default path is placed under the base path on the base URI's scheme, host and port.
			var mainUri = !string.IsNullOrEmpty(setting) ? new UriBuilder(setting).Uri : new UriBuilder(baseUri.Scheme, baseUri.Host, baseUri.Port, SelratiaHttpPathBuilder.CreatePath(absolutePath, webApiDbAccessDefaultPathProvider.DefaultPath)).Uri;

			var directoryPath = mainUri.AbsolutePath;

			var helloWorldUri = new UriBuilder(SelratiaHttpPathBuilder.CreatePath(mainUri.ToString(), "api/HelloWorld")).Uri;

			// The probe carries no bearer token, since discovery runs before login.
			var responseMessage = await httpClientService.SendAsync(() =>
			{
				return 
					GetRequestMessage(helloWorldUri, "", GetWebApiKey(), HttpMethod.Get, GetPlatform(), GetSession());
			}, false, TryRefreshTokenInternalAsync, ct).ConfigureAwait(false);

			// Only 404 triggers the fallback. Any other status, including server errors, counts as
			// finding the Web API at the first location.
			if (responseMessage.StatusCode == HttpStatusCode.NotFound)
			{
				logger.InfoFormat("Could not find Web API on URI '{0}'.", helloWorldUri.AbsolutePath);

				// The fallback probes under the base path itself, without the default path or the
				// configured URL.
				directoryPath = absolutePath;

				var helloWorldUri2 = new UriBuilder(SelratiaHttpPathBuilder.CreatePath(baseUri.ToString(), directoryPath, "api/HelloWorld")).Uri;

				var response2 = await httpClientService.SendAsync(() =>
				{
					return 
						GetRequestMessage(helloWorldUri2, "", GetWebApiKey(), HttpMethod.Get, GetPlatform(), GetSession());

				}, false, TryRefreshTokenInternalAsync, ct).ConfigureAwait(false);

				if (response2.StatusCode == HttpStatusCode.NotFound)
				{
					logger.WarnFormat("Could not find Web API on URI '{0}'.", helloWorldUri2.AbsolutePath);
					// Both locations answered 404, so login cannot continue.
					throw new Exception("Could not find WebAPI path");
				}

				logger.DebugFormat("The following WebAPI URL was detected for a successful login: '{0}'.", helloWorldUri2);
			}
			else
			{
				logger.DebugFormat("The following WebAPI URL was detected for a successful login: '{0}'.", helloWorldUri);
			}

			// The returned URI always uses the base URI's scheme, host and port, with
			// directoryPath joined under its path. When the WebApiUrl setting named another host,
			// only the setting's path is kept.
			var newWebApiUri = new UriBuilder(baseUri.Scheme, baseUri.Host, baseUri.Port, SelratiaHttpPathBuilder.CreatePath(baseUri.AbsolutePath, directoryPath)).Uri;

			return newWebApiUri;
		}
		catch (Exception e)
		{
			// Discovery failures are logged with the connection URI and rethrown to the login.
			logger.ErrorFormat("Could not find the path for Web API. Connection: '{0}'. Error: '{1}'.", baseUri.AbsoluteUri, e);
			throw;
		}
	}
}
