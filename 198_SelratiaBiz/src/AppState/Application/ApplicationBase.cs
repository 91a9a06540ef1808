/*
 * Defines the shared base for application-state objects. Subclasses decide how startup runs, which
 * database connections exist, how a connection is added and whether more may be added. The base
 * adds a settable service bus connection string and a protected routine that writes the connection
 * state to a debug logger.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Biz.AppState.Application
{
    public abstract class ApplicationBase : IApplication
    {
        public abstract Task StartUpAsync(CancellationToken ct = default);

        public abstract IReadOnlyCollection<IReadonlyColibriDbConnection> Connections { get; }

        public abstract bool TryAddDbConnection(IReadonlyColibriDbConnection colibriDbConnection);
        public abstract void SetIsExtensibleToFalse();
        public abstract string ExternalUrlSettingsService { get; }
        public string ServiceBusConnectionString { get; set; }

        public abstract bool ExtensibleConnection { get; }

        /// <summary>
        /// Writes the extensibility flag and the connection count first, then one block per
        /// connection. Each block ends with a "---" line, so the output stays readable with zero,
        /// one or many connections.
        /// </summary>
        protected void LogDbConnectionsStatus(IColibriLoggerSingleton logger)
        {
            logger.Debug("DbConnections Status...");
            logger.DebugFormat("IsExtensible=={0}", ExtensibleConnection);
            logger.DebugFormat("Connections.Count=={0}", Connections.Count);
            logger.Debug( @"---");
            foreach (var dbConnection in Connections)
            {
                LogDbConnection(logger, dbConnection);
            }
        }

        private static void LogDbConnection(IColibriLogger logger, IReadonlyColibriDbConnection dbConnection)
        {
            // The null-conditional reads mean a null entry in Connections logs empty values
            // instead of throwing.
            logger.DebugFormat("Server: {0}", dbConnection?.Server);
            logger.DebugFormat("Catalog: {0}", dbConnection?.Catalog);
            logger.DebugFormat(@"is trusted connection: {0}", dbConnection?.GetConnectionType()?.IsTrustedSqlConnection);
            logger.Debug( @"---");
        }
    }
}
