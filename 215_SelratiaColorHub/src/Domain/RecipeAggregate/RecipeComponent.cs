/*
 * Stores one line of a recipe: an ingredient id, its position in the sequence and its amount.
 */
using Selratia.ColorHub.Domain;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class RecipeComponent : DomainObject
    {
        /// <summary>
        /// Parameter order is ingredientId, sequence, amount. This constructor generates a new id.
        /// </summary>
        public RecipeComponent(
            Guid ingredientId,
            int sequence,
            double amount)
            : this(
                  SequentialGuidCreatorStatic.NewGuid(),
                  ingredientId,
                  sequence,
                  amount)
        {

        }
        /// <summary>
        /// Used for JSON deserialisation so the stored id is kept.
        /// </summary>
        [JsonConstructor]
        public RecipeComponent(
            Guid id,
            Guid ingredientId,
            int sequence,
            double amount) : base(id)
        {
            IngredientId = ingredientId;
            Amount = amount;
            Sequence = sequence;
        }
        public Guid IngredientId { get; set; }
        public int Sequence { get; set; }
        public double Amount { get; set; }
    }
}
