/*
 * Pins managed arrays and UTF-8 strings for native calls and records every handle, so one Dispose
 * call frees them all; addresses it returns must not be used after that.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal class PinManager: IDisposable
{
    private readonly List<GCHandle> handles = new();

    public void Dispose()
    {
        foreach(var handle in handles)
        {
            handle.Free();
        }
        handles.Clear();
    }

    public nuint PinArray<T>(T[] elements) where T: unmanaged
    {
        if(elements == null)
        {
            return nuint.Zero;
        }
        var handle = GCHandle.Alloc(elements,GCHandleType.Pinned);
        handles.Add(handle);
        return (nuint)(nint)handle.AddrOfPinnedObject();
    }

    public nuint Marshal(string valueString)
    {
        // Appends a terminating zero so native code sees a null-terminated C string.
        var valueCString = Encoding.UTF8.GetBytes(valueString + '\0');
        return PinArray(valueCString);
    }
    public nuint Marshal(Guid valueGuid)
    {
        // Formats the GUID in the default hyphenated form, in upper case, before marshalling.
        return Marshal(valueGuid.ToString().ToUpperInvariant());
    }
    public nuint Marshal(Guid? nullable)
    {
        if(!nullable.HasValue)
        {
            return nuint.Zero;
        }
        return Marshal(nullable.Value);
    }
}
