namespace Selratia.Produce.ProductionAssessment.Domain.Enums
{
    /// <summary>
    /// Represents the container type of an assessment.
    /// </summary>
    public enum AssessmentContainerTypeEnum
    {
        /// <summary>
        /// This enum is referenced by default if the target color with recipe assessment type has been selected (Measurement 2).
        /// </summary>
        ClassicalRecipe,

        /// <summary>
        /// This enum is referenced if the target color with recipe assessment type has been selected (Measurement 1).
        /// </summary>
        ColorQualityJob,

        /// <summary>
        /// No instance maps this value in AssessmentContainerType; keep both types in step when
        /// adding members.
        /// </summary>
        ClassicalStandard,
        Sample,
    }
}
