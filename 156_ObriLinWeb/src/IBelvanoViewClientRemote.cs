using ObriLin.Core;

namespace ObriLin.Web
{
    /// <summary>
    /// The view client that reaches browsers over SignalR; registered as a service so that every
    /// remote controller shares one instance.
    /// </summary>
    public interface IBelvanoViewClientRemote : IRamphastosViewClient
    {
    }
}
