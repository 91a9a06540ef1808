/*
 * Empty pre-login chain: Process returns the application as given and never calls Successor.
 */
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.AppState.PreLogin.Sequences
{
    public class PreLoginSequenceDummy : PreLoginHandlerBase
    {
        public override IApplication Process(IApplication application)
        {
            return application;
        }
    }
}
