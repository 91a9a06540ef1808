/*
 * Reports the display name of the current user's read-only database connection as the platform
 * name. It creates a fresh connection object through the object factory on each call and falls
 * back to "?" when anything is missing or fails.
 */
using System;

using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.ApplicationUtils
{
    public class LocalPlatformService : IPlatformService
    {
        private readonly IColibriLoggerSingleton logger;

        private readonly IObjectFactory objectFactory;

        public LocalPlatformService(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        {
            this.logger = logger;
            this.objectFactory = objectFactory;
        }

        public string TryGetPlatformDisplayName()
        {
            // A null connection, a null read-only connection or a null display name each fall
            // through to "?"; exceptions are logged as errors instead of being rethrown.
            try
            {
                // ReSharper disable once UseNullPropagationWhenPossible
                return this.objectFactory.Create<IUserDbConnection>()?.ReadonlyColibriDbConnection?.DisplayName ?? "?";
            }
            catch (Exception e)
            {
                this.logger.Error("Could not get database connection from principal.", e);
                return "?";
            }
        }
    }
}
