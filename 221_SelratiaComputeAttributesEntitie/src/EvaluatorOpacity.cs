/*
 * Computes opacity from one sample measured over both a white and a black background. Both spectra
 * for the chosen evaluation kind go to the injected IOpacityCalculator, and the returned value
 * becomes a double attribute of type Opacity. The target and whitebase measurements are ignored.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorOpacity : EvaluatorBase, IEvaluator
    {
        /// <summary>
        /// Holds the injected calculator, which the constructor sets once.
        /// </summary>
        private readonly IOpacityCalculator opacityCalculator;

        public EvaluatorOpacity(IOpacityCalculator opacityCalculator)
        {
            this.opacityCalculator = opacityCalculator;
        }

        public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings,
            MeasurementDto targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
        {
            return CalculateInternal(sampleMeasurement, evaluationSettings, limitTolerance);
        }

        /// <summary>
        /// Because this is internal, other code in the assembly can call it and get an
        /// AttributeDouble directly, without the unused IEvaluator parameters.
        /// </summary>
        internal AttributeDouble CalculateInternal(MeasurementDto measurementDto, EvaluationSettings evaluationSettings,
            LimitToleranceDto limitTolerance)
        {
            var spectrumEvaluationKind = evaluationSettings.EvaluationKind;
            var overWhiteMeasurement = measurementDto.GetOverWhiteSpectrum(spectrumEvaluationKind);
            var overBlackMeasurement = measurementDto.GetOverBlackSpectrum(spectrumEvaluationKind);
            // The over-white spectrum goes first and the over-black second.
            var calculatedValue = opacityCalculator.Calculate(overWhiteMeasurement.Spectrum, overBlackMeasurement.Spectrum);
            return CreateDouble(calculatedValue, AttributeTypeCore.Opacity, limitTolerance);
        }
    }
}
