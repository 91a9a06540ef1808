/*
 * Declares the handler signature that receives a sender and a ControlSizeEventArgs.
 */
namespace Selratia.Dispenser.UI
{
    public delegate void ControlSizeEventHandler(object sender, ControlSizeEventArgs e);
}
