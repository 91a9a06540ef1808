/*
 * Derives directly from Exception rather than DomainException, so it has no ErrorCode or Title.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    [Serializable]
    public class ProductionAssessmentException : Exception
    {
        public ProductionAssessmentException() { }

        public ProductionAssessmentException(string message)
            : base(message) { }
        /// <summary>
        /// Formats eagerly. With "Job {0} failed" and "A", the message becomes "Job A failed".
        /// </summary>
        public ProductionAssessmentException(string messageFormat, params object[] args)
            : base(string.Format(messageFormat, args)) { }

        public ProductionAssessmentException(string message, Exception inner)
            : base(message, inner) { }
    }
}
