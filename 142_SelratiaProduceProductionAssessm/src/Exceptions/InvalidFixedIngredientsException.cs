namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Represents an error that occurs when the fixed ingredients are invalid, e.g.
/// if the same sku is in FixedIngredients and in Pigments+Bases
/// </summary>
public class InvalidFixedIngredientsException : DomainException
{
    /// <summary>
    /// Creates new instance of InvalidFixedIngredientsException
    /// </summary>
    public InvalidFixedIngredientsException()
    {
    }
    /// <summary>
    /// Creates new instance of InvalidFixedIngredientsException
    /// </summary>
    /// <param name="sku">The sku that triggered the exception</param>
    public InvalidFixedIngredientsException(string sku)
    {
        // Stored under the upper-case key "SKU", unlike the snake_case keys other exceptions use.
        // Dictionary Add throws on a duplicate key, so each instance holds one SKU.
        Details.Add("SKU", sku);
    }
    /// <summary>
    /// Error code encapsulated by this exception
    /// </summary>
    public override string ErrorCode => ErrorMetadata.InvalidFixedIngredients.Code;
    /// <summary>
    /// Error title. Short description for the error code.
    /// </summary>
    public override string Title => ErrorMetadata.InvalidFixedIngredients.Title;
}
