/*
 * An id, display name and value triple, all strings, used in requests, results and search hits.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class PropertyDto
{
    /// <summary>
    /// Chains to the full constructor with empty strings, so new PropertyDto() starts with no null
    /// fields.
    /// </summary>
    public PropertyDto() : this("", "", "") { }

    public PropertyDto(string propertyTypeId, string propertyTypeDisplayName, string value)
    {
        PropertyTypeId = propertyTypeId;
        PropertyTypeDisplayName = propertyTypeDisplayName;
        Value = value;
    }

    public string PropertyTypeId { get; set; }
    public string PropertyTypeDisplayName { get; set; }
    public string Value { get; set; }
}
