using System;
using System.Runtime.CompilerServices;

namespace ObriLin.Core.Reflection
{
    /// <summary>
    /// Turns the heap address of an object, as the diagnostics runtime reports it for this very
    /// process, back into a reference to that object. Only sound while the garbage collector does
    /// not move the object, so it is used only by the invasive thread inspections.
    /// </summary>
    public static class AddressTool
    {
        /// <summary>
        /// Null for a zero address or when the object found there is not a T.
        /// </summary>
        public static T GetInstance<T>(IntPtr address) where T : class
        {
            if (address == IntPtr.Zero)
                return null;

            object instance = Unsafe.As<IntPtr, object>(ref address);
            return instance as T;
        }
    }
}
