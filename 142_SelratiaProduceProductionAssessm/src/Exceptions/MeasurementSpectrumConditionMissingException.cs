/*
 * Signals a missing spectrum condition for a measurement. The code and title come from the
 * MeasurementSpectrumConditionMissing metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class MeasurementSpectrumConditionMissingException : DomainException
    {
        public MeasurementSpectrumConditionMissingException() { }

        public MeasurementSpectrumConditionMissingException(string message) : base(message) { }

        public MeasurementSpectrumConditionMissingException(Guid measurementOid) :
            base($"Measurement spectrum condition missing (MeasurementOid: {measurementOid})")
        {
            // Only the Guid constructor fills Details. It stores the oid's default hyphenated
            // string under a fixed key, alongside the same value embedded in the message.
            Details.Add("measurement_spectrum_condition_missing", measurementOid.ToString());
        }

        public override string ErrorCode => ErrorMetadata.MeasurementSpectrumConditionMissing.Code;
        public override string Title => ErrorMetadata.MeasurementSpectrumConditionMissing.Title;
    }
}
