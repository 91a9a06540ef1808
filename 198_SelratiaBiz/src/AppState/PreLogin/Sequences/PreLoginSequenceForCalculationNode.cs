/*
 * Pre-login chain for a calculation node: the service bus setting, then license connections. No
 * connection check runs and exceptions reach the caller.
 */
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.PreLogin.Sequences
{
    public class PreLoginSequenceForCalculationNode : PreLoginHandlerBase
    {
        public PreLoginSequenceForCalculationNode(IObjectFactory objectFactory)
        {
            // Handlers come from the object factory instead of the constructor, and the chain ends
            // at the license handler.
            var sbConnectionHandler = objectFactory.Create<SbConnectionPreLoginHandler>();
            var licenseConnectionHandler = objectFactory.Create<LicensePreLoginHandler>();
            this.Successor = sbConnectionHandler;
            sbConnectionHandler.Successor = licenseConnectionHandler;
        }

        public override IApplication Process(IApplication application)
        {
            return Successor?.Process(application);
        }
    }
}
