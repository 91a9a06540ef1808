/*
 * Wraps a Product and exposes the Ingredient objects of its protected ingredient links without
 * changing Product's public surface.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using System.Collections.Generic;
using System.Linq;
using Selratia.ColorHub.Domain.CollectionAggregate;

namespace Selratia.ColorHub.Domain.ProductAggregate
{
    public class ProductWithIngredients
    {
        public ProductWithIngredients(Product product)
        {
            Entity = product;
        }

        public Product Entity { get; }

        public IReadOnlyList<Ingredient> Ingredients
        {
            get
            {
                // Looks up the protected field by its literal name on each read. If the field is
                // not found, prop is null and an empty list is returned.
                var prop = typeof(Product).GetField("InternalIngredients", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var backingFieldValue = prop?.GetValue(Entity) as List<ProductIngredient>;

                // OfType drops links whose Ingredient is null, so a product with two links, one of
                // them unloaded, yields one ingredient.
                return backingFieldValue is null 
                    ? new List<Ingredient>().AsReadOnly()
                    : (from productIngredient in backingFieldValue 
                       select productIngredient.Ingredient).OfType<Ingredient>().ToList().AsReadOnly();
            }
        }
    }
}
