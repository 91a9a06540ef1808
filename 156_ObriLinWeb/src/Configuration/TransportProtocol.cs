/*
 * Lists the connection transports that can be chosen, with Any first.
 */
namespace ObriLin.Web.Configuration
{
    public enum TransportProtocol
    {
        Any,
        Websockets,
        LongPolling,
        ForeverFrame,
        ServerSentEvents
    }
}
