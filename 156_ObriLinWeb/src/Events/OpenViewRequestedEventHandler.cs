/*
 * Handler signature for the OpenViewRequested event of ISessionContainer.
 */
namespace ObriLin.Web.Events
{
    public delegate void OpenViewRequestedEventHandler(object sender, OpenViewRequestedEventArgs eventArgs);
}
