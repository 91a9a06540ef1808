/*
 * Converts a target contrast, given as one of two DTO variants behind ITargetContrast, into the
 * tagged blittable TargetContrast. It sets the tag and fills the matching payload. A list of these
 * values is packed as a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class TargetContrastConversionExtension
{
    public static void SetFromDto(this ref TargetContrast blittable, Abstractions.ITargetContrast value, PinManager pinManager)
    {
        // A null value, or any ITargetContrast other than the two handled types, reaches default
        // and throws ArgumentOutOfRangeException.
        switch(value)
        {
            case Abstractions.AnyContrastDto t:
                blittable.tag = TargetContrast.TargetContrastTags.AnyContrast;
                blittable.u.AnyContrast.SetFromDto(t, pinManager);
                break;
            case Abstractions.ConstraintContrastDto t:
                blittable.tag = TargetContrast.TargetContrastTags.ConstraintContrast;
                blittable.u.ConstraintContrast.SetFromDto(t, pinManager);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(value), "Unknown variant subtype");
        };
    }
    
    public static void SetFromDto(this ref CApiSpan<TargetContrast> span, IList<Abstractions.ITargetContrast>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // An exception on one element stops the loop before count and data are assigned, so
            // the span is left unwritten for that list.
            var nativeListInstance = new TargetContrast[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
