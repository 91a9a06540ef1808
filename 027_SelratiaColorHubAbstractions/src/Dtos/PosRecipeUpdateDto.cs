/*
 * Asks for a recipe's SKU to be replaced by NewSku; the parameterless form uses Guid.Empty and an
 * empty SKU.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosRecipeUpdateDto
{
    public PosRecipeUpdateDto() : this(Guid.Empty, "")
    {
    }

    public PosRecipeUpdateDto(Guid id, string newSku)
    {
        Id = id;
        NewSku = newSku;
    }

    public Guid Id { get; set; }
    public string NewSku { get; set; }
}
