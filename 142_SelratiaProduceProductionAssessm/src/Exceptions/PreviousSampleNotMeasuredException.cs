namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    /// <summary>
    /// Derives from DomainConflictException rather than DomainException, so it is classified as a
    /// conflict, not a plain domain error.
    /// </summary>
    public class PreviousSampleNotMeasuredException : DomainConflictException
    {
        public PreviousSampleNotMeasuredException() { }

        /// <summary>
        /// The previous sample of the recipe must be measured to create the next one.
        /// </summary>
        /// <param name="sampleId"></param>
        public PreviousSampleNotMeasuredException(string sampleId) :
            base($"The previous sample '{sampleId}' of the recipe must be measured before a new sample can be added.")
        {
            // Details records the previous sample id, not the id of the sample being added.
            Details.Add("previous_sample_not_measured", sampleId);
        }

        public override string ErrorCode => ErrorMetadata.PreviousSampleNotMeasured.Code;
        public override string Title => ErrorMetadata.PreviousSampleNotMeasured.Title;
    }
}
