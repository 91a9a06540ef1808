/*
 * Appends the authentication handler's configured resource files to a window model's
 * AdditionalFiles, logging the application model type first when debug logging is on.
 */
using System.Collections.Generic;
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Logging;

namespace ObriLin.Web.Extensions
{
    static class BelvanoWindowModelExtensions
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(BelvanoWindowModelExtensions));

        internal static void AddAuthenticationResources(this RamphastosWindowModel windowModel)
        {
            // With an empty resource list the method returns at once, so nothing is added and
            // nothing is logged.
            if (RamphastosWebConfig.AuthenticationHandler.AuthenticationResources.Count > 0)
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug($"Adding authentication resources for window-model type={windowModel.ApplicationModel.GetType()}");
                }
                windowModel.AdditionalFiles.AddRange(RamphastosWebConfig.AuthenticationHandler.AuthenticationResources);
            }
        }
    }
}
