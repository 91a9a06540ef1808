/*
 * Handler signature for session id changes and application model transitions.
 */
namespace ObriLin.Web.Events
{
    public delegate void SessionIdChangedEventHandler(object sender, SessionIdChangeEventArgs eventArgs);
}
