/*
 * Handler signature for run events, receiving the sender and RunEventArgs.
 */
namespace ObriLin.Web.DirectConnection.Events
{
    public delegate void RunEventHandler(object sender, RunEventArgs eventArgs);
}
