/*
 * Turns a measurement into CIE coordinates. It takes the over-white spectrum for the requested
 * evaluation kind and passes it, with the given illuminant/observer, to the injected
 * ICieCoordinateCalculator. The Lab, DIN99, metamerism and tint evaluators use it.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorLabXyzValue
    {
        private readonly ICieCoordinateCalculator cieCoordinateCalculator;

        public EvaluatorLabXyzValue(ICieCoordinateCalculator cieCoordinateCalculator)
        {
            this.cieCoordinateCalculator = cieCoordinateCalculator;
        }

        public CieCoordinatesDto CalculateValue(MeasurementDto measurementDto, SpectrumEvaluationKind spectrumEvaluationKind, IlluminantObserver illuminantObserverEnum)
        {
            // Only the over-white spectrum is used here, and any over-black spectrum is ignored.
            var overWhiteSpectrum = measurementDto.GetOverWhiteSpectrum(spectrumEvaluationKind);
            var cieCoordinatesDto = cieCoordinateCalculator.CalculateFromSpectrum(overWhiteSpectrum.Spectrum, illuminantObserverEnum);
            return cieCoordinatesDto;
        }
    }
}
