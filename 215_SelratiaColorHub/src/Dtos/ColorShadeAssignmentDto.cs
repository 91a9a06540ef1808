using System;

namespace Selratia.ColorHub.Dtos;

/// <summary>
/// Assignment of a shade to a recipe for one product.
/// </summary>
public class ColorShadeAssignmentDto
{
    public ShadeRgbDto Shade { get; }
    public PoolRecipeWithIngredientsAndDeltaNeedsUpdateDto Recipe { get; }

    /// <summary>
    /// The assignment
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// The (product) guid for which the shade is assigned to the recipe
    /// </summary>
    public Guid ProductId { get; set; }
    /// <summary>
    /// Id and ProductId can be changed later; Shade and Recipe are fixed by the constructor.
    /// </summary>
    public ColorShadeAssignmentDto(Guid id, Guid productId, ShadeRgbDto shade, PoolRecipeWithIngredientsAndDeltaNeedsUpdateDto recipe)
    {
        Shade = shade;
        Recipe = recipe;
        Id = id;
        ProductId = productId;
    }
}
