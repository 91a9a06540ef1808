using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnAuthenticate event of ISecurityEvents; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void ISecurityEvents_OnAuthenticateEventHandler(string message, ref string userName, ref string password);
}
