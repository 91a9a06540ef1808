/*
 * Main pre-login chain: license, then command line, then SQL setting, then connection file. Each
 * handler may lock the application, making later ones skip their additions, and Process turns any
 * exception into a log entry.
 */
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Biz.AppState.PreLogin.Sequences
{
    public class PreLoginSequence : PreLoginHandlerBase
    {
        private readonly IColibriLoggerSingleton log;

        public PreLoginSequence(
            CommandLinePreLoginHandler commandLineConnectionHandler,
            SqlConnectionConfigFilePreLoginHandler sqlConnectionConfigFileConnectionHandler,
            LicensePreLoginHandler licenseConnectionHandler,
            DbConfigFilePreLoginHandler dbConfigFilePreLoginHandler,
            IColibriLoggerSingleton log)
        {
            this.log = log;

            // Successor is a settable property on the injected instances; this constructor
            // overwrites whatever successors they had.
            this.Successor = licenseConnectionHandler;
            licenseConnectionHandler.Successor = commandLineConnectionHandler;
            commandLineConnectionHandler.Successor = sqlConnectionConfigFileConnectionHandler;
            sqlConnectionConfigFileConnectionHandler.Successor = dbConfigFilePreLoginHandler;
        }

        public override IApplication Process(IApplication application)
        {
            try
            {
                return Successor?.Process(application);
            }
            catch (System.Exception ex)
            {
                this.log.Error("Error in prelogin Processing.", ex);
                // Returns the same application object, which keeps any connections the handlers
                // added before the failure.
                return application;
            }
        }
    }
}
