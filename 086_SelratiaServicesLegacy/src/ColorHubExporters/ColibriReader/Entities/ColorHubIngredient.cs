/*
 * Immutable export record for one recipe ingredient, combining the recipe line with data from its
 * colorant set entry.
 */
namespace Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities {
  public class ColorHubIngredient {
    public ColorHubIngredient(
        Guid ingredientOid,
        string name,
        double amount,
        int ingredientType,
        string productCode,
        double density,
        string colorPreview) {
      this.IngredientOid = ingredientOid;
      this.Name = name;
      this.Amount = amount;
      this.IngredientType = ingredientType;
      this.ProductCode = productCode;
      this.Density = density;
      this.ColorPreview = colorPreview;
    }

    public Guid IngredientOid { get; }
    public string Name { get; }
    /// <summary>
    /// Holds the formulation concentration; ColorHubRecipe leaves out lines below 0.00001.
    /// </summary>
    public double Amount { get; }
    public int IngredientType { get; }
    public string ProductCode { get; }
    /// <summary>
    /// double.NaN when the ingredient has no density.
    /// </summary>
    public double Density { get; }
    public string ColorPreview { get; }
  }
}
