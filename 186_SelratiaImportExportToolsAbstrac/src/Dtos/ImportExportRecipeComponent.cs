/*
 * Carries one recipe ingredient with its amount and an optional SKU and density; Name stays
 * changeable in with-expressions, Amount does not.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    public record ImportExportRecipeComponent(string Name, double Amount, string? Sku, double? Density)
    {
        public string Name { get; init; } = Name;
        /// <summary>
        /// Amount is redeclared with only a getter, so a with-expression cannot change it, while
        /// Name keeps its init accessor.
        /// </summary>
        public double Amount { get; } = Amount;
    }
}
