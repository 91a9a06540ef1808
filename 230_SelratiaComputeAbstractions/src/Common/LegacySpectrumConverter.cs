using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Abstractions.Enums.SpectrumConverterEnums;

namespace Selratia.Compute.Abstractions.Common;

/// <summary>
/// Provides methods to convert spectrum with 31, 35 or 36 values to actual 43-value spectrum used in colibri.
/// </summary>
/// <remarks>
/// 1. 43-value spectrum region: 360–780nm, step 10nm.
/// </remarks>
public static class LegacySpectrumConverter {
    /// <returns>new spectral data</returns>
    public static double[] ConvertSpectrum(IReadOnlyCollection<double> spectralData) {
        // Copies the input into a new array, so the caller's collection is not aliased by the
        // returned array.
        var spectralDataArray = spectralData.ToArray();
        // The array length alone picks the source layout. 36 values start at 380 nm, 31 at 400 nm
        // and 35 at 360 nm, all in 10 nm steps. A length of 43 is returned unchanged, which is the
        // same instance as the copy.
        spectralDataArray = spectralDataArray.Length switch {
            43 => spectralDataArray,
            36 => SpectrumConverter.Convert(
                spectralDataArray,
                FirstWavelengthEnum.W380,
                SpectrumStepsEnum.TenNm,
                SpectrumLengthClassicEnum.ThirtySix),
            31 => SpectrumConverter.Convert(
                spectralDataArray,
                FirstWavelengthEnum.W400,
                SpectrumStepsEnum.TenNm,
                SpectrumLengthClassicEnum.ThirtyOne),
            35 => SpectrumConverter.Convert(
                spectralDataArray,
                FirstWavelengthEnum.W360,
                SpectrumStepsEnum.TenNm,
                SpectrumLengthClassicEnum.ThirtyFive),
            _ => throw new NotImplementedException($"spectrum length {spectralDataArray.Length}")
        };
        return spectralDataArray;
    }

    /// <summary>
    /// It gets spectrum with 31 or 36 elements, after the 36-element spectrum gets returned,
    /// the 31-element spectrum — converted to 36-element.
    /// </summary>
    /// <param name="spectralData">spectrum with 31 or 36 elements</param>
    /// <returns>the 36-element spectrum</returns>
    public static double[] ConvertSpectrum36(IReadOnlyCollection<double> spectralData) {
        var spectralDataArray = spectralData.ToArray();
        // 36 values pass through unchanged, 31 values are expanded, and any other length throws.
        spectralDataArray = spectralDataArray.Length switch {
            36 => spectralDataArray,
            31 => SpectrumConverter.Convert36(spectralDataArray),
            _ => throw new NotImplementedException($"spectrum length {spectralDataArray.Length}")
        };
        return spectralDataArray;
    }
}
