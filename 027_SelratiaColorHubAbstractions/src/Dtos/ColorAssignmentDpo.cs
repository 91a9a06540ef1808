/*
 * Groups a product, a target color and a recipe as full objects; the parameterless constructor
 * leaves all three null.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class ColorAssignmentDpo
{
    public PosProductDto Product { get; set; }
    public ColorDto TargetColor { get; set; }
    public PosRecipeDto Recipe { get; set; }

    public ColorAssignmentDpo()
    {
    }
}
