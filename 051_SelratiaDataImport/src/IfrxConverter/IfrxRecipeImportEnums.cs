namespace Selratia.DataImport.IfrxConverter
{
    // The numbers IfrxRecipeImport writes into the int columns of the rows it adds. No part declares
    // these names; each member is the column's default 0.

    /// <summary>
    /// Written to the solid recipe row's Sequence column for every imported ingredient.
    /// </summary>
    public enum SOLIDRECIPE_TYPE
    {
        Ingredients = 0
    }

    /// <summary>
    /// Written to the result row's RecipeType column.
    /// </summary>
    public enum COLORIMETRIC_MATCH_TYPE
    {
        PredictColor = 0
    }

    /// <summary>
    /// Written to the sample row's Technology column.
    /// </summary>
    public enum COLORANT_TYPE
    {
        PasteInk = 0
    }

    /// <summary>
    /// Written to the sample row's ExpertRating column.
    /// </summary>
    public enum PERCEPTIBILITY_OR_ACCEPTABILITY_SPLIT
    {
        Other = 0
    }

    /// <summary>
    /// Written to the sample row's Status column.
    /// </summary>
    public enum UNIT_SOURCE_TEMPERATURE
    {
        Unknown = 0
    }
}
