/*
 * Adds static extension members to Marshal and to nuint, so code written as
 * Marshal.PtrToStringUTF8 or nuint.Zero resolves on a target whose types don't declare them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// netstandard2.0 lacks Marshal.PtrToStringUTF8 and nuint.Zero, which the conversions call.
/// </summary>
internal static class NetStandardInterop
{
    extension(Marshal)
    {
        public static unsafe string? PtrToStringUTF8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            var bytes = (byte*)ptr;
            var length = 0;
            // Counts bytes up to the first zero, so the text must be NUL-terminated. For example,
            // the bytes 'h', 'i', 0 give length 2 and the string "hi". A zero pointer returns
            // null, not an empty string.
            while (bytes[length] != 0)
            {
                length++;
            }
            return Encoding.UTF8.GetString(bytes, length);
        }
    }

    extension(nuint)
    {
        public static nuint Zero => 0;
    }
}
