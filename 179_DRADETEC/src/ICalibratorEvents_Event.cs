using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Managed event side of ICalibratorEvents, tied to ICalibratorEvents_EventProvider by ComEventInterface. The code subscribes through
    /// the provider's own members, not through this interface, so it declares none.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(ICalibratorEvents), typeof(ICalibratorEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICalibratorEvents_Event
    {
    }
}
