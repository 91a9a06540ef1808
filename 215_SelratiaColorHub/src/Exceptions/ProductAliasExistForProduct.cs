namespace Selratia.ColorHub.Exceptions;

/// <summary>
/// Product Alias already exist for this product
/// </summary>
public class ProductAliasExistForProduct : BadRequestException
{
    /// <summary>
    /// Raised when a product already has the alias being added.
    /// </summary>
    public ProductAliasExistForProduct(string message) : base(message)
    {
    }
}
