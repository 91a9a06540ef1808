/*
 * Wraps a custom property so it can be used as a search criterion, with a checked flag and change
 * notification. Every constructor ends in the JSON constructor, which stores the type id, model,
 * value and flag. The implicit operators build an unchecked instance from the various domain
 * custom-property types. PropertyValue writes through to the wrapped Model, and PropertyTypeId
 * prefers the model's type id over the stored one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.Search;

public class SearchCustomProperty : INotifyPropertyChanged
{
    public SearchCustomProperty() : this(null, false)
    {
    }

    public SearchCustomProperty(CustomPropertyReadWriteModel? model, bool isChecked)
        : this(model?.Type?.PropertyTypeId, model, model?.PropertyValue, isChecked)
    {
    }

    /// <summary>
    /// The type id comes from the property even when PropertyType is null, in which case Model is
    /// null. The model gets an empty string for a null value, while PropertyValue keeps the null.
    /// </summary>
    public SearchCustomProperty(Property property)
        : this(property.PropertyTypeId, property.PropertyType == null
                ? null
                : new CustomPropertyReadWriteModel(
                    property.PropertyType.ToReadOnly(null, null),
                    property.PropertyValue ?? string.Empty),
            property.PropertyValue, property.IsChecked
        )
    {
    }

    public SearchCustomProperty(
        CustomPropertyTypeReadOnlyModel? customPropertyTypeReadOnlyModel,
        string? propertyValue, bool isChecked)
        : this(customPropertyTypeReadOnlyModel?.PropertyTypeId,
            customPropertyTypeReadOnlyModel == null
                ? null
                : new CustomPropertyReadWriteModel(customPropertyTypeReadOnlyModel,
                    propertyValue ?? string.Empty), propertyValue, isChecked)
    {
    }

    /// <summary>
    /// The source's Model reference is passed on, so both instances share one model, and a value
    /// set on either writes into it. A source with no Model gives a null type id here.
    /// </summary>
    public SearchCustomProperty(SearchCustomProperty? newSearchCustomProperty)
        : this(newSearchCustomProperty?.Model, newSearchCustomProperty?.IsChecked ?? false)
    {
    }

    /// <summary>
    /// Model is assigned before PropertyValue so the setter can write through. If propertyValue is
    /// null it equals the unset field, so the setter returns early and the model's value is left
    /// alone.
    /// </summary>
    [JsonConstructor]
    public SearchCustomProperty(string? propertyTypeId, CustomPropertyReadWriteModel? model, string? propertyValue,
        bool isChecked)
    {
        PropertyTypeId = propertyTypeId;
        Model = model;
        PropertyValue = propertyValue;
        IsChecked = isChecked;
    }

    /// <summary>
    /// A null argument gives an unchecked instance with no Model.
    /// </summary>
    public static implicit operator SearchCustomProperty(
        ColorQualityJobMeasurementDomainCustomProperty? model)
    {
        return new SearchCustomProperty(model?.CustomPropertyReadWriteModel, false);
    }

    public static implicit operator SearchCustomProperty(
        ColorQualityDomainCustomProperty? model)
    {
        return new SearchCustomProperty(model?.CustomPropertyReadWriteModel, false);
    }

    public static implicit operator SearchCustomProperty(
        DomainCustomProperty model)
    {
        return new SearchCustomProperty(model.CustomPropertyReadWriteModel);
    }

    public static implicit operator SearchCustomProperty(CustomPropertyReadWriteModel model)
    {
        ArgumentNullException.ThrowIfNull(model);
        return new SearchCustomProperty(model, false);
    }

    public bool IsChecked
    {
        get => isChecked;
        set
        {
            if (!SetField(ref isChecked, value)) return;
        }
    }

    public string? DisplayValue => Model?.DisplayValue();

    public string? PropertyValue
    {
        get => propertyValue;
        set
        {
            // Checking for equality first means an unchanged value neither touches the model nor
            // raises PropertyChanged.
            if (EqualityComparer<string?>.Default.Equals(propertyValue, value)) return;
            propertyValue = value;

            if (Model != null)
            {
                // The model is given an empty string in place of null, while this instance keeps
                // the null.
                Model.PropertyValue = value ?? string.Empty;
            }

            OnPropertyChanged();
        }
    }

    public string? PropertyTypeId
    {
        // The stored id is only returned while Model or its Type is null.
        get => Type?.PropertyTypeId ?? propertyTypeId;
        set => propertyTypeId = value;
    }

    public CustomPropertyReadWriteModel? Model { get; set; }

    public CustomPropertyTypeReadOnlyModel? Type => Model?.Type;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    private bool isChecked;
    private string? propertyValue;
    private string? propertyTypeId;
}

public static class SearchCustomPropertyExtensions
{
    public static List<SearchCustomProperty> Convert(this IEnumerable<CustomPropertyReadWriteModel> models)
    {
        // Each result gets a new model built from the source's Type, so it does not share the
        // source model. All results are unchecked.
        return models.Select(model => new SearchCustomProperty(model.Type, model.PropertyValue, false)).ToList();
    }
}
