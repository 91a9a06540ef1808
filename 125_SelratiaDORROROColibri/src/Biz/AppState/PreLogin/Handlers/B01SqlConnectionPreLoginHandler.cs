/*
 * Adds a database connection from the configuration file, as one step in the pre-login handler
 * chain. If the application still allows an extensible connection and a connection string is
 * configured, the factory builds a connection, the application gets it, and the connection is then
 * locked in. Every path ends by passing the application to the successor, or by returning it
 * unchanged if no successor is set.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain;
using Selratia.Domain.ColibriPaths;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Handlers;

public class B01SqlConnectionPreLoginHandler(
    IColibriDbConnectionFactory connectionFactory,
    IEvmeriaControlConfig evmeriaControlConfig,
    IColibriLoggerSingleton logger)
    : PreLoginHandlerBase
{
    public override IApplication Process(IApplication application)
    {
        if (application.ExtensibleConnection == false)
        {
            logger.Info("DORRORO connection not extensible.");
            return Successor?.Process(application) ?? application;
        }

        logger.InfoFormat("DORRORO user config path: '{0}'", ColibriPathProvider.Paths.UserConfigurationPath);
        logger.InfoFormat("DORRORO app config path: '{0}'", ColibriPathProvider.Paths.ConfigurationPath);

        // The call fills ten values by position, but only the second one, the connection string,
        // is used; the rest are discarded.
        evmeriaControlConfig.GetFromConfig(
            out _,
            out var connectionString,
            out _,
            out _,
            out _,
            out _,
            out _,
            out _,
            out _,
            out _);

        // A null, empty or whitespace-only string skips the connection step and leaves the
        // application extensible.
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            logger.Info("DORRORO no connection string found in configuration file.");
            return Successor?.Process(application) ?? application;
        }

        try
        {
            ColibriDatabaseConnection connection =
                connectionFactory.CreateFromConnectionString(connectionString, null);

            logger.InfoFormat("DORRORO adding connection to database '{0}'.", connection.Catalog);
            var added = application.TryAddDbConnection(connection);

            // A refused add is only logged; the application is still switched to non-extensible
            // below.
            if (!added)
            {
                logger.Info("DORRORO could not set the connection.");
            }

            // Since we get here we have accepted the DORRORO connection. This can never change anymore.
            application.SetIsExtensibleToFalse();
        }
        catch (Exception e)
        {
            // If the factory or TryAddDbConnection throws, SetIsExtensibleToFalse is never
            // reached, so the application stays extensible; the chain still goes on.
            logger.ErrorFormat("Could not get connection. Problem: '{0}'",
                e);
        }

        return Successor?.Process(application) ?? application;
    }
}
