/*
 * Converts ItemRelation DTOs into blittable structs and spans; each DTO holds an attached item
 * index and a list of parent ItemRatio entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class ItemRelationConversionExtension
{
    public static void SetFromDto(this ref ItemRelation blittable, ItemRelationDto value, PinManager pinManager)
    {
        blittable.attached_item_index = value.attached_item_index;
        // parents becomes a nested span through ItemRatioConversionExtension, so a null parents
        // list gives count 0, and its array goes to the same PinManager as the outer one.
        ItemRatioConversionExtension.SetFromDto(ref blittable.parents, value.parents, pinManager);
    }

    public static void SetFromDto(this ref CApiSpan<ItemRelation> span, IList<ItemRelationDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new ItemRelation[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
