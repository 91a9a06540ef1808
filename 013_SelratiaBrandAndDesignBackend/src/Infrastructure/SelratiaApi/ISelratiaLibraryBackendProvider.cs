/*
 * Asynchronous contract for reading from the Selratia library backend: standard details and
 * search, recipes by id, user groups per property type, brand and brand item custom property
 * definitions, and colour quality templates and jobs.
 */
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;

public interface ISelratiaLibraryBackendProvider
{
    Task<IList<StandardDetailDto>> GetStandardDetailsListAsync(Guid[] standardOids);
    Task<List<RecipeSearchResultDto>> GetRecipesByIdsAsync(Guid[] recipeOids);

    /// <summary>
    /// Every filter is nullable and so optional; only pageSize and pageNumber must be given to page
    /// the results.
    /// </summary>
    Task<List<StandardSearchResultDto>> SearchStandardsAsync(string? name, string? id, LifeCycleStatusEnum? status,
        Guid? folderOid,
        Guid? substrateOid, double? cieL, double? cieA, double? cieB, double? deltaE, double? deltaE00, DateTime? creationDateStart,
        DateTime? creationDateEnd, DateTime? modificationDateStart,
        DateTime? modificationDateEnd, string? customPropertyString, int pageSize, int pageNumber);

    Task<Dictionary<string, Guid[]>> GetUserGroupsByPropertyTypesAsync(string[] propertyTypeIds);

    Task<List<CustomPropertyDefinitionDto>> GetBrandCustomPropertiesDefinitionsAsync();
    Task<List<CustomPropertyDefinitionDto>> GetBrandItemCustomPropertiesDefinitionsAsync();
    
    Task<IList<ColorQualityTemplateDetailDto>> GetColorQualityTemplateMultipleDetailsAsync(IList<Guid> oids);
    /// <summary>
    /// Unlike the plural variant below, this takes a single template and brand item, and its result
    /// list is nullable.
    /// </summary>
    Task<List<ColorQualityJobSearchResultDto>?> SearchColorQualityJobsByBrandItemAndTemplateAsync(Guid colorQualityTemplateOid, Guid brandItemOid);
    Task<List<ColorQualityJobsByTemplateAndBrandItemDto>> SearchColorQualityJobsByBrandItemsAndTemplatesAsync(Guid[] colorQualityTemplateOids, Guid[] brandItemOids);


}
