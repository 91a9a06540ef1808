using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Managed event side of ICalibrator3Events, tied to ICalibrator3Events_EventProvider by ComEventInterface. The code subscribes through
    /// the provider's own members, not through this interface, so it declares none.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(ICalibrator3Events), typeof(ICalibrator3Events_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICalibrator3Events_Event
    {
    }
}
