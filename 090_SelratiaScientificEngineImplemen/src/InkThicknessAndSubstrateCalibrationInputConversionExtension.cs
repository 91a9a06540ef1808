/*
 * Assembles the blittable InkThicknessAndSubstrateCalibrationInput from its DTO by copying
 * scalars, casting enums and delegating each nested list or struct to the matching conversion
 * extension, all sharing one PinManager. The list overload repeats this for each element before
 * passing the array to PinArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkThicknessAndSubstrateCalibrationInputConversionExtension
{
    public static void SetFromDto(this ref InkThicknessAndSubstrateCalibrationInput blittable, InkThicknessAndSubstrateCalibrationInputDto value, PinManager pinManager)
    {
        blittable.geometry = (Geometry)value.geometry;
        // Each nested list goes through a span overload, so a null DTO list becomes an empty span
        // with a zero pointer rather than an error.
        InkCalibrationSampleConversionExtension.SetFromDto(ref blittable.calibration_samples, value.calibration_samples, pinManager);
        BasicPigmentConversionExtension.SetFromDto(ref blittable.components, value.components, pinManager);
        InkSubstrateConfigConversionExtension.SetFromDto(ref blittable.substrate_configs, value.substrate_configs, pinManager);
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.thickness_definition_ids, value.thickness_definition_ids, pinManager);
        blittable.default_thickness = value.default_thickness;
        // light is a single nested struct filled in place, unlike the span fields around it.
        LightConversionExtension.SetFromDto(ref blittable.light, value.light, pinManager);
        InkSubstrateConversionExtension.SetFromDto(ref blittable.fixed_substrates, value.fixed_substrates, pinManager);
        ThicknessDefinitionConversionExtension.SetFromDto(ref blittable.fixed_thicknesses, value.fixed_thicknesses, pinManager);
        // bounds_profile_kind, like geometry, is cast to the native enum with its numeric value
        // kept as is.
        blittable.bounds_profile_kind = (BoundsProfileKind)value.bounds_profile_kind;
    }

    public static void SetFromDto(this ref CApiSpan<InkThicknessAndSubstrateCalibrationInput> span, IList<InkThicknessAndSubstrateCalibrationInputDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new InkThicknessAndSubstrateCalibrationInput[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
