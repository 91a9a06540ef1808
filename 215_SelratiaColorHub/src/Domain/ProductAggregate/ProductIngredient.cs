/*
 * Join record linking one product to one ingredient by id, with optional navigation objects. All
 * properties are init-only.
 */
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain.ProductAggregate
{
    public class ProductIngredient
    {
        public Guid IngredientId { get; init; }
        /// <summary>
        /// Product.AddIngredients sets only the two ids, so this navigation object can be null.
        /// ProductWithIngredients skips links where it is null.
        /// </summary>
        public Ingredient Ingredient { get; init; }

        public Guid ProductId { get; init; }
        public Product Product { get; init; }
    }
}
