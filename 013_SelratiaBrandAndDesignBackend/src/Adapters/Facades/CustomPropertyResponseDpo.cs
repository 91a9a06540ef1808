/*
 * Immutable custom property response. It carries the type id, display and stored value, data type,
 * flags, sort order, parent id, validation regex, min and max strings, and optional enumeration
 * choices.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class CustomPropertyResponseDpo(
    string propertyTypeId, 
    string displayName, 
    string propertyValue, 
    BrandAndDesignCustomPropertiesTypeEnum brandAndDesignCustomPropertiesType, 
    bool mandatory, bool @private, 
    int sortOrder, 
    string parentId, 
    string regEx,
    string minValue,
    string maxValue,
    IEnumerable<ICustomPropertyEnumerationResponseDto> propertyEnumerations
    ) : ICustomPropertyResponseDto
{
    public string PropertyTypeId { get; } = propertyTypeId;
    public string DisplayName { get; } = displayName;
    public string PropertyValue { get; } = propertyValue;
    public BrandAndDesignCustomPropertiesTypeEnum BrandAndDesignCustomPropertiesType { get; } = brandAndDesignCustomPropertiesType;
    public bool Mandatory { get; } = mandatory;
    /// <summary>
    /// The @ prefix lets the C# keyword private serve as a parameter name.
    /// </summary>
    public bool Private { get; } = @private;
    public int SortOrder { get; } = sortOrder;
    public string ParentId { get; } = parentId;
    public string RegEx { get; } = regEx;
    public string MinValue { get; } = minValue;
    public string MaxValue { get; } = maxValue;
    /// <summary>
    /// ToArray takes a snapshot when the object is constructed, so later changes to the source
    /// sequence are not seen, and a lazy sequence is enumerated only once. A null argument yields
    /// null rather than an empty array.
    /// </summary>
    public IReadOnlyCollection<ICustomPropertyEnumerationResponseDto>? PropertyEnumerations { get; } = propertyEnumerations?.ToArray();
}
