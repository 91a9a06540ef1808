/*
 * Holds one recipe with its formula id, product, collection and colour name. The constructor fills
 * the ingredient list with five empty ingredients, so indexes 0 to 4 exist as soon as the recipe
 * is created.
 */
using System.Collections.Generic;

namespace Selratia.DataImport.PriroZa
{
    public class ProLeitRecipe
    {
        public ProLeitRecipe()
        {
            Ingredients = new List<Ingredient>();
            for (int i = 0; i < 5; i++)
            {
                Ingredients.Add(new Ingredient());
            }

        }

        public string FormulaId { get; set; }
        public string Product { get; set; }
        public string Collection { get; set; }
        public string ColourName { get; set; }
        public IList<Ingredient> Ingredients { get; private set; }
    }
}
