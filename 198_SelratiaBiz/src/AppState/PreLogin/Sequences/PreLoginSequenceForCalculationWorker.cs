/*
 * Pre-login chain for a calculation worker: license connections first, then the mandatory
 * connection from local settings.
 */
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.PreLogin.Sequences
{
    public class PreLoginSequenceForCalculationWorker : PreLoginHandlerBase
    {
        public PreLoginSequenceForCalculationWorker(LicensePreLoginHandler licenseConnectionHandler, IObjectFactory objectFactory)
        {
            // A refused add of the settings connection throws, and this sequence does not catch
            // it.
            var sqlConHandler = objectFactory.Create<SqlConnectionFromSettingsServerHandler>();
            this.Successor = licenseConnectionHandler;
            licenseConnectionHandler.Successor = sqlConHandler;
        }

        public override IApplication Process(IApplication application)
        {
            return Successor?.Process(application);
        }
    }
}
