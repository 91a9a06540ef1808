/*
 * Pre-login chain for a calculation server: service bus setting, license connections, SQL setting,
 * then a check of each non-web connection. Because the check comes last, it sees connections from
 * both the license and the setting.
 */
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.PreLogin.Sequences
{
    public class PreLoginSequenceForCalculationServer : PreLoginHandlerBase
    {
        public PreLoginSequenceForCalculationServer(IObjectFactory objectFactory)
        {
            var sbConnectionHandler = objectFactory.Create<SbConnectionPreLoginHandler>();
            var licenseConnectionHandler = objectFactory.Create<LicensePreLoginHandler>();
            var sqlConnectionConfigFileConnectionHandler = objectFactory.Create<SqlConnectionConfigFilePreLoginHandler>();
            // Resolved through its interface and given no successor here, so the chain stops at it
            // unless it already has one; its exceptions are not caught by this sequence.
            var lastHandler = objectFactory.Create<IConnectionCheckPreLoginHandler>();

            this.Successor = sbConnectionHandler;
            sbConnectionHandler.Successor = licenseConnectionHandler;
            licenseConnectionHandler.Successor = sqlConnectionConfigFileConnectionHandler;
            sqlConnectionConfigFileConnectionHandler.Successor = lastHandler;
        }

        public override IApplication Process(IApplication application)
        {
            return Successor?.Process(application);
        }
    }
}
