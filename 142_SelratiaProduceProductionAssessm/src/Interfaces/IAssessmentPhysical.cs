namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Represents an assessment's physical data (e.g. standard sample).
    /// </summary>
    public interface IAssessmentPhysical
    {
        /// <summary>
        /// Represents the physical color preview.
        /// </summary>
        IAssessmentColorPreview ColorPreview { get; }

        /// <summary>
        /// Represents physical properties (settings that was made by a user).
        /// </summary>
        IAssessmentPhysicalProperties Properties { get; }

        /// <summary>
        /// Represents the physical measurement.
        /// </summary>
        IAssessmentMeasurement Measurement { get; }

        /// <summary>
        /// The RecipeComponents of the job (e.g. samples).
        /// </summary>
        IAssessmentRecipeComponents RecipeComponents { get; }
    }
}
