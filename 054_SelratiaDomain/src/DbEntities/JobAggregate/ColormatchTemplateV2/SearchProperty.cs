/*
 * Represents one search criterion with a checked flag, a property type id and value, and display
 * texts. Only IsChecked, PropertyTypeId and PropertyValue carry model aliases, and the display
 * label and value are marked transient.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

public class SearchProperty : ModelBase
{
    private bool isChecked;
    private string displayLabel;
    private string propertyTypeId;
    private string propertyValue;
    private string displayValue;

    /// <summary>
    /// Assigns the backing fields directly, so construction does not go through the SetValue calls
    /// the setters use.
    /// </summary>
    public SearchProperty(bool isChecked, string displayLabel, string propertyTypeId, string propertyValue,
        string displayValue)
    {
        this.isChecked = isChecked;
        this.displayLabel = displayLabel;
        this.propertyTypeId = propertyTypeId;
        this.propertyValue = propertyValue;
        this.displayValue = displayValue;
    }

    [ModelProperty(PropertyAlias = "IsCh")]
    public bool IsChecked
    {
        get => isChecked;
        set => SetValue(ref isChecked, value, nameof(IsChecked));
    }

    [Transient]
    public string DisplayLabel
    {
        get => displayLabel;
        set => SetValue(ref displayLabel, value, nameof(DisplayLabel));
    }

    [ModelProperty(PropertyAlias = "PrTyId")]
    public string PropertyTypeId
    {
        get => propertyTypeId;
        set => SetValue(ref propertyTypeId, value, nameof(PropertyTypeId));
    }

    [ModelProperty(PropertyAlias = "PrVa")]
    public string PropertyValue
    {
        get => propertyValue;
        set => SetValue(ref propertyValue, value, nameof(PropertyValue));
    }

    [Transient]
    public string DisplayValue
    {
        get => displayValue;
        set => SetValue(ref displayValue, value, nameof(DisplayValue));
    }
}
