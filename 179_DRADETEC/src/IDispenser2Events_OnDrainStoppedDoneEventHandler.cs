using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnDrainStoppedDone event of IDispenser2Events; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDispenser2Events_OnDrainStoppedDoneEventHandler(int ResultCode, string Message);
}
