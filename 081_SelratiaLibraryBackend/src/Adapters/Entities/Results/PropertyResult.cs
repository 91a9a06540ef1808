/*
 * Pairs a property type id with the value stored for it.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class PropertyResult
{
    public string PropertyTypeId {  get; set; }
    public string PropertyValue { get; set; }
}
