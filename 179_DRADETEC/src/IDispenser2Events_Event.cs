using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Managed event side of IDispenser2Events, tied to IDispenser2Events_EventProvider by ComEventInterface. The code subscribes through
    /// the provider's own members, not through this interface, so it declares none.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(IDispenser2Events), typeof(IDispenser2Events_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IDispenser2Events_Event
    {
    }
}
