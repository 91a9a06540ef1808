/*
 * Defines a conversion contract that maps each Colibri-prefixed DTO, or a list of them, to its
 * unprefixed counterpart, with one ConvertIfRequired overload per DTO kind. Every overload returns
 * a named tuple that pairs the converted value with a flag telling the caller whether bandpass
 * correction was performed. The argument type picks the overload, so a single substrate and a list
 * of substrates go through different members.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
/// The list overloads return one flag for the whole list, so the result does not record which
/// individual elements were corrected.
/// </summary>
public interface ITable6ToTable5Adjuster
{
    (CalcDeltaEInputDto CalcDeltaEInputDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriCalcDeltaEInputDto colibriCalcDeltaEInputDto);
    (MeasuredSubstrateDto MeasuredSubstrateDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriMeasuredSubstrateDto colibriMeasuredSubstrateDtos);
    (List<MeasuredSubstrateDto> MeasuredSubstrateDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriMeasuredSubstrateDto> colibriMeasuredSubstrateDtos);
    (List<CalibrationSampleDto> CalibrationSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriCalibrationSampleDto> calibrationSamples);
    (TargetSampleDto TargetSampleDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriTargetSampleDto colibriTargetSampleDto);
    (TargetDto TargetDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriTargetDto colibriTargetDto);
    (List<PhysicalSampleDto> PhysicalSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriPhysicalSampleDto> colibriPhysicalSampleDtos);
    (List<SePhysicalSampleDto> SePhysicalSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriSePhysicalSampleDto> colibriSePhysicalSampleDtos);
    (List<BasicPigmentDto> BasicPigmentDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriBasicPigmentDto> colibriMeasuredSubstrateDtos);
    (List<InkCalibrationSampleDto> InkCalibrationSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriInkCalibrationSampleDto> colibriInkCalibrationSampleDto);
}
