/*
 * Immutable custom property response. It holds the property type id, display name, current value,
 * type enum, the mandatory and private flags, sort order, optional parent id, regex, minimum and
 * maximum as strings, and its enumeration entries.
 */
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.Domain;
using Selratia.Services.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class CustomPropertyResponseDto : ICustomPropertyResponseDto
{
    public CustomPropertyResponseDto(string propertyTypeId, string displayName, string propertyValue,
        BrandAndDesignCustomPropertiesTypeEnum brandAndDesignCustomPropertiesType, bool mandatory, bool @private,
        int sortOrder, string? parentId, string regEx, string minValue, string maxValue,
        IReadOnlyCollection<ICustomPropertyEnumerationResponseDto> propertyEnumerations)
    {
        PropertyTypeId = propertyTypeId;
        DisplayName = displayName;
        PropertyValue = propertyValue;
        BrandAndDesignCustomPropertiesType = brandAndDesignCustomPropertiesType;
        Mandatory = mandatory;
        // The @ prefix lets the C# keyword private serve as the parameter name.
        Private = @private;
        SortOrder = sortOrder;
        // parentId is declared nullable, but ParentId is declared non-nullable, so it can still
        // hold null.
        ParentId = parentId;
        RegEx = regEx;
        MinValue = minValue;
        MaxValue = maxValue;
        // Stored as passed, with no null check and no copy.
        PropertyEnumerations = propertyEnumerations;
    }

    public string PropertyTypeId { get; }
    public string DisplayName { get; }
    public string PropertyValue { get; }
    public BrandAndDesignCustomPropertiesTypeEnum BrandAndDesignCustomPropertiesType { get; }
    public bool Mandatory { get; }
    public bool Private { get; }
    public int SortOrder { get; }
    public string ParentId { get; }
    public string RegEx { get; }
    public string MinValue { get; }
    public string MaxValue { get; }

    [JsonConverter(typeof(ConcreteConverter<CustomPropertyEnumerationResponseDto[]>))]
    public IReadOnlyCollection<ICustomPropertyEnumerationResponseDto> PropertyEnumerations { get; }
}
