/*
 * Handler signature for view model updates, carried in UpdateViewModelEventArgs.
 */
namespace ObriLin.Web.DirectConnection.Events
{
    public delegate void UpdateViewModelEventHandler(object sender, UpdateViewModelEventArgs eventArgs);
}
