using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnInitDone event of IDispenser2Events; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDispenser2Events_OnInitDoneEventHandler(int ResultCode, string Message);
}
