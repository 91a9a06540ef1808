/*
 * Extension methods that prepare an entity's custom properties for display and validation. Each
 * public entry point first passes the properties through a user-group filter
 * (RemoveFilteredByUserGroup). The ordered variants also sort them by property type SortOrder and
 * then DefaultLabel before filtering. The result is then used in one of three ways: wrapped as
 * SearchCustomProperty, returned as the concrete property type, or validated against the current
 * claims principal. Validation produces either invalid-property tuples, a yes/no answer, or a list
 * of warnings.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;

namespace Selratia.Domain.Extensions.Domain;

public static class EntityWithCustomPropertyRelationExtension
{
    /// <summary>
    /// Sorts the properties, then drops those whose type fails the user-group check, then wraps
    /// each one. Properties without a PropertyType sort first because their keys are null.
    /// </summary>
    public static IEnumerable<SearchCustomProperty> GetSearchCustomPropertiesOrdered(this IEntityWithCustomPropertyRelation entity, ICustomPropertyBizService customPropertyBizService)
    {
        // ToList builds a new list, so the in-place RemoveAll in the filter never touches
        // entity.Properties. Example: keys (2,"A"), (1,"B"), (1,"A") come out as (1,"A"), (1,"B"),
        // (2,"A").
        var properties = RemoveFilteredByUserGroup((from i in entity.Properties
            orderby i.PropertyType?.SortOrder, i.PropertyType?.DefaultLabel
            select i).ToList(), customPropertyBizService);

        return from i in properties
            select new SearchCustomProperty(i);
    }


    /// <summary>
    /// Same ordering and filtering as the Property overload. Each remaining domain property is
    /// wrapped from its Type and PropertyValue with the flag false.
    /// </summary>
    public static IEnumerable<SearchCustomProperty> GetSearchCustomPropertiesOrdered(this JobMeasurement entity, ICustomPropertyBizService customPropertyBizService)
    {
        var filteredSource = RemoveFilteredByUserGroup((from i in entity.DomainCustomProperties
            orderby i.Type?.SortOrder, i.Type?.DefaultLabel
            select i).ToList(), customPropertyBizService);

        return from i in filteredSource
            select new SearchCustomProperty(i.Type, i.PropertyValue, false);
    }

    public static IEnumerable<SearchCustomProperty> GetSearchCustomPropertiesOrdered(this ColorQuality entity, ICustomPropertyBizService customPropertyBizService)
    {
        var filteredSource = RemoveFilteredByUserGroup((from i in entity.DomainCustomProperties
            orderby i.Type?.SortOrder, i.Type?.DefaultLabel
            select i).ToList(), customPropertyBizService);

        return from i in filteredSource
            select new SearchCustomProperty(i.Type, i.PropertyValue, false);
    }

    public static IEnumerable<Property> GetPropertiesOrdered(this IEntityWithCustomPropertyRelation entity, ICustomPropertyBizService customPropertyBizService)
    {
        return RemoveFilteredByUserGroup((from i in entity.Properties
            orderby i.PropertyType?.SortOrder, i.PropertyType?.DefaultLabel
            select i).ToList(), customPropertyBizService);
    }

    /// <summary>
    /// The filter returns the base type, so IgnoringCast converts the list back to the
    /// job-measurement property type.
    /// </summary>
    public static IEnumerable<ColorQualityJobMeasurementDomainCustomProperty> GetPropertiesOrdered(this JobMeasurement entity, ICustomPropertyBizService customPropertyBizService)
    {
        return RemoveFilteredByUserGroup((from i in entity.DomainCustomProperties
            orderby i.Type?.SortOrder, i.Type?.DefaultLabel
            select i).ToList(), customPropertyBizService).IgnoringCast<ColorQualityJobMeasurementDomainCustomProperty>();
    }

    public static IEnumerable<ColorQualityDomainCustomProperty> GetPropertiesOrdered(this ColorQuality entity, ICustomPropertyBizService customPropertyBizService)
    {
        return RemoveFilteredByUserGroup((from i in entity.DomainCustomProperties
            orderby i.Type?.SortOrder, i.Type?.DefaultLabel
            select i).ToList(), customPropertyBizService).IgnoringCast<ColorQualityDomainCustomProperty>();
    }



    /// <summary>
    /// Runs the full validation and checks for zero failures. An entity with no properties, or with
    /// every property filtered out, counts as valid.
    /// </summary>
    public static bool AreAllCustomPropertiesValid(this ColorQuality colorQuality, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, ICustomPropertyBizService customPropertyBizService)
    {
        return colorQuality.GetInvalidProperties(colibriClaimsPrincipalProvider, customPropertyBizService).Count == 0;
    }


    public static bool AreAllCustomPropertiesValid(this JobMeasurement jobMeasurement, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, ICustomPropertyBizService customPropertyBizService)
    {
        return jobMeasurement.GetInvalidProperties(colibriClaimsPrincipalProvider, customPropertyBizService).Count == 0;
    }

    /// <summary>
    /// No ordering here: invalid properties keep their order from DomainCustomProperties. Only
    /// properties that pass the user-group filter are validated, each once, against the provider's
    /// current ClaimsPrincipal.
    /// </summary>
    public static List<(ColorQualityDomainCustomProperty, CustomPropertyValidation)> GetInvalidProperties(this ColorQuality colorQuality, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, ICustomPropertyBizService customPropertyBizService)
    {
        return (from i in (from p in RemoveFilteredByUserGroup(colorQuality.DomainCustomProperties.ToList<ColorQualityDomainCustomProperty>(), customPropertyBizService).ToList()
            select new
            {
                // The cast cannot fail because the filter only returns objects taken from the
                // ColorQualityDomainCustomProperty list above.
                Property = (ColorQualityDomainCustomProperty)p,
                Validation = p.Validate(colibriClaimsPrincipalProvider.ClaimsPrincipal)
            }).ToList()
            where !i.Validation.IsValid
            select (i.Property, i.Validation)).ToList();
    }

    public static List<(ColorQualityJobMeasurementDomainCustomProperty, CustomPropertyValidation)> GetInvalidProperties(this JobMeasurement jobMeasurement, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, ICustomPropertyBizService customPropertyBizService)
    {
        return (from i in (from p in RemoveFilteredByUserGroup(jobMeasurement.DomainCustomProperties.ToList<ColorQualityJobMeasurementDomainCustomProperty>(), customPropertyBizService).ToList()
            select new
            {
                Property = (ColorQualityJobMeasurementDomainCustomProperty)p,
                Validation = p.Validate(colibriClaimsPrincipalProvider.ClaimsPrincipal)
            }).ToList()
            where !i.Validation.IsValid
            select (i.Property, i.Validation)).ToList();
    }

    /// <summary>
    /// A failed validation without a warning contributes an empty ColibriWarning. This keeps one
    /// warning per invalid property.
    /// </summary>
    public static List<ColibriWarning> GetInvalidPropertiesAsWarnings(this JobMeasurement jobMeasurement, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, ICustomPropertyBizService customPropertyBizService)
    {
        return (from i in GetInvalidProperties(jobMeasurement, colibriClaimsPrincipalProvider, customPropertyBizService)
            select i.Item2.Warning ?? new ColibriWarning()).ToList();
    }

    public static List<ColibriWarning> GetInvalidPropertiesAsWarnings(this ColorQuality colorQuality, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, ICustomPropertyBizService customPropertyBizService)
    {
        return (from p in GetInvalidProperties(colorQuality, colibriClaimsPrincipalProvider, customPropertyBizService)
            select p.Item2.Warning ?? new ColibriWarning()).ToList();
    }

    /// <summary>
    /// Passes the optional principal, which may be null, straight to the property's Validate call.
    /// </summary>
    public static CustomPropertyValidation Validate(this ColorQualityDomainCustomPropertyBase colorQualityDomainCustomPropertyBase, ClaimsPrincipal? claimsPrincipal)
    {
        return colorQualityDomainCustomPropertyBase.Validate(claimsPrincipal);
    }

    /// <summary>
    /// Mutates and returns the list it was given. Callers therefore pass a fresh ToList copy. The
    /// check makes one HasValidUserGroup call per property and cannot be cancelled.
    /// </summary>
    private static List<Property> RemoveFilteredByUserGroup(List<Property> properties, ICustomPropertyBizService customPropertyBizService)
    {
        properties.RemoveAll(property => !customPropertyBizService.HasValidUserGroup(property.PropertyTypeId, CancellationToken.None));
        return properties;
    }

    /// <summary>
    /// Builds a new list instead of mutating the input. A null PropertyTypeId is checked as an
    /// empty string.
    /// </summary>
    private static List<ColorQualityDomainCustomPropertyBase> RemoveFilteredByUserGroup(IEnumerable<ColorQualityDomainCustomPropertyBase> properties, ICustomPropertyBizService customPropertyBizService)
    {
        return properties.Where(property => customPropertyBizService.HasValidUserGroup(property.PropertyTypeId ?? "", CancellationToken.None)).ToList();
    }
}
