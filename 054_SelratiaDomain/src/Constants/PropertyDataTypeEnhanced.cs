/*
 * Wraps each PropertyDataType value in one shared object that adds a localized display name, kind
 * checks and a mapping to CustomPropertyDataTypeEnum. The private constructor registers every
 * instance in a static dictionary while the static fields initialize, and the lookup methods and
 * AllDataTypes read from that dictionary. Because the constructor is private, the fourteen
 * declared fields are the only instances that exist.
 */
using System;
using System.Collections.Generic;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class PropertyDataTypeEnhanced
{
    /// <summary>
    /// Registering here relies on Dictionary being initialized before the instance fields.
    /// Dictionary.Add throws on a repeated PropertyDataType, which would fail the type's static
    /// initialization.
    /// </summary>
    private PropertyDataTypeEnhanced(PropertyDataType dataType, Func<string> displayNameDelegate)
    {
        DataType = dataType;
        DisplayNameDelegate = displayNameDelegate;
        Dictionary.Add(dataType, this);
    }

    /// <summary>
    /// Called on every DisplayName read rather than once at construction, so the text is taken from
    /// LiteralsResx at the moment of each access.
    /// </summary>
    private Func<string> DisplayNameDelegate { get; }

    public string DisplayName => DisplayNameDelegate();
    public PropertyDataType DataType { get; }

    public bool IsNormalEnumKind => DataType is PropertyDataType.ENUM or PropertyDataType.RADIO_ENUM;
    public bool IsLookupEnumKind => DataType is PropertyDataType.LookupEnum;
    public bool IsDateTimeKind => DataType is PropertyDataType.DATE or PropertyDataType.TIME or PropertyDataType.DATETIME;

    /// <summary>
    /// Must stay declared above the instance fields because static initializers run in textual
    /// order. Moved below them, it would still be null when the first constructor runs.
    /// </summary>
    private static readonly Dictionary<PropertyDataType, PropertyDataTypeEnhanced> Dictionary = [];
    public static readonly PropertyDataTypeEnhanced Integer = new(PropertyDataType.INTEGER, () => LiteralsResx.Integer);
    public static readonly PropertyDataTypeEnhanced Real = new(PropertyDataType.REAL, () => LiteralsResx.RealNumber);
    public static readonly PropertyDataTypeEnhanced String = new(PropertyDataType.STRING, () => LiteralsResx.String);
    public static readonly PropertyDataTypeEnhanced Date = new(PropertyDataType.DATE, () => LiteralsResx.DATE);
    public static readonly PropertyDataTypeEnhanced Time = new(PropertyDataType.TIME, () => LiteralsResx.Time);
    public static readonly PropertyDataTypeEnhanced DateTime = new(PropertyDataType.DATETIME, () => LiteralsResx.DateTime);
    public static readonly PropertyDataTypeEnhanced Enum = new(PropertyDataType.ENUM, () => LiteralsResx.Enumeration);
    public static readonly PropertyDataTypeEnhanced Url = new(PropertyDataType.URL, () => LiteralsResx.Url);
    public static readonly PropertyDataTypeEnhanced RadioEnum = new(PropertyDataType.RADIO_ENUM, () => LiteralsResx.RadioEnumeration);
    public static readonly PropertyDataTypeEnhanced ReadonlyString = new(PropertyDataType.READONLY_STRING, () => LiteralsResx.ReadonlyString);
    public static readonly PropertyDataTypeEnhanced Bool = new(PropertyDataType.BOOL, () => LiteralsResx.Bool);
    public static readonly PropertyDataTypeEnhanced File = new(PropertyDataType.File, () => LiteralsResx.File);
    public static readonly PropertyDataTypeEnhanced LookupEnum = new(PropertyDataType.LookupEnum, () => LiteralsResx.LookupEnum);
    public static readonly PropertyDataTypeEnhanced Text = new(PropertyDataType.Text, () => LiteralsResx.Text);

    /// <summary>
    /// Returns the dictionary's live values view. Dictionary makes no ordering promise, so callers
    /// should not depend on declaration order.
    /// </summary>
    public static IReadOnlyCollection<PropertyDataTypeEnhanced> AllDataTypes => Dictionary.Values;

    /// <summary>
    /// Returns null for a PropertyDataType that has no declared instance.
    /// </summary>
    public static PropertyDataTypeEnhanced? FromEnum(PropertyDataType dataType)
    {
        if (!Dictionary.TryGetValue(dataType, out var enhanced)) return null;
        return enhanced;
    }

    /// <summary>
    /// Falls back to Integer for any unregistered value instead of returning null.
    /// </summary>
    public static PropertyDataTypeEnhanced FromEnumOrDefault(PropertyDataType dataType)
    {
        if (!Dictionary.TryGetValue(dataType, out var enhanced)) return Default();
        return enhanced;
    }

    private static PropertyDataTypeEnhanced Default()
    {
        return Integer;
    }

    public CustomPropertyDataTypeEnum GetCustomPropertyDataTypeEnum()
    {
        // Has one arm for each of the fourteen declared instances, so the throwing arm is reached
        // only if a new instance is added without a matching arm here.
        return DataType switch
        {
            PropertyDataType.BOOL => CustomPropertyDataTypeEnum.Bool,
            PropertyDataType.DATE => CustomPropertyDataTypeEnum.Date,
            PropertyDataType.DATETIME => CustomPropertyDataTypeEnum.DateTime,
            PropertyDataType.ENUM => CustomPropertyDataTypeEnum.Enum,
            PropertyDataType.INTEGER => CustomPropertyDataTypeEnum.Integer,
            PropertyDataType.LookupEnum => CustomPropertyDataTypeEnum.LookupEnum,
            PropertyDataType.READONLY_STRING => CustomPropertyDataTypeEnum.ReadOnlyString,
            PropertyDataType.REAL => CustomPropertyDataTypeEnum.Real,
            PropertyDataType.RADIO_ENUM => CustomPropertyDataTypeEnum.RadioEnum,
            PropertyDataType.STRING => CustomPropertyDataTypeEnum.String,
            PropertyDataType.TIME => CustomPropertyDataTypeEnum.Time,
            PropertyDataType.URL => CustomPropertyDataTypeEnum.Url,
            PropertyDataType.File => CustomPropertyDataTypeEnum.File,
            PropertyDataType.Text => CustomPropertyDataTypeEnum.Text,
            _ => throw new ArgumentOutOfRangeException(nameof(DataType), DataType, DataType.ToString())
        };
    }
}
