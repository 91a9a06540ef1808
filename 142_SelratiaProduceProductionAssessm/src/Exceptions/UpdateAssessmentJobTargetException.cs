namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    /// <summary>
    /// Represents an error that occurs when an assessment job target can not be updated.
    /// </summary>
    public class UpdateAssessmentJobTargetException : DomainException
    {
        /// <inheritdoc />
        public UpdateAssessmentJobTargetException() { }

        /// <inheritdoc />
        public UpdateAssessmentJobTargetException(string message) : base(message) { }

        /// <inheritdoc />
        public override string ErrorCode => ErrorMetadata.UpdateAssessmentJobTarget.Code;

        /// <inheritdoc />
        public override string Title => ErrorMetadata.UpdateAssessmentJobTarget.Title;
    }
}
