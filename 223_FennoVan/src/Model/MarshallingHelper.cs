/*
 * Copies value structs to and from byte arrays by marshalling them through a temporary unmanaged
 * buffer, which applies each struct's declared layout and field offsets.
 */
using System.Runtime.InteropServices;

namespace FennoVan.Model;

public static class MarshallingHelper
{
    public static byte[] StructToBytes<T>(T str) where T : struct
    {
        var length = Marshal.SizeOf(str);
        var array = new byte[length];
        var intPtr = Marshal.AllocHGlobal(length);
        // Freshly allocated memory holds nothing to release, so fDeleteOld stays off.
        Marshal.StructureToPtr(str, intPtr, fDeleteOld: false);
        Marshal.Copy(intPtr, array, 0, length);
        Marshal.FreeHGlobal(intPtr);
        return array;
    }

    public static T BytesToStruct<T>(byte[] bytes) where T : struct
    {
        var val = new T();
        var num = Marshal.SizeOf<T>();
        var intPtr = Marshal.AllocHGlobal(num);
        // Reads only the first Marshal.SizeOf<T>() bytes. A shorter array makes Marshal.Copy
        // throw, and any extra bytes are ignored.
        Marshal.Copy(bytes, 0, intPtr, num);
        var result = (T)Marshal.PtrToStructure(intPtr, val.GetType())!;
        Marshal.FreeHGlobal(intPtr);
        return result;
    }
}
