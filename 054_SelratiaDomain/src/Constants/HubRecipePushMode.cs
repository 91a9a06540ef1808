namespace Selratia.Domain.Constants;

/// <summary>
/// How recipes are sent to the colour hub: pushed only, or pushed and forwarded to the own
/// destinations. Push and Forward are the names the commands use for the same two modes.
/// </summary>
public enum HubRecipePushMode
{
    PushOnly = 0,
    PushAndForwardOwn = 1,
    Push = PushOnly,
    Forward = PushAndForwardOwn
}
