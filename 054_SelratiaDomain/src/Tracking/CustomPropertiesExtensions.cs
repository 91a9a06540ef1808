/*
 * Converts custom property collections into display models keyed by name, checks a value against
 * its property type, and offers small helpers for date-kind detection, parsing and text row
 * counts. The dictionary and IHasCustomProperties overloads of CreateCustomPropertiesModels turn
 * their input into key/value arrays and pass them to one of two array overloads. Those two differ
 * only in how they read the label and value from a DomainCustomProperty or from a Property.
 * Validate runs the length checks first, then the mandatory check, which fails only when the
 * principal may read or write the property on at least one of its entity types. The TryParse and
 * GetNumberOfTextRows overloads likewise unwrap their argument and pass it to one string-based
 * version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Search;
using Selratia.Localization.Abstractions;
using CustomPropertyTypeReadOnlyModel = Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel;

namespace Selratia.Domain.Tracking;

public static class CustomPropertiesExtensions
{
    public static Dictionary<string, CustomPropertyReadOnlyModel> CreateCustomPropertiesModels(
        this IHasCustomProperties hasCustomProperties)
    {
        return CreateCustomPropertiesModels(hasCustomProperties.CustomProperties);
    }

    public static Dictionary<string, CustomPropertyReadOnlyModel> CreateCustomPropertiesModels(
        this Dictionary<string, DomainCustomProperty> customProperties)
    {
        return CreateCustomPropertiesModels(customProperties.ToArray());
    }

    public static Dictionary<string, CustomPropertyReadOnlyModel> CreateCustomPropertiesModels(
        this Dictionary<string, Property> customProperties)
    {
        return CreateCustomPropertiesModels(customProperties.ToArray());
    }

    /// <summary>
    /// Returns an empty dictionary for a null array and skips blank or whitespace keys. A duplicate
    /// key in the array would make Add throw, which cannot happen when the array comes from a
    /// dictionary. A null value or type still produces an entry, with label "&lt;?&gt;" and an
    /// empty value, so every non-blank key appears in the result.
    /// </summary>
    public static Dictionary<string, CustomPropertyReadOnlyModel> CreateCustomPropertiesModels(
        KeyValuePair<string, DomainCustomProperty>[] customProperties)
    {
        var result = new Dictionary<string, CustomPropertyReadOnlyModel>();

        if (customProperties is null)
        {
            return result;
        }

        foreach (var item in customProperties.Where(static i => !string.IsNullOrWhiteSpace(i.Key)))
        {
            result.Add(item.Key, new CustomPropertyReadOnlyModel(
                item.Value?.Type?.DisplayLabel() ?? "<?>",
                item.Value?.DisplayValue() ?? ""));
        }

        return result;
    }

    /// <summary>
    /// Follows the same rules as the DomainCustomProperty overload, but reads the label and value
    /// as properties of Property instead of calling DisplayLabel() and DisplayValue().
    /// </summary>
    public static Dictionary<string, CustomPropertyReadOnlyModel> CreateCustomPropertiesModels(
        KeyValuePair<string, Property>[] customProperties)
    {
        var result = new Dictionary<string, CustomPropertyReadOnlyModel>();

        if (customProperties is null)
        {
            return result;
        }

        foreach (var item in customProperties.Where(static i => !string.IsNullOrWhiteSpace(i.Key)))
        {
            result.Add(item.Key, new CustomPropertyReadOnlyModel(
                item.Value?.PropertyType?.DisplayLabel ?? "<?>",
                item.Value?.DisplayValue ?? ""));
        }

        return result;
    }

    /// <summary>
    /// Returns the first rule that fails, in this order: too short, too long, then mandatory but
    /// blank. A null type counts as valid. The read-write model receives "" for a null value, so
    /// the length checks never see null.
    /// </summary>
    public static CustomPropertyValidation Validate(
        this CustomPropertyTypeReadOnlyModel type,
        ClaimsPrincipal claimsPrincipal,
        string propertyValue)
    {
        if (type is null)
        {
            return new CustomPropertyValidation(
                IsValid: true,
                Warning: null);
        }

        CustomPropertyReadWriteModel model = new(type, propertyValue ?? "");

        if (model.IsValueTooShort())
        {
            return new CustomPropertyValidation(
                IsValid: false,
                Warning: CreateInvalidPropertyWarning($"{LiteralsResx.TextTooShortMinLength}{model.Type.MinValue}"));
        }

        if (model.IsValueTooLong())
        {
            return new CustomPropertyValidation(
                IsValid: false,
                Warning: CreateInvalidPropertyWarning($"{LiteralsResx.TextTooLongMaxLength}{model.Type.MaxValue}"));
        }

        // Past this check the property is mandatory and the value is null, empty or whitespace.
        if (!type.Mandatory || !string.IsNullOrWhiteSpace(propertyValue))
        {
            return new CustomPropertyValidation(
                IsValid: true,
                Warning: null);
        }

        // A null principal is replaced by an empty one so the permission checks below need no null
        // handling.
        var principal = claimsPrincipal ?? new ClaimsPrincipal();

        // The mandatory warning is raised only for a user who holds the read or write permission
        // matching the type's private or public flag on at least one of its entity types; if none
        // match, the blank value passes. Example: for a private type on two entities, a user with
        // only the public permissions on both reaches the valid result after the loop.
        foreach (var entityType in type.Entities)
        {
            var map = CustomPropertiesType.Map(entityType);
            bool allowed = type.Private
                ? principal.HasColibriPermission(map.PrivateReadPermission) ||
                  principal.HasColibriPermission(map.PrivateWritePermission)
                : principal.HasColibriPermission(map.PublicReadPermission) ||
                  principal.HasColibriPermission(map.PublicWritePermission);

            if (!allowed)
            {
                continue;
            }

            var messageMandatory = string.Format(
                LiteralsResx.Property0IsMandatoryAndMustBeFilled,
                type.DisplayLabel());

            return new CustomPropertyValidation(
                IsValid: false,
                Warning: CreateInvalidPropertyWarning(messageMandatory));
        }

        return new CustomPropertyValidation(
            IsValid: true,
            Warning: null);
    }

    private static ColibriWarning CreateInvalidPropertyWarning(string reason)
    {
        return new ColibriWarning
        {
            Name = LiteralsResx.INVALID,
            Description = reason
        };
    }

    /// <summary>
    /// A null type yields false because its null DataType matches none of the three date kinds.
    /// </summary>
    public static bool IsDateTimeKind(
        this CustomPropertyTypeReadOnlyModel? type)
    {
        return IsDateTimeKind(type?.DataType);
    }

    public static bool IsDateTimeKind(
        CustomPropertyDataTypeEnum? dataTypeEnum)
    {
        return dataTypeEnum == CustomPropertyDataTypeEnum.Date
               || dataTypeEnum == CustomPropertyDataTypeEnum.Time
               || dataTypeEnum == CustomPropertyDataTypeEnum.DateTime;
    }

    public static object? TryParse(
        this CustomPropertyTypeReadOnlyModel? dataType,
        string? propertyValue)
    {
        return TryParse(propertyValue, dataType?.DataType);
    }

    public static object? TryParse(
        string? propertyValue,
        CustomPropertyDataTypeEnum? dataTypeEnum)
    {
        // Returns null for blank input, a null type, or any type other than Date, Time or
        // DateTime. For those three kinds it returns the result of the matching
        // CustomPropertyDateTimeFormat parser as object.
        if (string.IsNullOrWhiteSpace(propertyValue))
        {
            return null;
        }

        if (dataTypeEnum is null)
        {
            return null;
        }

        if (!IsDateTimeKind(dataTypeEnum))
        {
            return null;
        }

        switch (dataTypeEnum)
        {
            case CustomPropertyDataTypeEnum.Text:
            case CustomPropertyDataTypeEnum.File:
            case CustomPropertyDataTypeEnum.Url:
                return null;
            case CustomPropertyDataTypeEnum.Date:
                return CustomPropertyDateTimeFormat.ParseInternalDate(propertyValue);
            case CustomPropertyDataTypeEnum.Time:
                return CustomPropertyDateTimeFormat.ParseInternalTime(propertyValue);
            case CustomPropertyDataTypeEnum.DateTime:
                return CustomPropertyDateTimeFormat.ParseInternalDateTime(propertyValue);
            default:
                throw new ArgumentOutOfRangeException(nameof(dataTypeEnum), dataTypeEnum, @"Unknown date type");
        }
    }

    public static int GetNumberOfTextRows(
        this CustomPropertyReadWriteModel? customPropertyReadWriteModel)
    {
        return GetNumberOfTextRows(customPropertyReadWriteModel?.PropertyValue);
    }

    public static int GetNumberOfTextRows(
        this SearchCustomProperty? searchCustomProperty)
    {
        return GetNumberOfTextRows(searchCustomProperty?.PropertyValue);
    }

    public static int GetNumberOfTextRows(
        string? text)
    {
        // Counts only '\n', so "a\nb" and "a\r\nb" both give 2, a trailing newline adds a row
        // ("a\n" gives 2), and null or "" gives 1.
        return (text?.Count(static i => i == '\n') ?? 0) + 1;
    }
}

/// <summary>
/// Result of Validate: Warning is null whenever IsValid is true and set whenever it is false.
/// </summary>
public record CustomPropertyValidation(
    bool IsValid,
    ColibriWarning? Warning);
