/*
 * Holds one assessment property as an immutable trio of type id, display name and string value,
 * all set once in the constructor.
 */
namespace Selratia.Ui.ProductionAssessment.Models;

public class ProductionAssessmentProperty
{
    public ProductionAssessmentProperty(string propertyTypeId, string propertyTypeDisplayName, string value)
    {
        PropertyTypeId = propertyTypeId;
        PropertyTypeDisplayName = propertyTypeDisplayName;
        Value = value;
    }
        
    public string PropertyTypeId { get; }
    public string PropertyTypeDisplayName { get; }
    public string Value { get; }
}
