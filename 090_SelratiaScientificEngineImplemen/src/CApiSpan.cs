/*
 * Pairs an element count with a raw address in sequential layout, so native code can pass
 * contiguous arrays of unmanaged items across the boundary.
 */
using System;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct CApiSpan<T> where T: unmanaged
{
    public uint count;
    public nuint data;

    public delegate T2 ItemConversionDelegate<out T2>(ref T input);
    /// <summary>
    /// Reads the memory through AsSpan and hands each element by reference to convert.
    /// </summary>
    public readonly T2[] ToDto<T2>(ItemConversionDelegate<T2> convert)
    {
        var result = new T2[count];
        var span = AsSpan();
        for(var i = 0;i < count;i++)
        {
            result[i] = convert(ref span[i]);
        }
        return result;
    }
    public readonly unsafe Span<T> AsSpan() => new((void*)data,(int)count);
}
