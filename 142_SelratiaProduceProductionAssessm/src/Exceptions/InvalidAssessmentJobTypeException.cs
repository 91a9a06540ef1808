/*
 * Signals an invalid assessment job type. The constructors defer to DomainException, and the code
 * and title come from the InvalidAssessmentJobType metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class InvalidAssessmentJobTypeException : DomainException
    {
        public InvalidAssessmentJobTypeException() { }

        public InvalidAssessmentJobTypeException(string message) : base(message) { }

        public override string ErrorCode => ErrorMetadata.InvalidAssessmentJobType.Code;
        public override string Title => ErrorMetadata.InvalidAssessmentJobType.Title;
    }
}
