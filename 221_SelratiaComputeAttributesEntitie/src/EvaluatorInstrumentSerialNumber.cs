/*
 * Reports the serial number of the instrument that took the sample's over-white measurement as a
 * string attribute.
 */
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorInstrumentSerialNumber : EvaluatorBase, IEvaluator
    {
        public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto targetMeasurement,
            MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
        {
            // Each step of the chain is null-checked, so a missing spectrum, spectrum data or
            // measurement conditions gives an empty string instead of null.
            return CreateString(sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind)?.Spectrum?.MeasurementConditions?.InstrumentSerialNumber ?? "", AttributeTypeCore.InstrumentSerialNumber, limitTolerance);
        }
    }

}
