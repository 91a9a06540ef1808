using System.Runtime.InteropServices;

namespace Selratia.Icc;

public class MyCharBufferHandler
{
    private MyCharBuffer b;
    private readonly uint size;
    
    public MyCharBufferHandler()
    {
        size = 255u;
    }

    public uint Size()
    {
        return size;
    }

    /// <summary>
    /// Unmanaged memory that native code writes the text into; it does not move, unlike a field
    /// of this object. Room for Size() wide characters of up to four bytes (wchar_t on Linux).
    /// </summary>
    private IntPtr nativeBuffer;

    public unsafe char* GetBuffer()
    {
        if (nativeBuffer == IntPtr.Zero)
        {
            nativeBuffer = Marshal.AllocHGlobal((int)size * 4);
            new Span<byte>((void*)nativeBuffer, (int)size * 4).Clear();
        }
        return (char*)nativeBuffer;
    }

    /// <summary>
    /// The text in the buffer, at most numChars characters and ending at the first terminator.
    /// </summary>
    public unsafe string GetString(uint numChars)
    {
        if (nativeBuffer == IntPtr.Zero)
        {
            return string.Empty;
        }
        var text = new string((char*)nativeBuffer, 0, (int)Math.Min(numChars, size));
        var end = text.IndexOf('\0');
        return end >= 0 ? text.Substring(0, end) : text;
    }

    ~MyCharBufferHandler()
    {
        if (nativeBuffer != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(nativeBuffer);
        }
    }
}
