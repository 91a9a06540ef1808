/*
 * Carries only a product template's id and name, without the detail fields.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ProductTemplateHeaderDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
}
