/*
 * Combines the platform's custom property definitions with locally stored values to build ordered
 * CustomPropertyDto lists for templates, evaluation targets and evaluation jobs. Each public
 * method fetches the full definition list and keeps the definitions whose entity types include the
 * mapped entity type. It sorts them by SortOrder and passes them, with a key-to-value dictionary,
 * to GetPropertiesForValuesAsync. The result has one entry per kept definition. Stored values
 * without a definition are dropped, and definitions without a value get an empty string.
 */
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.ExternalServices.Interfaces;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;

namespace Selvera.Evaluation.Application.Facades;

public class PropertyFacade
{
    private readonly IExternalPlatformService _externalPlatformService;

    public PropertyFacade(IExternalPlatformService externalPlatformService)
    {
        _externalPlatformService = externalPlatformService;
    }

    public async Task<IReadOnlyList<CustomPropertyDto>> GetTemplatePropertiesAsync(Template template, CancellationToken ct)
    {
        var definitionDtos = await _externalPlatformService.GetCustomPropertiesDefinitionsAsync(ct);
        var dtoEntityType = CustomPropertyEntityTypeMapper.ToDto(template.EntityType);

        // OrderBy is stable, so definitions with equal SortOrder keep the order the platform
        // returned them in.
        var definitions = definitionDtos
            .Where(t => t.EntityTypes != null && t.EntityTypes.Contains(dtoEntityType))
            .OrderBy(t => t.SortOrder);

        return await GetPropertiesForValuesAsync(template.CustomProperties, definitions);
    }
    
    public async Task<IReadOnlyList<CustomPropertyDto>> GetTargetPropertiesAsync(Dictionary<string, string> targetValues, CancellationToken ct)
    {
        var definitionDtos = await _externalPlatformService.GetCustomPropertiesDefinitionsAsync(ct);
        var dtoEntityType = CustomPropertyEntityTypeMapper.ToDto(CustomPropertyEntityTypeEnum.EvaluationTarget);
        var definitions = definitionDtos
            .Where(t => t.EntityTypes != null && t.EntityTypes.Contains(dtoEntityType))
            .OrderBy(t => t.SortOrder);
        return await GetPropertiesForValuesAsync(targetValues, definitions);
    }

    public async Task<IReadOnlyList<CustomPropertyDto>> GetJobPropertiesAsync(Dictionary<string, string> jobValues, CancellationToken ct)
    {
        var definitionDtos = await _externalPlatformService.GetCustomPropertiesDefinitionsAsync(ct);
        var dtoEntityType = CustomPropertyEntityTypeMapper.ToDto(CustomPropertyEntityTypeEnum.EvaluationJob);
        var definitions = definitionDtos
            .Where(t => t.EntityTypes != null && t.EntityTypes.Contains(dtoEntityType))
            .OrderBy(t => t.SortOrder);
        return await GetPropertiesForValuesAsync(jobValues, definitions);
    }

    public async Task<IReadOnlyDictionary<Guid, IReadOnlyList<CustomPropertyDto>>> GetTemplatePropertiesForManyAsync(IList<Template> templates, CancellationToken ct)
    {
        // The list is rejected before any HTTP call, because the entity type is read from the
        // first template.
        if (templates.Count == 0)
            throw new ArgumentException("At least one template must be provided to resolve custom properties.", nameof(templates));

        var definitionDtos = await _externalPlatformService.GetCustomPropertiesDefinitionsAsync(ct);

        // Only the first template's entity type is used, and every template in the list is matched
        // against those same definitions.
        var dtoEntityType = CustomPropertyEntityTypeMapper.ToDto(templates[0].EntityType);

        // This query is lazy. It is filtered and sorted again for each template in the loop, but
        // over the list already fetched, so no further requests are made.
        var filteredTypes = definitionDtos
            .Where(t => t.EntityTypes != null && t.EntityTypes.Contains(dtoEntityType))
            .OrderBy(t => t.SortOrder);

        var result = new Dictionary<Guid, IReadOnlyList<CustomPropertyDto>>();
        foreach (var template in templates)
        {
            // The indexer overwrites, so templates that share an Id leave only the last one's
            // properties.
            result[template.Id] = await GetPropertiesForValuesAsync(template.CustomProperties, filteredTypes);
        }

        return result;
    }

    private static async Task<IReadOnlyList<CustomPropertyDto>> GetPropertiesForValuesAsync(
        Dictionary<string, string> values, 
        IEnumerable<PropertyTypeDto> types)
    {

        var customProperties = new List<CustomPropertyDto>();

        foreach (var propertyDefinition in types)
        {

            // A null dictionary or a missing key gives an empty value, and a null PropertyTypeId
            // is looked up under the empty key. For example, definitions A (sort 1) and B (sort 2)
            // with values {B: "x", Z: "y"} give A with "" and B with "x", and Z is dropped.
            var value = values == null ? "" 
                : (values.TryGetValue(propertyDefinition.PropertyTypeId ?? "", out var v) ? v : "");

            var customProperty = new CustomPropertyDto(
                propertyDefinition.PropertyTypeId,
                CustomPropertyDataTypeMapper.ToDto(propertyDefinition.DataType),
                value,
                propertyDefinition.DefaultLabel,
                propertyDefinition.Mandatory,
                propertyDefinition.Private,
                propertyDefinition.SortOrder,
                propertyDefinition.ParentId,
                propertyDefinition.RegEx,
                propertyDefinition.MinValue,
                propertyDefinition.MaxValue,
                CustomPropertyEnumerationMapper.ToDto(propertyDefinition.PropertyEnumerations));

            customProperties.Add(customProperty);
        }

        return customProperties;
    }

}
