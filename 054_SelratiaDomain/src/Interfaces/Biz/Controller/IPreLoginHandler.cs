/*
 * Link in a handler chain: Process takes and returns the application state, and a null Successor
 * ends the chain.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces.Biz.Controller;

public interface IPreLoginHandler
{
    IApplication Process(IApplication appStateController);

    IPreLoginHandler? Successor { get; set; }
}
