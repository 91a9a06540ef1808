/*
 * Builds assessment custom properties by pairing a stored value with its property type definition,
 * through three public Create overloads that all end in a new AssessmentCustomProperty. The
 * read-write model and DTO-list overloads go through a private Create that also accepts a missing
 * type. The overload taking a context callback requires a type and asks the callback for the
 * context. For every built property, editability is checked against the current user's write
 * permissions, and enum items are taken from the type's enumerations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentCustomPropertyFactory : IAssessmentCustomPropertyFactory
{
    private IColibriLoggerSingleton logger;
    /// <summary>
    /// Read on every editability check, so the result follows whichever principal is current at
    /// call time.
    /// </summary>
    private IColibriClaimsPrincipalProvider claimsPrincipalProvider;

    public AssessmentCustomPropertyFactory(IColibriLoggerSingleton logger,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    {
        this.logger = logger;
        claimsPrincipalProvider = selratiaClaimsPrincipalProvider;
    }

    public IAssessmentCustomProperty Create(CustomPropertyReadWriteModel property)
    {
        ArgumentNullException.ThrowIfNull(property);
        // The type ID is the lookup key and, with no display label, the fallback name, so a model
        // without one is rejected before anything is built.
        ArgumentNullException.ThrowIfNull(property.Type.PropertyTypeId);
        return Create(
            property.Type.PropertyTypeId,
            property.Type,
            property.PropertyValue); // works with CustomPropertyReadWriteModel
    }

    /// <summary>
    /// Tolerates a null type: the property then gets the ID as label, Text data type, not
    /// mandatory, not editable and no enum items.
    /// </summary>
    private IAssessmentCustomProperty Create(
        string propertyTypeId,
        CustomPropertyTypeReadOnlyModel? propertyType,
        string? propertyValue)
    {
        if(propertyType == null)
            logger.DebugFormat("No property type found for ID '{0}'.", propertyTypeId);

        // For example, ID "X1" with no type gives display name "X1".
        var displayName = propertyType?.DisplayLabel() ?? propertyTypeId;
        // The context argument stays null on this path; only the callback overload fills it.
        return new AssessmentCustomProperty(
            propertyTypeId,
            displayName,
            propertyValue,
            propertyType == null
                ? PropertyDataTypeEnum.Text
                : PropertyDataTypeMapper.MapDomainConstantsToDomainEnums(propertyType.DataType),
            propertyType?.Mandatory ?? false,
            IsCustomPropertyEditable(propertyType),
            null,
            BuildPropertyEnumItems(propertyType, propertyValue));
    }

    /// <summary>
    /// A null DTO collection gives an empty list; otherwise one property is built per DTO, in input
    /// order.
    /// </summary>
    public List<IAssessmentCustomProperty> Create(
        IReadOnlyCollection<PropertyDto>? propertyDtos,
        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties)
    {
        if(propertyDtos == null)
            return [];

        // Types without an ID are dropped. Two types sharing an ID make ToDictionary throw
        // ArgumentException.
        var customPropertiesDictionary = customProperties.Where(p => p.PropertyTypeId != null)
            .ToDictionary(p => p.PropertyTypeId!, p => p);

        // An unknown ID yields a null type from GetValueOrDefault, which sends that DTO down the
        // fallback path.
        return propertyDtos.Select(p =>
            Create(p.PropertyTypeId, customPropertiesDictionary.GetValueOrDefault(p.PropertyTypeId), p.Value))
            .ToList();
    }

    /// <summary>
    /// The callback receives the type's entity list and returns the context stored on the property,
    /// which may be null.
    /// </summary>
    public IAssessmentCustomProperty Create(
        CustomPropertyTypeReadOnlyModel matchingType,
        string? customPropertyValue,
        Func<IReadOnlyCollection<CustomPropertyEntityTypeEnum>, AssessmentCustomPropertyContextEnum?>
            getAssessmentCustomPropertyContextEnum)
    {
        return new AssessmentCustomProperty(
            matchingType.PropertyTypeId,
            matchingType.DisplayLabel(),
            customPropertyValue,
            PropertyDataTypeMapper.MapToDomainEnums(matchingType.DataType),
            matchingType.Mandatory,
            IsCustomPropertyEditable(matchingType),
            getAssessmentCustomPropertyContextEnum(matchingType.Entities),
            BuildPropertyEnumItems(matchingType, customPropertyValue));
    }

    /// <summary>
    /// Editable only if the type lists the Assessment entity and the user holds the matching write
    /// permission. For example, a private type with a user who holds only the public write
    /// permission gives false.
    /// </summary>
    private bool IsCustomPropertyEditable(CustomPropertyTypeReadOnlyModel? propertyType)
    {
        if(propertyType == null || !propertyType.Entities.Any())
            return false;
        // Casting to nullable lets FirstOrDefault return null when Assessment is absent, rather
        // than the enum's default value.
        CustomPropertyEntityTypeEnum? matchingCustomPropertyEntityTypeEnum =
            propertyType.Entities.Cast<CustomPropertyEntityTypeEnum?>()
                .FirstOrDefault(cp => cp == CustomPropertyEntityTypeEnum.Assessment);
        if(matchingCustomPropertyEntityTypeEnum == null)
            return false;

        // Maps Assessment to the constants type that names the public and private write
        // permissions.
        var customPropertiesType =
            Selratia.Domain.Constants.CustomPropertiesType.Map(matchingCustomPropertyEntityTypeEnum
                .Value);
        var claimsPrincipal = claimsPrincipalProvider.ClaimsPrincipal;
        return !propertyType.Private
            ? claimsPrincipal.HasColibriPermission(customPropertiesType.PublicWritePermission)
            : claimsPrincipal.HasColibriPermission(customPropertiesType.PrivateWritePermission);
    }

    /// <summary>
    /// Non-lookup types expose every enumeration, with a null value turned into "". Lookup kinds
    /// expose at most the currently selected entry.
    /// </summary>
    private IEnumerable<AssessmentCustomPropertyEnumItem> BuildPropertyEnumItems(
        CustomPropertyTypeReadOnlyModel? matchingType,
        string? selectedValue)
    {
        if(matchingType == null)
            return Enumerable.Empty<AssessmentCustomPropertyEnumItem>();
        if(!matchingType.IsLookupEnumKind())
            return matchingType.PropertyEnumerations?.Select(pe =>
                new AssessmentCustomPropertyEnumItem(pe.PropertyValue ?? "", pe.DisplayLabel())) ??
                   Enumerable.Empty<AssessmentCustomPropertyEnumItem>();

        // SingleOrDefault throws InvalidOperationException if two enumerations share the selected
        // value.
        var item = matchingType.PropertyEnumerations?
            .SingleOrDefault(pe => pe.PropertyValue == selectedValue);
        // A null or empty selection gives no items, even when an enumeration with that value
        // exists.
        if(!string.IsNullOrEmpty(selectedValue) && item != null)
            return [new AssessmentCustomPropertyEnumItem(item.PropertyValue, item.DisplayLabel())];
        return Enumerable.Empty<AssessmentCustomPropertyEnumItem>();
    }
}
