/*
 * Startup guard that tests each non-web connection of the application and stops the chain at the
 * first one that fails; null entries and web access connections are skipped.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using System;
using System.Linq;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class ConnectionCheckPreLoginHandler : PreLoginHandlerBase, IConnectionCheckPreLoginHandler
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IDatabaseConnectionService databaseConnectionService;
        public ConnectionCheckPreLoginHandler(IDatabaseConnectionService databaseConnectionService, IColibriLoggerSingleton logger)
        {
            this.databaseConnectionService = databaseConnectionService;
            this.logger = logger;
        }

        public override IApplication Process(IApplication application)
        {
            this.Check(application);
            return this.Successor is null ? application : this.Successor.Process(application);
        }

        private void Check(IApplication application)
        {
            // ToArray takes a snapshot, so the loop does not enumerate Connections itself while
            // the checks run.
            foreach (var connection in application.Connections.ToArray())
            {
                if (connection is null) continue;
                if (connection.IsWebAccessConnection) continue;
                if (this.databaseConnectionService.CheckConnection(connection, false)) continue;

                this.logger.ErrorFormat("Check connection failed for connection on '{0}'.", connection.DisplayName);
                // The exception leaves Process before the successor is called; only the log line
                // carries the connection's DisplayName.
                throw new InvalidOperationException("Invalid connection detected during startup on.");
            }
        }
    }
}
