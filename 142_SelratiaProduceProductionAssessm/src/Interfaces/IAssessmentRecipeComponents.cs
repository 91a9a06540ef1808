namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Wraps the component collection so physical and predicted data share one shape.
    /// </summary>
    public interface IAssessmentRecipeComponents
    {
        /// <summary>
        /// The recipe components of the assessment.
        /// </summary>
        IReadOnlyCollection<IAssessmentRecipeComponent> Components { get; }
    }
}
