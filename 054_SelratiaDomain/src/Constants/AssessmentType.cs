namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Type of Instrumental assessment. Used to distinguish Standards from Recipes
    /// </summary>
    public enum AssessmentType
    {
        /// <summary>
        /// Only StandardCreation creates a standard; the other values assess a sample with or
        /// without a recipe.
        /// </summary>
        ColorimetricWithRecipe, 
        VisualWithRecipe,
        StandardCreation,
        ColorimetricWithoutRecipe
    };
}
