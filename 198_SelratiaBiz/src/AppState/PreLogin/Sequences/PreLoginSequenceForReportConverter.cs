/*
 * Pre-login chain with no steps: Process returns the application unchanged, leaving its
 * connections as they were.
 */
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.AppState.PreLogin.Sequences
{
    public class PreLoginSequenceForReportConverter : PreLoginHandlerBase
    {
        public override IApplication Process(IApplication application)
        {
            return application;
        }
    }
}
