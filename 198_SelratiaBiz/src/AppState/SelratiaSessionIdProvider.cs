/*
 * Holds one session id string inside a private record, and an id that was never set or was set to
 * null reads back as an empty string.
 */
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.AppState;

public class SelratiaSessionIdProvider : IColibriSessionIdProvider
{
    private record ColSession(string s);
    
    public string SessionId
    {
        get => this.colSession?.s ?? "";
        set => this.colSession = new ColSession(value ?? "");
    }

    private ColSession? colSession = null;
}
