/*
 * Signals a measurement filter mismatch. The optional message goes to DomainException, and the
 * code and title come from the MeasurementFilterMismatch metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class MeasurementFilterMismatchException : DomainException
    {
        public MeasurementFilterMismatchException() { }

        public MeasurementFilterMismatchException(string message) : base(message)
        {
        }

        public override string ErrorCode => ErrorMetadata.MeasurementFilterMismatch.Code;
        public override string Title => ErrorMetadata.MeasurementFilterMismatch.Title;
    }
}
