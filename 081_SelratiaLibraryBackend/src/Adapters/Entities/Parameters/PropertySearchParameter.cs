/*
 * Pairs a custom property type identifier with the value to match; either may be null and both are
 * stored unchanged.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Parameters;

public class PropertySearchParameter
{
    public PropertySearchParameter(string? propertyTypeId, string? propertyValue)
    {
        this.PropertyTypeId = propertyTypeId;
        this.PropertyValue = propertyValue;
    }

    public string? PropertyTypeId { get; }
    public string? PropertyValue { get; }
}
