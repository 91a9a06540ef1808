/*
 * Gets the platform id for the rich client. A non-blank PlatformId setting in the configuration
 * takes priority; otherwise the id is read through the read-only Colibri database connection. The
 * id cannot be changed through this provider.
 */
using System;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Auth;

public class RichClientColibriPlatformProvider : IColibriPlatformProvider
{
   private readonly IUserDbConnection userDbConnection;
   private readonly IConfigurationManager configurationManager;

   public RichClientColibriPlatformProvider(IUserDbConnection userDbConnection,
      IConfigurationManager configurationManager)
   {
      this.userDbConnection = userDbConnection;
      this.configurationManager = configurationManager;
   }

   public string GetPlatformId()
   {
      string platformId = configurationManager.GetSetting("PlatformId") ?? "";
      // A setting that is empty or only whitespace is treated like a missing one and falls back to
      // the database.
      if (!string.IsNullOrWhiteSpace(platformId))
      {
         return platformId;
      }

      return userDbConnection.ReadonlyColibriDbConnection.GetPlatform();
   }

   public void SetPlatformId(string platformId)
   {
      // Every call throws, so the platform id cannot be set here.
      throw new InvalidOperationException();
   }
}
