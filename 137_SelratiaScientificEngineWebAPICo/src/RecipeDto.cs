using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// The recipe of a substrate region. This describes the ink recipe.
/// </summary>
/// <remarks>
/// This should properly be a interface with file-scoped, generic record implementations. Unfortunately, this is not supported by the json serializer.
/// </remarks>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "type")]
[JsonDerivedType(typeof(BasicRecipeDto), "basic")]
[JsonDerivedType(typeof(PrintReadyRecipeDto), "printReady")]
public abstract record RecipeDto
{
    /// <summary>
    /// Shared by both recipe kinds; the "type" discriminator picks the subtype, and a missing or
    /// unknown value fails deserialization.
    /// </summary>
    public required IList<PhysicalIngredientAmountDto> IngredientAmounts { get; init; }
}
