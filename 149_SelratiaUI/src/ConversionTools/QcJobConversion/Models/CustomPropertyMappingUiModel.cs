/*
 * Represents one row of a custom property mapping: a required old property type within a category,
 * paired with an optional new type that can be set or cleared. The id and the display texts are
 * computed from these on every read.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;
using static Selratia.Framework.Architecture.Check;

namespace Selratia.Ui.ConversionTools.QcJobConversion.Models;

public class CustomPropertyMappingUiModel
{
    private readonly CustomPropertyMappingUiModelCategory category;
    private readonly Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel oldType;
    private Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel optionalNewType;

    public CustomPropertyMappingUiModel(
        CustomPropertyMappingUiModelCategory category,
        Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel oldType,
        Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel optionalNewType)
    {
        // The old type is required; the new type may be null, meaning no mapping has been chosen
        // yet.
        ArgumentNullCheck(oldType, nameof(oldType), ".ctor");

        this.category = category;
        this.oldType = oldType;
        this.optionalNewType = optionalNewType;
    }
    
    public CustomPropertyMappingUiModelCategoryEnum CategoryEnum => category.CategoryEnum;
    public string CategoryDisplayName => category.DisplayName;
    /// <summary>
    /// Concatenates the enum name and the old type id, e.g. category Job with id abc gives Jobabc,
    /// so the same old type in two categories yields two ids.
    /// </summary>
    public string Id => this.CategoryEnum + this.OldCustomPropertyTypeId;
    public string OldCustomPropertyTypeId => this.oldType.PropertyTypeId;
    public string OldCustomPropertyTypeDisplayName => oldType.DisplayLabel();
    /// <summary>
    /// Both new-type members return null while no new type is set.
    /// </summary>
    public string NewCustomPropertyTypeId => optionalNewType?.PropertyTypeId;
    public string NewCustomPropertyTypeDisplayName => optionalNewType?.DisplayLabel();

    /// <summary>
    /// Passing null here has the same effect as ClearNewPropertyType.
    /// </summary>
    public void SetNewPropertyType(Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel propertyType)
    {
        optionalNewType = propertyType;
    }

    public void ClearNewPropertyType()
    {
        this.optionalNewType = null;
    }
}
