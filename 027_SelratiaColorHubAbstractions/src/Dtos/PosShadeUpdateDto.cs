/*
 * Asks for a shade's SKU to be replaced by NewSku; the parameterless form uses Guid.Empty and an
 * empty SKU.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosShadeUpdateDto
{
    public PosShadeUpdateDto() : this(Guid.Empty, "")
    {
    }

    public PosShadeUpdateDto(Guid id, string newSku)
    {
        Id = id;
        NewSku = newSku;
    }

    public Guid Id { get; set; }
    public string NewSku { get; set; }
}
