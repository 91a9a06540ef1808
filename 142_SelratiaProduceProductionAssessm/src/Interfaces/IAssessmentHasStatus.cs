namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Provides access to the assessment's status.
    /// </summary>
    public interface IAssessmentHasStatus
    {
        /// <summary>
        /// The assessment's status informations.
        /// </summary>
        IAssessmentStatus Status { get; }
    }
}
