using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Job properties of an assessment.
    /// </summary>
    public interface IAssessmentJobProperties
    {
        /// <summary>
        /// Configure correction options.
        /// </summary>
        IAssessmentCorrectionOptions CorrectionOptions { get; }

        /// <summary>
        /// The custom properties of the assessment.
        /// </summary>
        IReadOnlyCollection<IAssessmentCustomProperty> CustomProperties { get; }

        /// <summary>
        /// Tolerances for the assessment.
        /// </summary>
        IReadOnlyCollection<IAssessmentTolerance> Tolerances { get; }

        /// <summary>
        /// Represents the limit templates (illuminant data templates).
        /// </summary>
        IReadOnlyCollection<IAssessmentLimitTemplate> LimitTemplates { get; }

        /// <summary>
        /// Index of the measurement with the tolerance evaluation where the target has passed.
        /// </summary>
        int PassedIndex { get; }

        /// <summary>
        /// The ID of the user that created the job.
        /// </summary>
        string UserId { get; }

        /// <summary>
        /// A sequence number used for sorting the jobs in the database.
        /// </summary>
        int Sequence { get; }

        /// <summary>
        /// The filter condition for the assessment (spectral light sources).
        /// </summary>
        IAssessmentFactsCondition Filter { get; }

        /// <summary>
        /// Require measurements to be taken over a white background.
        /// </summary>
        bool OnlyOverWhiteMeasurement { get; }

        /// <summary>
        /// The sample thickness in millimeters.
        /// </summary>
        double? SampleThicknessInMm { get; }

        /// <summary>
        /// The used illuminant observer for the job.
        /// </summary>
        IlluminantObserverEnum IlluminantObserver { get; }

        /// <summary>
        /// The assessment target ID of the job.
        /// </summary>
        string TargetId { get; }
    }
}
