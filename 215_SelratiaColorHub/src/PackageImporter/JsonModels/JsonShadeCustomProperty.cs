/*
 * Pairs a property-type id with a value, both strings, and maps one-to-one onto
 * ShadeCustomProperty and its API DTO.
 */
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonShadeCustomProperty
    {
        public JsonShadeCustomProperty(string propertyTypeId, string value)
        {
            PropertyTypeId = propertyTypeId;
            Value = value;
        }

        public string PropertyTypeId { get; set; }
        public string Value { get; set; }
    }
}
