/*
 * Native Windows entry points for setting a process's DPI awareness, each at a different API
 * level. SetProcessDpiAwareness from SHCore.dll takes a PROCESS_DPI_AWARENESS level,
 * SetProcessDpiAwarenessContext from user32.dll takes a DPI_AWARENESS_CONTEXT pseudo-handle, and
 * SetProcessDPIAware takes no argument. All are declared to return bool. The two declared with
 * SetLastError let a caller fetch the error code through Marshal.GetLastWin32Error after a false
 * result.
 */
using System.Runtime.InteropServices;

namespace ObriLin.CefGlue.Core.Platform
{
    public static class WindowsNative
    {

        // See: https://docs.microsoft.com/en-us/windows/win32/api/shellscalingapi/ne-shellscalingapi-process_dpi_awareness
        public enum PROCESS_DPI_AWARENESS : int
        {
            Process_DPI_Unaware = 0,
            Process_System_DPI_Aware = 1,
            Process_Per_Monitor_DPI_Aware = 2,
        }

        [DllImport("SHCore.dll", SetLastError = true)]
        public static extern bool SetProcessDpiAwareness(PROCESS_DPI_AWARENESS awareness);

        // See: https://docs.microsoft.com/en-us/windows/win32/api/winuser/ne-winuser-dpi_awareness_context
        // the pseudo-handles
        public enum DPI_AWARENESS_CONTEXT : int
        {
            DPI_AWARENESS_CONTEXT_UNAWARE              = -1,
            DPI_AWARENESS_CONTEXT_SYSTEM_AWARE         = -2,
            DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE    = -3,
            DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = -4,
            DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED    = -5,
        }

        [DllImport("user32.dll", EntryPoint = "SetProcessDpiAwarenessContext", SetLastError = true)]
        private static extern bool SetProcessDpiAwarenessContextNative(System.IntPtr dpiFlag);

        public static bool SetProcessDpiAwarenessContext(DPI_AWARENESS_CONTEXT dpiFlag)
        {
            // The enum value becomes a pointer-sized pseudo-handle through sign extension:
            // DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 (-4) yields an IntPtr whose value is -4
            // in both 32-bit and 64-bit processes.
            return SetProcessDpiAwarenessContextNative(new System.IntPtr((int)dpiFlag));
        }

        /// <summary>
        /// Makes the current application DPI aware by making a call to user32.dll.
        /// See: https://msdn.microsoft.com/en-us/library/windows/desktop/dn302122(v=vs.85).aspx
        ///
        /// If you have a manifest setting your dpi awareness, you cannot call this method (it will fail).
        ///
        /// This is required so that WinForms applications that include a CefGlue control, render properly
        /// on higher DPI displays (such as 4k monitors).
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetProcessDPIAware();
    }
}
