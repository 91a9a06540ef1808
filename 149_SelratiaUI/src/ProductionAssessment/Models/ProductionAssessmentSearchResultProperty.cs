/*
 * Holds one search result property as an immutable type id, display name and value. The value is
 * typed as object, so it can carry any kind of value rather than only a string.
 */
namespace Selratia.Ui.ProductionAssessment.Models;

public class ProductionAssessmentSearchResultProperty
{
    public ProductionAssessmentSearchResultProperty(string propertyTypeId, string propertyTypeDisplayName, object value)
    {
        PropertyTypeId = propertyTypeId;
        PropertyTypeDisplayName = propertyTypeDisplayName;
        Value = value;
    }
        
    public string PropertyTypeId { get; }
    public string PropertyTypeDisplayName { get; }
    public object Value { get; }
}
