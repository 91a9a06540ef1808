/*
 * Describes a produced recipe by id, name, optional total amount, a required creation date and
 * optional modification info.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ProducedRecipeDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public double? TotalAmount { get; set; }
    public DateTime CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? UserModified { get; set; }
}
