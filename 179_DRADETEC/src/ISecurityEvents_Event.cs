using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Managed event side of ISecurityEvents, tied to ISecurityEvents_EventProvider by ComEventInterface. The code subscribes through
    /// the provider's own members, not through this interface, so it declares none.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(ISecurityEvents), typeof(ISecurityEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ISecurityEvents_Event
    {
    }
}
