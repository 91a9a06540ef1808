/*
 * Declares one kernel32 call, IsWow64Process. It returns false on failure and keeps the error for
 * Marshal.GetLastWin32Error; the out flag reports WOW64.
 */
using System;
using System.Runtime.InteropServices;

namespace Selratia.Licensing.Services
{
    /// <summary>
    /// Windows API calls the licensing diagnostics use.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool IsWow64Process(IntPtr hProcess, [MarshalAs(UnmanagedType.Bool)] out bool wow64Process);
    }
}
