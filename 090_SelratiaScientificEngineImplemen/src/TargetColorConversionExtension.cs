/*
 * Converts a target color, given as one of three DTO variants behind ITargetColor, into the tagged
 * blittable TargetColor. It sets the tag for the variant and fills the matching payload through
 * that variant's own conversion. The list overload fills a native array slot by slot and pins it
 * as a counted span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class TargetColorConversionExtension
{
    public static void SetFromDto(this ref TargetColor blittable, Abstractions.ITargetColor value, PinManager pinManager)
    {
        // Type patterns are tried top to bottom, and the first match wins. A null value, or any
        // other ITargetColor implementation, falls to the default case and throws
        // ArgumentOutOfRangeException.
        switch(value)
        {
            case Abstractions.ColorWithColorInconsistencyDto t:
                // Tag and payload are set together in each case. Changing one without the other
                // would leave the tag naming a payload that was never filled.
                blittable.tag = TargetColor.TargetColorTags.ColorWithColorInconsistency;
                blittable.u.ColorWithColorInconsistency.SetFromDto(t, pinManager);
                break;
            case Abstractions.ColorWithMetamerismsDto t:
                blittable.tag = TargetColor.TargetColorTags.ColorWithMetamerisms;
                blittable.u.ColorWithMetamerisms.SetFromDto(t, pinManager);
                break;
            case Abstractions.ColorWithSpectrumDto t:
                blittable.tag = TargetColor.TargetColorTags.ColorWithSpectrum;
                blittable.u.ColorWithSpectrum.SetFromDto(t, pinManager);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(value), "Unknown variant subtype");
        };
    }
    
    public static void SetFromDto(this ref CApiSpan<TargetColor> span, IList<Abstractions.ITargetColor>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new TargetColor[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
