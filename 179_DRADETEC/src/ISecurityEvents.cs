using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Outgoing (source) interface for the dispenser's authentication callback; its IID is the one ISecurityEvents_EventProvider asks the connection point for.
    /// </summary>
    [ComImport]
    [Guid("346B3F67-2759-4091-9B6A-A3E8A65F7238")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface ISecurityEvents
    {
        void OnAuthenticate(string message, ref string userName, ref string password);
    }
}
