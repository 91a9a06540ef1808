/*
 * Read-only pairing of a shade id with a PoolRecipeWithDelta; System.Text.Json deserializes it
 * through the constructor marked with JsonConstructor.
 */
using Selratia.ColorHub.Domain.RecipeAggregate;
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Services
{
    public class ColorRecipe
    {
        [JsonConstructor]
        public ColorRecipe(Guid shadeId, PoolRecipeWithDelta recipe)
        {
            ShadeId = shadeId;
            Recipe = recipe;
        }

        public Guid ShadeId { get; }
        public PoolRecipeWithDelta Recipe { get; }
    }
}
