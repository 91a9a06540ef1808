/*
 * Derives the per-user spectro secret: in a web or spectro-server app it SHA-256 hashes the
 * platform name, user name and platform secret joined by pipes, and in any other app it returns
 * random text instead. Any exception raised on the way is logged and rethrown.
 */
using System;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Services.SpectroAbstraction;

public class SpectroClientSecretService : ISpectroClientSecretService
{
  private readonly IAppType appType;
  private readonly IColibriLoggerSingleton logger;
  private readonly IHashService hashService;
  private readonly ISecureRandom secureRandom;
  private readonly IWebPlatformSpectroClientState webPlatformSpectroClientState;

  public SpectroClientSecretService(IAppType appType, IColibriLoggerSingleton logger, IHashService hashService,
    ISecureRandom secureRandom, IWebPlatformSpectroClientState webPlatformSpectroClientState)
  {
    this.appType = appType;
    this.logger = logger;
    this.hashService = hashService;
    this.secureRandom = secureRandom;
    this.webPlatformSpectroClientState = webPlatformSpectroClientState;
  }

  public string GetSecret(string userName)
  {
    try
    {
      // If no application to spectro, still end up with a login attempt that will fail
      if (!appType.IsWebCase && !appType.IsSpectroServer)
      {
        // Ten random bytes encode to 16 Base64 characters, including padding.
        return secureRandom.RandomBytesBase64(10);
      }

      // Missing platform values become empty strings, so the hash input is still formed; for
      // example, platform "P", user "u" and no secret give "P|u|".
      var platformName = webPlatformSpectroClientState.SpectroPlatform ?? "";
      var platformSecret = webPlatformSpectroClientState.SpectroPlatformSecret ?? "";

      var hashSource = $"{platformName}|{userName}|{platformSecret}";
      if (string.IsNullOrEmpty(hashSource))
      {
        throw new Exception("No platform details defined.");
      }

      return hashService.Sha256Hash(hashSource);
    }
    catch (Exception e)
    {
      logger.Error("Could not calculate spectro secret.", e);
      throw;
    }
  }
}
