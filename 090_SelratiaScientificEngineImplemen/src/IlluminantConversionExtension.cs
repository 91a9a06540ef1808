using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// An illuminant is sent either as a name or as weighting factors, and the union tag records which
/// one was given.
/// </summary>
internal static class IlluminantConversionExtension
{
    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the value type is unknown.</exception>
    public static void SetFromDto(this ref Illuminant blittable, IIlluminant value, PinManager pinManager)
    {
        // Each case sets the tag first and then fills the matching union member.
        switch (value)
        {
            case IlluminantNameDto variant:
                blittable.tag = Illuminant.IlluminantTags.IlluminantName;
                blittable.u.IlluminantName.SetFromDto(variant, pinManager);
                break;
            case TristimulusWeightingFactorsDto variant:
                blittable.tag = Illuminant.IlluminantTags.TristimulusWeightingFactors;
                blittable.u.TristimulusWeightingFactors.SetFromDto(variant, pinManager);
                break;
            // A null or unrecognised illuminant throws, so no element is sent with a tag that does
            // not match its data.
            default:
                throw new ArgumentOutOfRangeException(nameof(value), "Unknown variant subtype");
        }
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<Illuminant> span, IList<Selratia.ScientificEngine.Abstractions.IIlluminant>? dtoList, PinManager pinManager)
    {
        // A null list gives an empty span with a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        var list = new Illuminant[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
