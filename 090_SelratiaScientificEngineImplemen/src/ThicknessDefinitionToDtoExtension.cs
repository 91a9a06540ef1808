/*
 * Converts a thickness definition, parsing its id from native UTF-8 text into a Guid.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class ThicknessDefinitionToDtoExtension
{
    public static ThicknessDefinitionDto ToDto(this ref ThicknessDefinition blittableValue)
    {
        // A zero id gives default; otherwise the string at that address is parsed, and the Guid
        // constructor throws FormatException if the text is not a valid GUID.
        var id = blittableValue.id == nuint.Zero ? default : new Guid(Marshal.PtrToStringUTF8((nint)blittableValue.id)!);
        return new ThicknessDefinitionDto
        (
            id : id,
            thickness : blittableValue.thickness
        );
    }
}
