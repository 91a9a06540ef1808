/*
 * Specializes ColibriHttpClient without adding behavior of its own: the constructor forwards every
 * dependency to the base constructor unchanged and in the same order, and the only override fixes
 * ReCreateTokenByMyself to true.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Interfaces;

namespace Selratia.Services.Http;

public class ColibriMainOnlineHttpClient : ColibriHttpClient
{
  public ColibriMainOnlineHttpClient(IColibriLoggerSingleton logger, IWebApiKeyProvider webApiKeyProvider, IWebApiDbAccessDefaultPathProvider webApiDbAccessDefaultPathProvider, IConfigurationManager configurationManager, IJwtTokenFactory jwtTokenFactory, IProductInfoHelper productInfoHelper, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, IUserState userState, IUserDbConnection userDbConnection, IColibriPlatformProvider colibriPlatformProvider, IHttpClientService httpClientService) : base(logger, webApiKeyProvider, webApiDbAccessDefaultPathProvider, configurationManager, jwtTokenFactory, productInfoHelper, colibriClaimsPrincipalProvider, userState, userDbConnection, colibriPlatformProvider, httpClientService)
  {
  }

  /// <summary>
  /// A constant, so every instance of this client reports true whatever its dependencies or state.
  /// </summary>
  protected override bool ReCreateTokenByMyself => true;
}
