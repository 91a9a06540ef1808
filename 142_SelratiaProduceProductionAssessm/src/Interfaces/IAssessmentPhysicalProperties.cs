namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Represents physical properties for an assessment (settings that was made by a user).
    /// </summary>
    public interface IAssessmentPhysicalProperties
    {
        /// <summary>
        /// Represents the thickness of the sample.
        /// </summary>
        double? ThicknessInMm { get; }

        /// <summary>
        /// Represents custom properties.
        /// </summary>
        IReadOnlyCollection<IAssessmentCustomProperty> CustomProperties { get; }
    }
}
