/*
 * Holds one recipe ingredient; the name is empty and the amount is NaN until they are set.
 */
namespace Selratia.DataImport.PriroZa
{
    public class Ingredient
    {
        public Ingredient()
        {
            this.Name = "";
            this.Amount = double.NaN;
        }

        public string Name { get; set; }
        public double Amount { get; set; }
    }
}
