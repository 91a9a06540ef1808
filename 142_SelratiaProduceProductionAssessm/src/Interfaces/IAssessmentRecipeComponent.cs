namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Represents a recipe component.
    /// </summary>
    public interface IAssessmentRecipeComponent
    {
        /// <summary>
        /// The SKU number of the recipe component.
        /// </summary>
        string Sku { get; }

        /// <summary>
        /// The amount of the SKU.
        /// </summary>
        double Amount { get; }

        /// <summary>
        /// The name of the recipe component (e.g. "production_assessment.worksheet.tint_base.name.100_3" or "Purple 61B").
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Provides access to the color preview of the recipe component.
        /// </summary>
        IAssessmentColorPreview ColorPreview { get; }

        /// <summary>
        /// The sequence index of the recipe component in the recipe.
        /// </summary>
        int? Sequence { get; }
    }
}
