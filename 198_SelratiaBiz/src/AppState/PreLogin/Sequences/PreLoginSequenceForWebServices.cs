/*
 * Pre-login chain for web services: web API URL, SQL setting, service bus setting, then the
 * connection check. Whichever of the first two finds its setting locks the application, so the web
 * API URL wins over the SQL setting.
 */
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;

namespace Selratia.Biz.AppState.PreLogin.Sequences
{
    public class PreLoginSequenceForWebServices : PreLoginHandlerBase
    {
        public PreLoginSequenceForWebServices(
            WebApiConnectionConfigFilePreLoginHandler webApiConnectionConfigFilePreLoginHandler,
            SqlConnectionConfigFilePreLoginHandler sqlConnectionConfigFilePreLoginHandler,
            SbConnectionPreLoginHandler sbConnectionPreLoginHandler,
            IConnectionCheckPreLoginHandler connectionCheckPreLoginHandler)
        {
            // Nothing here catches, so a malformed URL or a failed check ends startup with the
            // exception.
            this.Successor = webApiConnectionConfigFilePreLoginHandler;
            webApiConnectionConfigFilePreLoginHandler.Successor = sqlConnectionConfigFilePreLoginHandler;
            sqlConnectionConfigFilePreLoginHandler.Successor = sbConnectionPreLoginHandler;
            sbConnectionPreLoginHandler.Successor = connectionCheckPreLoginHandler;
        }

        public override IApplication Process(IApplication application)
        {
            return Successor?.Process(application);
        }
    }
}
