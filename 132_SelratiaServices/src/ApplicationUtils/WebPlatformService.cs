/*
 * Reports the platform name held in the web client state, which is resolved through the object
 * factory on each call.
 */
using System;

using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.ApplicationUtils
{
    public class WebPlatformService : IPlatformService
    {
        private readonly IColibriLoggerSingleton logger;

        private readonly IObjectFactory objectFactory;

        public WebPlatformService(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        {
            this.logger = logger;
            this.objectFactory = objectFactory;
        }

        public string TryGetPlatformDisplayName()
        {
            try
            {
                // A null platform name yields an empty string, while an exception is logged as an
                // error and yields "?", so callers can tell an unset name from a failed lookup.
                return this.objectFactory.Create<IWebPlatformSpectroClientState>().SpectroPlatform ?? string.Empty;
            }
            catch (Exception e)
            {
                this.logger.Error("Could not get setting from config file.", e);
                return "?";
            }
        }
    }
}
