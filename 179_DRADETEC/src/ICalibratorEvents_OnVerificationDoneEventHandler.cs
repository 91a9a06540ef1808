using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnVerificationDone event of ICalibratorEvents; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICalibratorEvents_OnVerificationDoneEventHandler(int errorCode, string errorMessage);
}
