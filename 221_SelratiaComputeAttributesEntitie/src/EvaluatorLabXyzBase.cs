/*
 * Base for evaluators that report one coordinate of a sample's colour. Calculate converts the
 * sample's over-white spectrum to CIE coordinates through EvaluatorLabXyzValue, using the first
 * illuminant/observer. Each subclass picks the field with GetValue and names the attribute with
 * AttributeTypeCore.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public abstract class EvaluatorLabXyzBase : EvaluatorBase, IEvaluator
    {
        private readonly EvaluatorLabXyzValue evaluatorLabXyzValue;

        protected EvaluatorLabXyzBase(EvaluatorLabXyzValue evaluatorLabXyzValue)
        {
            this.evaluatorLabXyzValue = evaluatorLabXyzValue;
        }

        public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto targetMeasurement,
            MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
        {
            var spectrumEvaluationKind = evaluationSettings.EvaluationKind;
            var illuminantObserverEnum = evaluationSettings.IlluminantObserver1;
            // Only the sample is converted, and the target and whitebase are ignored.
            var cieCoordinatesDto = evaluatorLabXyzValue.CalculateValue(sampleMeasurement, spectrumEvaluationKind, illuminantObserverEnum);
            return CreateAttribute(cieCoordinatesDto, limitTolerance);
        }

        private AttributeDouble CreateAttribute(CieCoordinatesDto cieCoordinatesDto, LimitToleranceDto limitTolerance)
        {
            // A null from GetValue is passed on to CreateDouble unchanged.
            return CreateDouble(GetValue(cieCoordinatesDto), AttributeTypeCore, limitTolerance);
        }

        /// <summary>
        /// The shown overrides return null when the coordinates are null.
        /// </summary>
        protected abstract double? GetValue(CieCoordinatesDto cieCoordinatesDto);
        /// <summary>
        /// Names the attribute that the selected double is filed under, for example L or H.
        /// </summary>
        protected abstract AttributeTypeCore AttributeTypeCore { get; }
    }
}
