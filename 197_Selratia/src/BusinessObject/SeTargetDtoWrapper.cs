/*
 * Assembles the engine's target DTO from a target sample, a substrate sample and calculation
 * parameters. The target is first shifted by its colour offsets when it has offsets and they are
 * not hidden; the shifted sample is used for colour and contrast, while the sample configuration
 * comes from the unshifted target row. Contrast is constrained only for reflective substrate
 * measurements with contrast optimization enabled. Only the first row of the sample,
 * spectrum-condition and light tables is used.
 */
using System;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Measurement = Selratia.Computation.Matching.Domain.Measurement;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using C15.Biz.Recipe;
using Selratia.Colorimetry;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.BusinessObject
{
    public class SeTargetDtoWrapper
    {
        public ColibriTargetDto GetTargetDto(
            SampleBO target,
            SampleBO substrate,
            CalculationParametersBO calculationParameters,
            SpectrumConditionsDS spectrumCondition,
            bool hasOpticalContact)
        {
            SampleBO targetSample = HandleOffset(target, calculationParameters);
            // The substrate DTO is built first because its measurement type decides how contrast
            // is handled.
            ColibriMeasuredSubstrateDto substrateDto =
                SESubstrateWrapper.GetSubstrateDto(substrate, spectrumCondition.SpectrumConditions[0]);
            return new ColibriTargetDto(
                SampleConfigWrapper.GetSampleConfigDto(target.Sample[0], hasOpticalContact),
                GetColorDto(targetSample, calculationParameters, spectrumCondition),
                GetContrastDto(targetSample, calculationParameters, spectrumCondition,
                    substrateDto.MeasuredSubstrateDto.measurement_type),
                substrateDto.MeasuredSubstrateDto);
        }

        private static SampleBO HandleOffset(SampleBO target, CalculationParametersBO calculationParameters)
        {
            // Without offsets, or when offsets are hidden from the result, the same target
            // instance is returned unchanged.
            if (calculationParameters.GetHideOffsetsFromResult() || !SampleBO.HasOffsets(target.Sample[0])) return target;
            // The shift is applied to a new SampleBO built from target, not to target itself.
            var shiftedTarget = new SampleBO(target);
            // The offsets are turned into shifted spectra under the first light row's illuminant
            // and observer.
            shiftedTarget.ConvertOffsetToShiftedSpectra(new IlluminantObserverImpl(
                calculationParameters.Light[0].Illuminant, calculationParameters.Light[0].Observer));
            return shiftedTarget;
        }

        public ISelratiaTargetColor GetColorDto(SampleBO target, CalculationParametersBO calculationParameters,
            SpectrumConditionsDS spectrumCondition)
        {
            return GetColorWithSpectrum(target, calculationParameters, spectrumCondition);
        }

        public ITargetContrast GetContrastDto(SampleBO target, CalculationParametersBO calculationParameters,
            SpectrumConditionsDS spectrumCondition, MeasurementType measurementType)
        {
            // A non-reflective measurement, or disabled contrast optimization, yields an
            // unconstrained contrast DTO.
            if (measurementType != MeasurementType.Reflective ||
                calculationParameters.CalculationParameters[0].DisableContrastOptimization)
            {
                return new AnyContrastDto();
            }

            return GetConstraintContrastDto(target, calculationParameters);
        }

        public ConstraintContrastDto GetConstraintContrastDto(SampleBO target,
            CalculationParametersBO calculationParameters)
        {
            // The same 0.0049 floor as for probe samples applies: a null or lower contrast becomes
            // 0.0049.
            const double defaultMinimumContrast = 0.0049;

            bool isContrastNull = target.Sample[0].IsContrastNull();
            double contrast = isContrastNull || target.Sample[0].Contrast < defaultMinimumContrast
                ? defaultMinimumContrast
                : target.Sample[0].Contrast;
            // The lower and upper limits come from the calculation parameters and are passed
            // through unchanged.
            double lowerLimit = calculationParameters.GetContrastLowerLimit();
            double upperLimit = calculationParameters.GetContrastUpperLimit();
            return new ConstraintContrastDto(contrast, lowerLimit, upperLimit);
        }

        private ColibriColorWithSpectrumDto GetColorWithSpectrum(
            SampleBO target,
            CalculationParametersBO calculationParameters,
            SpectrumConditionsDS spectrumCondition)
        {
            // The spectrum condition's bandpass state selects the light data, while the returned
            // DTO carries the state taken from the measurement itself.
            BandpassCorrectedState bandpassCorrectedState =
                spectrumCondition.SpectrumConditions[0].GetBandpassCorrectedState();

            if (!SpectrumMeasurementService.TryGetMeasurement(target, target.Sample[0],
                    spectrumCondition.SpectrumConditions[0], out Measurement measurement))
                throw new Exception("Sample with strange number of spectra found for sample '" +
                                    target.Sample[0].GetName() + "'!");
            // Only the first light DTO, sized to the spectrum format's value count, is paired with
            // the white remission.
            var colorWithSpectrummDto = new ColorWithSpectrumDto(
                measurement.RemissionOverWhite,
                calculationParameters.GetLightDtos(
                        BusinessLayerHelper.GetSpectrumFormat(spectrumCondition).ValuesCount,
                        bandpassCorrectedState)
                    .First());
            return new ColibriColorWithSpectrumDto(colorWithSpectrummDto, measurement.BandpassCorrected);
        }
    }
}
