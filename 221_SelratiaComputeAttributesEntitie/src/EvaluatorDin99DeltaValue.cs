/*
 * Computes the DIN99 colour difference between a target reference and a sample. Both are first
 * reduced to CIE coordinates with EvaluatorLabXyzValue, and the pair then goes to the injected
 * IDeltaEDin99Calculator. The DeltaC, DeltaE, DeltaH and DeltaL evaluators each read one field of
 * the result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using System;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorDin99DeltaValue
    {
        private readonly EvaluatorLabXyzValue evaluatorLabXyzValue;
        private readonly IDeltaEDin99Calculator deltaEDin99Calculator;

        public EvaluatorDin99DeltaValue(EvaluatorLabXyzValue evaluatorLabXyzValue, IDeltaEDin99Calculator deltaEDin99Calculator)
        {
            this.evaluatorLabXyzValue = evaluatorLabXyzValue;
            this.deltaEDin99Calculator = deltaEDin99Calculator;
        }

        public DeltaEDin99ResultDto CalculateValue(MeasurementDto measurementDto, EvaluationSettings evaluationSettings, MeasurementDto optionalTargetReference)
        {
            // Despite the parameter name, a target is required: a null target throws
            // ArgumentNullException before any conversion runs.
            ArgumentNullException.ThrowIfNull(optionalTargetReference);

            var spectrumEvaluationKind = evaluationSettings.EvaluationKind;
            var illuminantObserverEnum = evaluationSettings.IlluminantObserver1;
            // Target and sample both use the same evaluation kind and the first
            // illuminant/observer, so their coordinates are comparable.
            var targetCie = evaluatorLabXyzValue.CalculateValue(optionalTargetReference, spectrumEvaluationKind, illuminantObserverEnum);
            var sampleCie = evaluatorLabXyzValue.CalculateValue(measurementDto, spectrumEvaluationKind, illuminantObserverEnum);
            // The target coordinates go first and the sample coordinates second.
            return deltaEDin99Calculator.Calculate(targetCie, sampleCie);
        }
    }
}
