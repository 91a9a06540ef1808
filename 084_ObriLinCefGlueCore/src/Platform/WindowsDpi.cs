using System;
using System.Runtime.InteropServices;

namespace ObriLin.CefGlue.Core.Platform
{
    /// <summary>
    /// Tries to resolve dpi issues.
    /// </summary>
    public static class WindowsDpi
    {
	    /// <summary>
	    /// Sets the dpi handling for the current application.
	    /// </summary>
        public static void SetDpiUnawareness()
        {
            const string eClientSetting = "__COMPAT_LAYER";
            string value = Environment.GetEnvironmentVariable(eClientSetting);
            if (value != null)
            {
                // The compatibility-layer variable is only logged, so a compatibility-mode
                // override can be seen when both calls below fail.
                Console.WriteLine($"{eClientSetting} = {value}");
            }
            // Both APIs are called to mark the process DPI-unaware; a failure is logged and the
            // next call is still attempted.
            if (!CallNative(() => WindowsNative.SetProcessDpiAwarenessContext(WindowsNative.DPI_AWARENESS_CONTEXT.DPI_AWARENESS_CONTEXT_UNAWARE)))
            {
                var error = Marshal.GetLastWin32Error();
                Console.WriteLine($"Call to SetProcessDpiAwarenessContext failed ({error})");
            }
            if (!CallNative(() => WindowsNative.SetProcessDpiAwareness(WindowsNative.PROCESS_DPI_AWARENESS.Process_DPI_Unaware)))
            {
                var error = Marshal.GetLastWin32Error();
                Console.WriteLine($"Call to SetProcessDpiAwareness failed ({error})");
            }
        }

        /// <summary>
        /// A system that lacks the Windows call (for example Mono on Linux) counts as a failed call.
        /// </summary>
        private static bool CallNative(Func<bool> nativeCall)
        {
            try
            {
                return nativeCall();
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the dpi-awareness for the application.
        /// </summary>
        /// <returns>True on success, otherwise false.</returns>
        public static bool SetDpiAwareness()
        {
            // https://www.pinvoke.net/default.aspx/user32.setprocessdpiawarenesscontext
            // https://www.pinvoke.net/default.aspx/shcore/setprocessdpiawareness.html
            // https://www.pinvoke.net/default.aspx/user32.setprocessdpiaware
            var version = Environment.OSVersion.Version;
            if (version >= new Version(6, 3, 0))
            {
                // Despite its name this method also sets the unaware mode, choosing the API by OS
                // version: the context API from build 15063, the shcore API from 6.3, and
                // SetProcessDPIAware before that.
                if (version >= new Version(10, 0, 15063)) 
                    return WindowsNative.SetProcessDpiAwarenessContext(WindowsNative.DPI_AWARENESS_CONTEXT.DPI_AWARENESS_CONTEXT_UNAWARE);
                return WindowsNative.SetProcessDpiAwareness(WindowsNative.PROCESS_DPI_AWARENESS.Process_DPI_Unaware);
            }
            return WindowsNative.SetProcessDPIAware();
        }
    }
}
