/*
 * Provides an ITable5ToTable6Adjuster that never changes a spectrum. Each overload only unwraps
 * the inner DTO and always reports false, so callers treat the data as already in the
 * non-corrected form. The BandpassCorrected state carried by the wrappers, or passed in for
 * responses, is ignored everywhere.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public class Table5ToTable6AdjusterThatIsDoingNothing : ITable5ToTable6Adjuster
{
    /// <summary>
    /// The color is unwrapped with AsTargetColor instead of being dispatched by type; sample
    /// config, contrast and substrate are passed through as they are.
    /// </summary>
    public (TargetDto result, bool conversionNecessary) ConvertIfRequired(ColibriTargetDto colibriTargetDto)
        => (new TargetDto(colibriTargetDto.SampleConfig, colibriTargetDto.Color.AsTargetColor(), colibriTargetDto.Contrast, colibriTargetDto.Substrate), false);

    public (TargetSampleDto result, bool conversionNecessary) ConvertIfRequired(ColibriTargetSampleDto colibriTargetSampleDto)
        => (colibriTargetSampleDto.TargetSampleDto, false);

    /// <summary>
    /// The response is returned unchanged and the state argument goes unused.
    /// </summary>
    public (PredictSeResponse result, bool conversionNecessary) ConvertIfRequired(PredictSeResponse predictSeResponse, BandpassCorrectedState bandpassCorrected)
        => (predictSeResponse, false);

    public (MeasuredSubstrateDto result, bool conversionNecessary) ConvertIfRequired(ColibriMeasuredSubstrateDto colibriMeasuredSubstrateDto)
        => (colibriMeasuredSubstrateDto.MeasuredSubstrateDto, false);

    /// <summary>
    /// The list overloads map to the inner DTOs, so an empty list yields an empty list and the flag
    /// is always false.
    /// </summary>
    public (List<SePhysicalSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriSePhysicalSampleDto> sePhysicalSampleDtos)
        => (sePhysicalSampleDtos.Select(i => i.SePhysicalSampleDto).ToList(), false);

    public (List<MeasuredSubstrateDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriMeasuredSubstrateDto> colibriMeasuredSubstrateDtos)
        => (colibriMeasuredSubstrateDtos.Select(i => i.MeasuredSubstrateDto).ToList(), false);

    public (List<CalibrationSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriCalibrationSampleDto> calibrationSamples)
        => (calibrationSamples.Select(i => i.CalibrationSampleDto).ToList(), false);

    public (List<PhysicalSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriPhysicalSampleDto> physicalSamples)
        => (physicalSamples.Select(i => i.PhysicalSampleDto).ToList(), false);
}
