/*
 * Links a recipe to a color through their package numbers, RecipeNumber and ColorNumber, for a
 * named product, and records the metamerism and color-difference values of that match. Every field
 * is non-nullable, and the constructor stores the values as given.
 */
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonColorAssignment
    {
        public JsonColorAssignment(int recipeNumber, int colorNumber, string product, double metamerism, double metamerism2, double deltaE2000, double deltaE76, double deltaEcmc)
        {
            RecipeNumber = recipeNumber;
            ColorNumber = colorNumber;
            Product = product;
            Metamerism = metamerism;
            Metamerism2 = metamerism2;
            DeltaE2000 = deltaE2000;
            DeltaE76 = deltaE76;
            DeltaECMC = deltaEcmc;
        }

        public int RecipeNumber { get; set; }
        public int ColorNumber { get; set; }
        public string Product { get; set; }
        public double Metamerism { get; set; }
        public double Metamerism2 { get; set; }
        public double DeltaE2000 { get; set; }
        public double DeltaE76 { get; set; }
        public double DeltaECMC { get; set; }
    }
}
