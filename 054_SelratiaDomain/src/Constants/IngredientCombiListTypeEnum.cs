namespace Selratia.Domain.Constants;

/// <summary>
/// Describes the type of the Combination List
/// </summary>
public enum IngredientCombiListTypeEnum
{
    /// <summary>
    /// Unknown 0 is the default; ExcludeList is 1.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Ingredients to be ignored for correction. Principle: ignore this ingredient. Ignore recipe with this ingredient
    /// </summary>
    ExcludeList,
}
