/*
 * Event data carrying one window model, set by the constructor and not settable from outside.
 */
namespace ObriLin.Web.DirectConnection.Events
{
    public class RunEventArgs : EventArgs
    {
        public ObriLin.Core.RamphastosWindowModel WindowModel { get; private set; }

        public RunEventArgs(ObriLin.Core.RamphastosWindowModel windowModel)
        {
            WindowModel = windowModel;
        }
    }
}
