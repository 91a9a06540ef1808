/*
 * One ingredient line of a recipe. JsonRecipeMapper resolves IngredientSku to an ingredient id,
 * and an unknown SKU makes the import of the whole recipe throw.
 */
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonRecipeComponent
    {

        public JsonRecipeComponent(string ingredientSku, double amount, double density, int sequence)
        {
            IngredientSku = ingredientSku;
            Amount = amount;
            Density = density;
            Sequence = sequence;
        }
        public string IngredientSku { get; set; }
        public double Amount { get; set; }
        public double Density { get; set; }
        public int Sequence { get; set; }
    }
}
