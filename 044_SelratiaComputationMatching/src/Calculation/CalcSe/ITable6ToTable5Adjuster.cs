using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
/// Converts colour data from the table 6 layout to the table 5 layout the engine consumes. Each
/// overload returns the converted value with a flag that is true only when a conversion actually
/// took place, so callers can tell whether the input already matched the current layout.
/// </summary>
public interface ITable6ToTable5Adjuster
{
    (CalcDeltaEInputDto, bool) ConvertIfRequired(ColibriCalcDeltaEInputDto colibriCalcDeltaEInputDto);
    (MeasuredSubstrateDto, bool) ConvertIfRequired(ColibriMeasuredSubstrateDto colibriMeasuredSubstrateDtos);
    (List<MeasuredSubstrateDto>, bool) ConvertIfRequired(List<ColibriMeasuredSubstrateDto> colibriMeasuredSubstrateDtos);
    (List<CalibrationSampleDto>, bool) ConvertIfRequired(List<ColibriCalibrationSampleDto> calibrationSamples);
    (TargetSampleDto, bool) ConvertIfRequired(ColibriTargetSampleDto colibriTargetSampleDto);
    (TargetDto, bool) ConvertIfRequired(ColibriTargetDto colibriTargetDto);
    (List<PhysicalSampleDto>, bool) ConvertIfRequired(List<ColibriPhysicalSampleDto> colibriPhysicalSampleDtos);
    (List<SePhysicalSampleDto>, bool) ConvertIfRequired(List<ColibriSePhysicalSampleDto> colibriSePhysicalSampleDtos);
    (List<BasicPigmentDto>, bool) ConvertIfRequired(List<ColibriBasicPigmentDto> colibriMeasuredSubstrateDtos);
    (List<InkCalibrationSampleDto>, bool) ConvertIfRequired(List<ColibriInkCalibrationSampleDto> colibriInkCalibrationSampleDto);
}
