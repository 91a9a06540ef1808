/*
 * Models a dealer package's named alias for an ingredient, which links an ingredient id to a
 * product alias id.
 */
using System;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class IngredientAlias : DomainObject
    {
        public IngredientAlias(
            Guid id,
            string name,
            Guid ingredientId,
            Guid productAliasId) : base(id)
        {
            Name = name;
            IngredientId = ingredientId;
            ProductAliasId = productAliasId;
        }
        /// <summary>
        /// Generates the alias id with SequentialGuidCreatorStatic and passes the other arguments
        /// through in the same order.
        /// </summary>
        public IngredientAlias(
            string name,
            Guid ingredientId,
            Guid productAliasId) :
            this(SequentialGuidCreatorStatic.NewGuid(),
            name,
            ingredientId,
            productAliasId)
        {
        }
        public string Name { get; set; }
        public Guid IngredientId { get; set; }
        public Guid ProductAliasId { get; set; }
    }
}
