namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    /// <summary>
    /// Represents an error that occurs when the physical sample not exists in the database.
    /// </summary>
    public class PhysicalSampleMissingException : DomainException
    {
        public PhysicalSampleMissingException() { }

        public PhysicalSampleMissingException(string identifier) :
            base($"Physical sample missing ({identifier})")
        {
            // The identifier appears both in the message and in Details; it is passed through
            // without validation, so null or empty values go into both unchanged.
            Details.Add("physical_sample_missing", identifier);
        }

        public override string ErrorCode => ErrorMetadata.PhysicalSampleMissing.Code;

        public override string Title => ErrorMetadata.PhysicalSampleMissing.Title;
    }
}
