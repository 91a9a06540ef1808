using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Builds the calculation input from three direct values and several nested spans, all pinned by
/// one pin manager.
/// </summary>
internal static class InkOpticalDataCalculationInputConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref InkOpticalDataCalculationInput blittable, Selratia.ScientificEngine.Abstractions.InkOpticalDataCalculationInputDto value, PinManager pinManager)
    {
        // Geometry and bounds profile kind are passed by numeric value narrowed to 16 bits, so
        // their member numbers must match the native enums.
        blittable.geometry = (Geometry)(Int16)(Int32)value.geometry; // Enum as Int32;
        blittable.calibration_samples.SetFromDto(value.calibration_samples, pinManager);
        blittable.components.SetFromDto(value.components, pinManager);
        blittable.substrate_configs.SetFromDto(value.substrate_configs, pinManager);
        blittable.thickness_definitions.SetFromDto(value.thickness_definitions, pinManager);
        // The default thickness is copied directly.
        blittable.default_thickness = value.default_thickness;
        // The light field goes through the illuminant conversion, which throws for a null or
        // unknown variant.
        blittable.light.SetFromDto(value.light, pinManager);
        blittable.fixed_components.SetFromDto(value.fixed_components, pinManager);
        blittable.fixed_substrates.SetFromDto(value.fixed_substrates, pinManager);
        blittable.bounds_profile_kind = (BoundsProfileKind)(Int16)(Int32)value.bounds_profile_kind; // Enum as Int32;
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<InkOpticalDataCalculationInput> span, IList<Selratia.ScientificEngine.Abstractions.InkOpticalDataCalculationInputDto>? dtoList, PinManager pinManager)
    {
        // A null list gives an empty span with a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // All nested pins are created while the elements are filled, before the outer array is
        // pinned.
        var list = new InkOpticalDataCalculationInput[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
