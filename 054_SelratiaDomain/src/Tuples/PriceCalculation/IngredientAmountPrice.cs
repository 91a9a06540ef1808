/*
 * Immutable decimal pair of an ingredient's price and amount; the constructor takes price first,
 * then amount.
 */
namespace Selratia.Domain.Tuples.PriceCalculation
{
    public class IngredientAmountPrice
    {
        public readonly decimal Amount;

        public readonly decimal Price;

        public IngredientAmountPrice(decimal price, decimal amount)
        {
            this.Price = price;
            this.Amount = amount;
        }
    }
}
