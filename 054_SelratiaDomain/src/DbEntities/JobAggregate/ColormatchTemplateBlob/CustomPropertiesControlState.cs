using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Holds the on/off flag and the element states of the custom properties panel; the two lists hold property names, saved with the recipe
/// template blob. The short aliases are the stored keys.
/// </summary>
public class CustomPropertiesControlState : ModelBase
{
    private bool isCustomPropertiesControlEnabled;
    private string listOfHiddenProperties;
    private string listOfVisibleMandatoryProperties;

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "IsCuPrCoEn")]
    public bool IsCustomPropertiesControlEnabled
    {
        get => isCustomPropertiesControlEnabled;
        set => SetValuePersistent(ref isCustomPropertiesControlEnabled, value);
    }

    [ModelProperty(PropertyAlias = "LiOfHiPr")]
    public string ListOfHiddenProperties
    {
        get => listOfHiddenProperties;
        set => SetValuePersistent(ref listOfHiddenProperties, value);
    }

    [ModelProperty(PropertyAlias = "LiOfViMaPr")]
    public string ListOfVisibleMandatoryProperties
    {
        get => listOfVisibleMandatoryProperties;
        set => SetValuePersistent(ref listOfVisibleMandatoryProperties, value);
    }
}
