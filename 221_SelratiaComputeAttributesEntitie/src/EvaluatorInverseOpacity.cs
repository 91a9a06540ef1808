/*
 * Computes inverse opacity from one sample measured over both a white and a black background. Both
 * spectra for the chosen evaluation kind go to the injected IInverseOpacityCalculator, and the
 * returned value becomes a double attribute of type InverseOpacity. The target and whitebase
 * measurements are ignored.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorInverseOpacity : EvaluatorBase, IEvaluator
    {
        /// <summary>
        /// Holds the injected calculator, which only the constructor assigns.
        /// </summary>
        private IInverseOpacityCalculator inverseOpacityCalculator;

        public EvaluatorInverseOpacity(IInverseOpacityCalculator inverseOpacityCalculator)
        {
            this.inverseOpacityCalculator = inverseOpacityCalculator;
        }

        public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto targetMeasurement,
            MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
        {
            return CalculateInternal(sampleMeasurement, evaluationSettings, limitTolerance);
        }

        /// <summary>
        /// Private worker that needs only the sample, the settings and the tolerance.
        /// </summary>
        AttributeDouble CalculateInternal(MeasurementDto measurementDto, EvaluationSettings evaluationSettings, LimitToleranceDto limitTolerance)
        {
            var spectrumEvaluationKind = evaluationSettings.EvaluationKind;
            // Both spectra use the same evaluation kind.
            var overWhiteMeasurement = measurementDto.GetOverWhiteSpectrum(spectrumEvaluationKind);
            var overBlackMeasurement = measurementDto.GetOverBlackSpectrum(spectrumEvaluationKind);
            // The over-white spectrum goes first and the over-black second, the same order
            // EvaluatorOpacity uses.
            var calculatedValue = inverseOpacityCalculator.Calculate(overWhiteMeasurement.Spectrum, overBlackMeasurement.Spectrum);
            return CreateDouble(calculatedValue, AttributeTypeCore.InverseOpacity, limitTolerance);
        }
    }
}
