/*
 * Wraps one selectable custom property type together with the enum of its category, and exposes
 * its id and display label for the selection list.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Framework.Architecture;

namespace Selratia.Ui.ConversionTools.QcJobConversion.Models;

public class CustomPropertySelectionUiModel
{
    private readonly Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel type;

    public CustomPropertySelectionUiModel(
        CustomPropertyMappingUiModelCategory category,
        Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel type)
    {
        // Both arguments are required; only the category's enum is kept, not the category object.
        Check.ArgumentNullCheck(category, nameof(category), ".ctor");
        Check.ArgumentNullCheck(type, nameof(type), ".ctor");

        this.CategoryEnum = category.CategoryEnum;
        this.type = type;
    }

    public CustomPropertyMappingUiModelCategoryEnum CategoryEnum { get; }
    public string CustomPropertyTypeId => this.type.PropertyTypeId;
    public string CustomPropertyTypeDisplayName => this.type.DisplayLabel();

    /// <summary>
    /// Gives back the wrapped type object itself, which the id and label members expose only in
    /// part.
    /// </summary>
    public Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel GetPropertyType()
    {
        return type;
    }
}
