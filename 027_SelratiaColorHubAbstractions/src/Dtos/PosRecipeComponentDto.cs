/*
 * Describes one ingredient line of a recipe: its SKU, name, amount, sequence, preview color and
 * the ingredient it refers to.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosRecipeComponentDto
{
    public Guid Id { get; set; } = Guid.Empty;

    public string Sku { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// The default preview is (0, 0, 0), never null.
    /// </summary>
    public PosRgbDto ColorPreview { get; set; } = new(0, 0, 0);

    public PosRecipeComponentDto()
    {
    }

    public PosRecipeComponentDto(string sku, double amount, string name, Guid id, Guid ingredientId, PosRgbDto colorPreview, int sequence)
    {
        Sku = sku;
        Amount = amount;
        Name = name;
        Id = id;
        IngredientId = ingredientId;
        ColorPreview = colorPreview;
        Sequence = sequence;
    }

    /// <summary>
    /// Get-only and set only by the full constructor, so an instance built without arguments keeps
    /// Guid.Empty here.
    /// </summary>
    public Guid IngredientId { get; }

    public double Amount { get; set; }

    public int Sequence { get; set; }
}
