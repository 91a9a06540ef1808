/*
 * Fills the blittable MinimalAddition from its DTO by copying the delta E limit and converting the
 * current ingredient amounts into a span, and builds spans of these structs from lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class MinimalAdditionConversionExtension
{
    public static void SetFromDto(this ref MinimalAddition blittable, MinimalAdditionDto value, PinManager pinManager)
    {
        blittable.limit_delta_e = value.limit_delta_e;
        // current_ingredient_amounts is read after casting value to CorrectionModeDto, then
        // converted by CApiSpanPrimitiveExtensions with the shared PinManager.
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.current_ingredient_amounts, ((CorrectionModeDto)value).current_ingredient_amounts, pinManager);
    }

    public static void SetFromDto(this ref CApiSpan<MinimalAddition> span, IList<MinimalAdditionDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new MinimalAddition[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
