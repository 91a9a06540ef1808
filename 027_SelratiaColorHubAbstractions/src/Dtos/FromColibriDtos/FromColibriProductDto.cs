/*
 * Describes a product by its template oid, template name, product name and ingredient list, all
 * set once in the constructor.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriProductDto(
    Guid productTemplateOid,
    IList<FromColibriIngredientDto> ingredients,
    string name,
    string templateName)
{
    public Guid ProductTemplateOid { get; } = productTemplateOid;
    public IList<FromColibriIngredientDto> Ingredients { get; } = ingredients;
    public string Name { get; } = name;
    public string TemplateName { get; } = templateName;
}
