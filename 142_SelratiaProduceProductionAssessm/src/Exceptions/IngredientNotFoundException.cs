namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

public class IngredientNotFoundException : DomainException
{
    public IngredientNotFoundException()
    {
    }

    /// <summary>
    /// Throw this exception if the queried ingredient can not be found.
    /// </summary>
    /// <param name="productCode">The product Code.</param>
    public IngredientNotFoundException(string productCode)
    {
        // Stored under the key "product_code"; the parameterless constructor leaves Details empty,
        // so consumers reading this key must tolerate its absence.
        Details.Add("product_code", productCode);
    }

    public override string ErrorCode => ErrorMetadata.IngredientNotFound.Code;
    public override string Title => ErrorMetadata.IngredientNotFound.Title;
}
