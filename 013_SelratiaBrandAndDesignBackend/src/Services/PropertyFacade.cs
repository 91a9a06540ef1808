/*
 * Builds custom-property response objects for brands and brand items, and lists the property types
 * the current user may see. Definitions come from the backend provider. The user groups allowed
 * for each property type are fetched in one call covering all types. A property is kept only when
 * the current principal's group claims share a group with its allowed groups, or when the type has
 * no groups. Map turns definition DTOs into response objects and drops any definition that lacks
 * an ID or a display name.
 */
using System.Security.Claims;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;
using Microsoft.Extensions.Logging;

// ReSharper disable PossibleMultipleEnumeration

namespace Selratia.BrandAndDesign.Backend.Services;

public class PropertyFacade
{
    /// <summary>
    /// Supplies the principal whose group claims decide visibility in ThePropertyIsAllowedAsync.
    /// </summary>
    private readonly IColibriPrincipalProvider claimsPrincipalProvider;
    private readonly ISelratiaLibraryBackendProvider backendProvider;
    private readonly ILogger<PropertyFacade> logger;

    public PropertyFacade(IColibriPrincipalProvider claimsPrincipalProvider, ILogger<PropertyFacade> logger, ISelratiaLibraryBackendProvider backendProvider)
    {
        this.claimsPrincipalProvider = claimsPrincipalProvider;
        this.logger = logger;
        this.backendProvider = backendProvider;
    }

    /// <summary>
    /// Loads the brand property definitions and passes them to the shared GetPropertiesAsync path.
    /// The result is keyed by each brand's oid.
    /// </summary>
    public async Task<Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>>> GetBrandPropertiesAsync(IReadOnlyCollection<AbstractBrand> abstractBrands, CancellationToken cancellationToken)
    {
        var types = await backendProvider.GetBrandCustomPropertiesDefinitionsAsync();
        return await GetPropertiesAsync(abstractBrands, types, cancellationToken);
    }

    /// <summary>
    /// Lists the brand property types the user may see. Each entry carries its definition's default
    /// value as its value, not an entity's value.
    /// </summary>
    public async Task<IReadOnlyCollection<ICustomPropertyResponseDto>> GetBrandPropertyTypesAsync(CancellationToken ct)
    {
        var types = await backendProvider.GetBrandCustomPropertiesDefinitionsAsync();
        var retVal = new List<ICustomPropertyResponseDto>();

        // Get groups for all property types
        var groupsPerType = await backendProvider.GetUserGroupsByPropertyTypesAsync(types.Select(i=> i.PropertyTypeId ?? "").ToArray());

        foreach (var customPropertyTypeDefinitionDto in types)
        {
            // A type with no entry in the lookup gets an empty array, which
            // ThePropertyIsAllowedAsync treats as open to everyone. A null ID is looked up under
            // an empty string, matching the keys that were requested.
            var propertyGroups = groupsPerType.TryGetValue(customPropertyTypeDefinitionDto.PropertyTypeId ?? "", out var groups) ? groups : [];

            if (await ThePropertyIsAllowedAsync(customPropertyTypeDefinitionDto.PropertyTypeId, propertyGroups, ct))
            {
                var customPropertyDefinitionDto = Map(customPropertyTypeDefinitionDto, customPropertyTypeDefinitionDto.DefaultValue);

                if (customPropertyDefinitionDto is not null)
                {
                    retVal.Add(customPropertyDefinitionDto);
                }
            }
        }

        return retVal;
    }

    /// <summary>
    /// Same path as GetBrandPropertiesAsync, but it uses the brand-item definitions.
    /// </summary>
    public async Task<Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>>> GetBrandItemPropertiesAsync(IReadOnlyCollection<BrandItem> brandItems, CancellationToken ct = default)
    {
        var types = await backendProvider.GetBrandItemCustomPropertiesDefinitionsAsync();
        return await GetPropertiesAsync(brandItems, types, ct);
    }

    /// <summary>
    /// Mirrors GetBrandPropertyTypesAsync, but it uses the brand-item definitions.
    /// </summary>
    public async Task<IReadOnlyCollection<ICustomPropertyResponseDto>> GetBrandItemPropertyTypesAsync(CancellationToken ct)
    {
        var types = await backendProvider.GetBrandItemCustomPropertiesDefinitionsAsync();
        var retVal = new List<ICustomPropertyResponseDto>();

        // Get groups for all property types
        var groupsPerType = await backendProvider.GetUserGroupsByPropertyTypesAsync(types.Select(i => i.PropertyTypeId ?? "").ToArray());

        foreach (var customPropertyTypeDefinitionDto in types)
        {
            var propertyGroups = groupsPerType.TryGetValue(customPropertyTypeDefinitionDto.PropertyTypeId ?? "", out var groups) ? groups : [];

            if (await ThePropertyIsAllowedAsync(customPropertyTypeDefinitionDto.PropertyTypeId, propertyGroups, ct))
            {
                var customPropertyDefinitionDto = Map(customPropertyTypeDefinitionDto, customPropertyTypeDefinitionDto.DefaultValue);

                if (customPropertyDefinitionDto is not null)
                {
                    retVal.Add(customPropertyDefinitionDto);
                }
            }
        }

        return retVal;
    }

    /// <summary>
    /// Loads the group lookup once, before both loops, so the number of backend calls does not grow
    /// with the number of entities or types. Each entity gets a list of its visible properties in
    /// definition order.
    /// </summary>
    private async Task<Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>>> GetPropertiesAsync(IReadOnlyCollection<IEntityWithCustomProperties> entities, IReadOnlyCollection<CustomPropertyDefinitionDto> types, CancellationToken cancellationToken)
    {
        var retVal = new Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>>();

        // Get all property type IDs and load groups for all of them
        var groupsPerType = await backendProvider.GetUserGroupsByPropertyTypesAsync(types.Select(i => i.PropertyTypeId ?? "").ToArray());

        foreach (var entity in entities)
        {
            var properties = new List<ICustomPropertyResponseDto>();

            foreach (var type in types)
            {
                // The check runs inside the entity loop, so a type with a null ID logs one warning
                // per entity.
                if (type.PropertyTypeId is null)
                {
                    logger.LogWarning("PropertyTypeId is null for {propertyTypeDisplayName}", type.DisplayName);
                    continue;
                }

                // A value missing from the entity's data becomes an empty string, not the
                // definition's default value. The property is still returned if the user may see
                // it.
                var value = entity.PropertyData.TryGetValue(type.PropertyTypeId, out var v) ? v : "";
                var property = Map(type, value);

                if (property != null)
                {
                    // Get groups from pre-loaded dictionary
                    var propertyGroups = groupsPerType.TryGetValue(property.PropertyTypeId, out var groups) ? groups : [];

                    if (await ThePropertyIsAllowedAsync(property.PropertyTypeId, propertyGroups, cancellationToken))
                    {
                        properties.Add(property);
                    }
                }
            }

            // Every entity gets an entry, even when its list is empty. Dictionary.Add throws
            // ArgumentException if two entities return the same oid.
            retVal.Add(entity.GetOid(), properties);
        }

        return retVal;
    }

    /// <summary>
    /// Returns true when the allowed list is empty, otherwise only when the user's groups share at
    /// least one group with it. For example, allowed [A, B] with user groups [B] gives true.
    /// Allowed [A] with no ClaimsPrincipal gives an empty user-group set, so the result is false.
    /// </summary>
    private async Task<bool> ThePropertyIsAllowedAsync(string? propertyTypeId, Guid[] allowedUserGroups, CancellationToken ct = default)
    {
        if (propertyTypeId == null)
        {
            logger.LogWarning("PropertyTypeId is null");
            return false;
        }

        var principal = claimsPrincipalProvider.GetClaimsPrincipal();
        var currentUserGroupOids = (principal as ClaimsPrincipal)?.UserGroupsFromClaims() ?? [];
        var retVal = true;

        if (allowedUserGroups.Length != 0)
        {
            retVal = allowedUserGroups.Any(x => currentUserGroupOids.Any(y => y == x));
        }
        // The check is synchronous, so Task.FromResult only wraps the result to fit the async
        // signature.
        return await Task.FromResult(retVal);
    }

    /// <summary>
    /// Returns null when the ID or display name is missing, and every caller skips a null result. A
    /// null value is stored as an empty string.
    /// </summary>
    private static CustomPropertyResponseDpo? Map(CustomPropertyDefinitionDto type, string value)
    {
        if (type.PropertyTypeId == null || type.DisplayName == null)
        {
            return null;
        }
        
        return new CustomPropertyResponseDpo(
            type.PropertyTypeId,
            type.DisplayName,
            value?? "",
            Map(type),
            type.Mandatory,
            type.Private,
            type.SortOrder,
            type.ParentId,
            type.RegEx,
            type.MinValue,
            type.MaxValue,
            Map(type.PropertyEnumerations)
            );
    }

    /// <summary>
    /// A direct cast. It does not check that the number is a defined member of
    /// BrandAndDesignCustomPropertiesTypeEnum.
    /// </summary>
    private static BrandAndDesignCustomPropertiesTypeEnum Map(CustomPropertyDefinitionDto type)
    {
        return (BrandAndDesignCustomPropertiesTypeEnum)type.CustomPropertiesType;
    }

    /// <summary>
    /// A null input gives null rather than an empty list, so "no enumeration" stays distinct from
    /// "empty enumeration". Entries missing a value or a display name are dropped, and the rest
    /// keep their input order.
    /// </summary>
    private static List<CustomPropertyEnumerationResponseDpo>? Map(IReadOnlyCollection<PropertyEnumerationDefinitionDto>? propertyEnumerations)
    {
        if (propertyEnumerations == null)
        {
            return null;
        }
        var retVal = new List<CustomPropertyEnumerationResponseDpo>();
        foreach (var enumeration in propertyEnumerations)
        {
            if (enumeration.PropertyValue != null && enumeration.DisplayName != null)
            {
                retVal.Add(new(enumeration.PropertyValue, enumeration.DisplayName, enumeration.SortOrder, enumeration.AllowedParentValuesRegEx));
            }
        }
        return retVal;
    }

}
