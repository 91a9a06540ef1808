/*
 * Turns a sample's over-white spectrum into sRGB in two steps. The injected
 * ICieCoordinateCalculator first computes CIE coordinates under the first illuminant/observer, and
 * IRgbCoordinateCalculator then converts those coordinates to sRGB. Each subclass selects one
 * channel and names its attribute type, and the channel is stored as an integer attribute. The
 * target and whitebase measurements are ignored.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public abstract class EvaluatorStandardRgbBase : EvaluatorBase, IEvaluator
    {
        private readonly IRgbCoordinateCalculator rgbCoordinateCalculator;
        private readonly ICieCoordinateCalculator cieCoordinateCalculator;

        protected EvaluatorStandardRgbBase(IRgbCoordinateCalculator rgbCoordinateCalculator, ICieCoordinateCalculator cieCoordinateCalculator)
        {
            this.rgbCoordinateCalculator = rgbCoordinateCalculator;
            this.cieCoordinateCalculator = cieCoordinateCalculator;
        }

        public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto targetMeasurement,
            MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
        {
            var overWhiteSpectrum = sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind);
            // This calls the CIE calculator directly instead of going through
            // EvaluatorLabXyzValue, but it uses the same spectrum choice.
            var xyz = cieCoordinateCalculator.CalculateFromSpectrum(overWhiteSpectrum.Spectrum, evaluationSettings.IlluminantObserver1);
            var rgb = rgbCoordinateCalculator.SRgbFromXyz(xyz);
            // CreateInteger receives the subclass's nullable channel value together with the
            // tolerance.
            return CreateInteger(GetValue(rgb), AttributeTypeCore, limitTolerance);
        }

        /// <summary>
        /// In the shown subclasses this returns IntR, IntG or IntB.
        /// </summary>
        protected abstract int? GetValue(RGBCoordinatesDto rgb);
        protected abstract AttributeTypeCore AttributeTypeCore { get; }
    }
}
