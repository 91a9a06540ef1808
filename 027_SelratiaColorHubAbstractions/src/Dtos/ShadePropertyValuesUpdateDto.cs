/*
 * Batches changes to shade property values; each entry names a shade alias, a shade color and a
 * property type by string id, plus the new value.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class ShadePropertyTypeChangedDataObject(
    string shadeAliasId,
    string shadeColorId,
    string shadePropertyTypeId,
    string shadePropertyValue)
{
    public string ShadeAliasId { get; set; } = shadeAliasId;

    public string ShadeColorId { get; set; } = shadeColorId;

    public string ShadePropertyTypeId { get; set; } = shadePropertyTypeId;

    public string? ShadePropertyValue { get; set; } = shadePropertyValue;
}

public class ShadePropertyValuesUpdateDto
{
    /// <summary>
    /// Starts as an empty array, so an update with no changes has zero entries rather than null.
    /// </summary>
    public ShadePropertyTypeChangedDataObject[] ShadeProperties { get; set; } = [];
}
