/*
 * Reports whether the process runs as 64-bit by checking the pointer size.
 */
using System;

namespace Selratia.Framework.Architecture
{
    public static class BitHelper
    {
        public static Boolean Is64Bit()
        {
            return IntPtr.Size == 8;
        }
    }
}
