/*
 * Starts the DORRORO pre-login chain, with no logic of its own: the application goes straight to
 * the SQL connection handler.
 */
using Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Handlers;
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.DORRORO.Colibri.Biz.AppState.PreLogin.Sequences;

public class PreLoginSequenceForDORRORO : PreLoginHandlerBase
{
    public PreLoginSequenceForDORRORO(B01SqlConnectionPreLoginHandler b01SqlConnectionPreLoginHandler)
    {
        Successor = b01SqlConnectionPreLoginHandler;
    }

    /// <summary>
    /// The constructor sets Successor, so the null-forgiving operator holds as long as it is not
    /// reassigned.
    /// </summary>
    public override IApplication Process(IApplication application) 
        => Successor?.Process(application)!;
}
