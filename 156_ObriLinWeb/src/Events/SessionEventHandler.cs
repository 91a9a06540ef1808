/*
 * Handler signature for session events such as ISessionCache.SessionStopped.
 */
namespace ObriLin.Web.Events
{
    public delegate void SessionEventHandler(object sender, SessionEventArgs eventArgs);
}
