/*
 * Provides the single-item and list conversion pair for OpaqueThickness, a struct that takes no
 * data from its DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpaqueThicknessConversionExtension
{
    /// <summary>
    /// Nothing is copied, so the struct keeps whatever value it had, and elements made by the list
    /// overload stay default.
    /// </summary>
    public static void SetFromDto(this ref OpaqueThickness blittable, OpaqueThicknessDto value, PinManager pinManager)
    {
    }

    /// <summary>
    /// The resulting span still holds one default element per DTO, so its count carries the list
    /// length.
    /// </summary>
    public static void SetFromDto(this ref CApiSpan<OpaqueThickness> span, IList<OpaqueThicknessDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new OpaqueThickness[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
