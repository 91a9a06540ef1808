using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnMeasuringDensityProgress event of ICalibratorEvents; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICalibratorEvents_OnMeasuringDensityProgressEventHandler(string message, double density, int progress);
}
