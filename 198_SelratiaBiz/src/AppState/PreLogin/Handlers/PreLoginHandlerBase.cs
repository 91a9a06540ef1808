/*
 * Base for chained pre-login handlers: each Process may hand the application to Successor, where
 * null marks the chain's end.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public abstract class PreLoginHandlerBase : IPreLoginHandler
    {
        public abstract IApplication? Process(IApplication application);

        public IPreLoginHandler? Successor { get; set; }
    }
}
