/*
 * Turns an IMeasuredOrCalibratedSubstrate DTO into the native tagged union
 * MeasuredOrCalibratedSubstrate. The runtime type of the DTO picks the tag and the union member,
 * which the matching conversion extension then fills. The list overload does this for each element
 * before handing the array to PinManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class MeasuredOrCalibratedSubstrateConversionExtension
{
    public static void SetFromDto(this ref MeasuredOrCalibratedSubstrate blittable, IMeasuredOrCalibratedSubstrate value, PinManager pinManager)
    {
        // Type patterns are tested in order, so a DTO matching more than one case takes the first.
        // In each case the tag is written next to its member, so both describe the same variant.
        switch (value)
        {
            case CalibratedInkSubstratesDto CalibratedInkSubstrates:
                blittable.tag = MeasuredOrCalibratedSubstrate.MeasuredOrCalibratedSubstrateTags.CalibratedInkSubstrates;
                CalibratedInkSubstratesConversionExtension.SetFromDto(ref blittable.u.CalibratedInkSubstrates, CalibratedInkSubstrates, pinManager);
                break;

            case OpaqueModelSubstrateDto OpaqueModelSubstrate:
                blittable.tag = MeasuredOrCalibratedSubstrate.MeasuredOrCalibratedSubstrateTags.OpaqueModelSubstrate;
                OpaqueModelSubstrateConversionExtension.SetFromDto(ref blittable.u.OpaqueModelSubstrate, OpaqueModelSubstrate, pinManager);
                break;

            case MeasuredSubstrateDto MeasuredSubstrate:
                blittable.tag = MeasuredOrCalibratedSubstrate.MeasuredOrCalibratedSubstrateTags.MeasuredSubstrate;
                MeasuredSubstrateConversionExtension.SetFromDto(ref blittable.u.MeasuredSubstrate, MeasuredSubstrate, pinManager);
                break;

            // A null value matches no type pattern and lands here, as does any other
            // implementation of the interface. In the list overload this throws before the span's
            // count and data are set, so both keep their old values.
            default:
                throw new ArgumentOutOfRangeException(nameof(value), "Unknown variant subtype");
        }
    }

    public static void SetFromDto(this ref CApiSpan<MeasuredOrCalibratedSubstrate> span, IList<IMeasuredOrCalibratedSubstrate> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new MeasuredOrCalibratedSubstrate[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
