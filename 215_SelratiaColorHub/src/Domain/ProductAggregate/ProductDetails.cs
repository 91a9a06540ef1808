/*
 * Bundles a product with its ingredient and can entities and a list of rejection messages for a
 * product detail view.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Dtos;
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Domain.ProductAggregate
{
    public class ProductDetails
    {
        /// <summary>
        /// No constructor sets this list, so it starts empty. Callers fill it in, for example with
        /// the messages produced by Product.CheckAndAddCans.
        /// </summary>
        public IList<string> RejectedCans { get; set; } = new List<string>();

        [JsonConstructor]
        public ProductDetails(Product product, IList<Ingredient> ingredients, IList<Can> cans)
        {
            this.Product = product;
            Ingredients = ingredients;
            Cans = cans;
        }
        /// <summary>
        /// Uses an empty can list when no cans are given.
        /// </summary>
        public ProductDetails(Product product, IList<Ingredient> ingredients) : this(product, ingredients, new List<Can>())
        {

        }

        public Product Product { get; private set; }
        public IList<Ingredient> Ingredients { get; private set; }
        public IList<Can> Cans { get; private set; }
    }
}
