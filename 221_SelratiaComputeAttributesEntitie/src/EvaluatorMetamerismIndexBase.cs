/*
 * Computes a metamerism index between a target and a sample by evaluating each under two
 * illuminant/observer settings. EvaluatorLabXyzValue turns each over-white spectrum into CIE
 * coordinates. The four results go to the injected IMetamerismIndexCalculator, and the returned
 * value becomes a double attribute whose type each subclass supplies. The whitebase measurement is
 * ignored.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using System;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public abstract class EvaluatorMetamerismIndexBase : EvaluatorBase, IEvaluator
    {
        private readonly IMetamerismIndexCalculator metamerismCalculator;

        private readonly EvaluatorLabXyzValue evaluatorLabXyzValue;

        protected EvaluatorMetamerismIndexBase(IMetamerismIndexCalculator metamerismCalculator, EvaluatorLabXyzValue evaluatorLabXyzValue)
        {
            this.metamerismCalculator = metamerismCalculator;
            this.evaluatorLabXyzValue = evaluatorLabXyzValue;
        }

        public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto targetMeasurement,
            MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
        {
            // Both a target and a second illuminant/observer must be set. Either one being null
            // throws ArgumentNullException before any coordinates are computed.
            ArgumentNullException.ThrowIfNull(targetMeasurement);
            ArgumentNullException.ThrowIfNull(evaluationSettings.IlluminantObserver2);
            var spectrumEvaluationKind = evaluationSettings.EvaluationKind;
            var illuminantObserverEnum1 = evaluationSettings.IlluminantObserver1;
            var illuminantObserverEnum2 = evaluationSettings.IlluminantObserver2;

            // Four conversions run with the same evaluation kind: the target and the sample are
            // each evaluated under setting 1 and under setting 2.
            var targetCieXyzResult1 = evaluatorLabXyzValue.CalculateValue(targetMeasurement, spectrumEvaluationKind, illuminantObserverEnum1);
            var targetCieXyzResult2 = evaluatorLabXyzValue.CalculateValue(targetMeasurement, spectrumEvaluationKind, illuminantObserverEnum2);
            var sampleCieXyzResult1 = evaluatorLabXyzValue.CalculateValue(sampleMeasurement, spectrumEvaluationKind, illuminantObserverEnum1);
            var sampleCieXyzResult2 = evaluatorLabXyzValue.CalculateValue(sampleMeasurement, spectrumEvaluationKind, illuminantObserverEnum2);

            // The calculator takes the target under settings 1 and 2 first, then the sample under
            // settings 1 and 2.
            var calculatedValue = metamerismCalculator.Calculate(targetCieXyzResult1, targetCieXyzResult2, sampleCieXyzResult1, sampleCieXyzResult2);
            return CreateDouble(calculatedValue, MetamerismIndexAttribute, limitTolerance);
        }
        /// <summary>
        /// Names the attribute the index is filed under, and the Index1, Index2 and Index3
        /// subclasses differ only here.
        /// </summary>
        protected abstract AttributeTypeCore MetamerismIndexAttribute { get; }
    }
}
