using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnValveCycleTestDone event of ICalibrator3Events; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICalibrator3Events_OnValveCycleTestDoneEventHandler(int errorCode, string errorMessage);
}
