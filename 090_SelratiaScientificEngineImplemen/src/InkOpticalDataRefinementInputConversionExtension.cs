using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// The refinement input matches the calculation input except that it carries a substrates field and
/// has no fixed component or fixed substrate lists.
/// </summary>
internal static class InkOpticalDataRefinementInputConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref InkOpticalDataRefinementInput blittable, Selratia.ScientificEngine.Abstractions.InkOpticalDataRefinementInputDto value, PinManager pinManager)
    {
        // Both enum fields are narrowed to Int16 by numeric value, so out-of-range values wrap
        // silently.
        blittable.geometry = (Geometry)(Int16)(Int32)value.geometry; // Enum as Int32;
        blittable.calibration_samples.SetFromDto(value.calibration_samples, pinManager);
        blittable.components.SetFromDto(value.components, pinManager);
        blittable.substrates.SetFromDto(value.substrates, pinManager);
        blittable.thickness_definitions.SetFromDto(value.thickness_definitions, pinManager);
        blittable.default_thickness = value.default_thickness;
        // The light field throws when the illuminant variant is null or unknown.
        blittable.light.SetFromDto(value.light, pinManager);
        blittable.bounds_profile_kind = (BoundsProfileKind)(Int16)(Int32)value.bounds_profile_kind; // Enum as Int32;
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<InkOpticalDataRefinementInput> span, IList<Selratia.ScientificEngine.Abstractions.InkOpticalDataRefinementInputDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count and a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Elements are converted in place; the outer array is pinned only after every nested pin
        // exists.
        var list = new InkOpticalDataRefinementInput[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
