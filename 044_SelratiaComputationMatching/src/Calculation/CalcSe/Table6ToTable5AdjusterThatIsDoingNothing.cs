/*
 * Implements ITable6ToTable5Adjuster without any table conversion. Each overload takes the engine
 * DTO already held by the wrapper, or builds one from the wrapper's fields, and pairs it with
 * false. Lists are mapped element by element, keeping order and count, except for physical
 * samples, where null entries are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe
{
    /// <summary>
    /// Pass-through implementation: every overload unwraps or rebuilds the engine DTO from its
    /// wrapper and always reports IsBandpassCorrectionPerformed as false, so callers never see a conversion.
    /// </summary>
    public class Table6ToTable5AdjusterThatIsDoingNothing : ITable6ToTable5Adjuster
    {
        public (CalcDeltaEInputDto CalcDeltaEInputDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriCalcDeltaEInputDto selratiaCalcDeltaEInputDto)
        {
            // Builds a new engine input from the light and both spectra; nothing else in the
            // wrapper is carried over.
            return (new CalcDeltaEInputDto(selratiaCalcDeltaEInputDto.Light, selratiaCalcDeltaEInputDto.SpectrumA, selratiaCalcDeltaEInputDto.SpectrumB), false);
        }

        public (MeasuredSubstrateDto MeasuredSubstrateDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriMeasuredSubstrateDto selratiaMeasuredSubstrateDtos)
        {
            return (selratiaMeasuredSubstrateDtos.MeasuredSubstrateDto, false);
        }

        public (List<MeasuredSubstrateDto> MeasuredSubstrateDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriMeasuredSubstrateDto> selratiaMeasuredSubstrateDtos)
        {
            // A null list makes Select throw; an empty list gives an empty list.
            return (selratiaMeasuredSubstrateDtos.Select(i => i.MeasuredSubstrateDto).ToList(), false);
        }

        public (List<CalibrationSampleDto> CalibrationSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriCalibrationSampleDto> calibrationSamples)
        {
            return (calibrationSamples.Select(i => i.CalibrationSampleDto).ToList(), false);
        }

        public (TargetSampleDto TargetSampleDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriTargetSampleDto selratiaTargetSampleDto)
        {
            return (selratiaTargetSampleDto.TargetSampleDto, false);
        }

        public (TargetDto TargetDto, bool IsBandpassCorrectionPerformed) ConvertIfRequired(ColibriTargetDto selratiaTargetDto)
        {
            // The color is converted through ISelratiaTargetColor.AsTargetColor, while sample
            // config, contrast and substrate are passed through as they are.
            return (new TargetDto(selratiaTargetDto.SampleConfig, selratiaTargetDto.Color.AsTargetColor(), selratiaTargetDto.Contrast, selratiaTargetDto.Substrate), false);
        }

        public (List<PhysicalSampleDto> PhysicalSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriPhysicalSampleDto>? selratiaPhysicalSampleDtos)
        {
            // Only this overload accepts null. A null list gives an empty list, and entries that
            // are null or hold a null PhysicalSampleDto are skipped, so the result can be shorter
            // than the input and indices need not line up.
            return selratiaPhysicalSampleDtos != null ? (selratiaPhysicalSampleDtos.Where(i => i?.PhysicalSampleDto != null).Select(i => i!.PhysicalSampleDto).ToList(), false) : (new List<PhysicalSampleDto>(), false);
        }

        public (List<SePhysicalSampleDto> SePhysicalSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriSePhysicalSampleDto> selratiaSePhysicalSampleDtos)
        {
            return (selratiaSePhysicalSampleDtos.Select(i => i.SePhysicalSampleDto).ToList(), false);
        }

        public (List<BasicPigmentDto> BasicPigmentDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriBasicPigmentDto> selratiaMeasuredSubstrateDtos)
        {
            // Each basic pigment is rebuilt from its config and the engine optical data held in
            // its OpticalData.
            return (selratiaMeasuredSubstrateDtos.Select(i => new BasicPigmentDto(i.Config, i.OpticalData.PigmentOpticalDataDto)).ToList(), false);
        }

        public (List<InkCalibrationSampleDto> InkCalibrationSampleDtos, bool IsBandpassCorrectionPerformed) ConvertIfRequired(List<ColibriInkCalibrationSampleDto> selratiaInkCalibrationSampleDto)
        {
            // Maps each wrapper to its AsInkCalibrationSampleDto value, keeping the list order.
            return (selratiaInkCalibrationSampleDto.Select(i => i.AsInkCalibrationSampleDto).ToList(), false);
        }
    }
}
