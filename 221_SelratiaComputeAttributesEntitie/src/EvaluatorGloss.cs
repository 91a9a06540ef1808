/*
 * Reports the gloss value stored on the sample's over-white spectrum, for the chosen evaluation
 * kind, as a double attribute of type Gloss.
 */
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorGloss : EvaluatorBase, IEvaluator
    {
        public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto targetMeasurement,
            MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
        {
            // The target and whitebase measurements are not used, and GlossOverride is passed on
            // unchanged together with the tolerance.
            return CreateDouble(sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).GlossOverride, AttributeTypeCore.Gloss, limitTolerance);
        }
    }

}
