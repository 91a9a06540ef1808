/*
 * Reads, searches and edits brands and their SKUs, and fetches image details or Base64 image data.
 * Brand lists come in two shapes: UI models for display, or response DTOs. Edits cover save-as
 * into another folder, rename, delete of several brands at once, and creation from a converted
 * brand with progress reporting. Lookups by a collection of oids return lists, while single-oid
 * lookups return one details object.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Filter;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Interfaces.Services;

public interface IBrandAndDesignService
{
    /// <summary>
    /// Returns UI models for the folder's brands; the next method returns response DTOs for the
    /// same folder.
    /// </summary>
    Task<IList<BrandUiModel>> GetBrandUiModelsByFolderIdAsync(
        Guid folderId,
        CancellationToken ct = default);


    Task<IList<IBrandResponseDto>> GetBrandsByFolderIdAsync(
        Guid folderId,
        CancellationToken ct = default);

    Task<IList<BrandUiModel>> GetBrandsByOidAsync(ICollection<Guid> oids, CancellationToken cancellationToken = default);

    Task<IList<SkuUiModel>> GetSkusByOidAsync(ICollection<Guid> oids, CancellationToken cancellationToken = default);

    Task<IBrandDetailsResponseDto> GetBrandDetailsAsync(Guid oid, CancellationToken cancellationToken = default);

    Task<IBrandItemDetailsResponseDto> GetSkuDetailsAsync(Guid oid, CancellationToken cancellationToken = default);

    Task<IBrandItemDetailsResponseForCqDto> GetSkuDetailsForCqAsync(Guid oid, CancellationToken cancellationToken = default);

    /// <summary>
    /// Copies an existing brand under a new name into a target folder, and returns the new brand's
    /// response.
    /// </summary>
    Task<IBrandResponseDto> BrandSaveAsAsync(Guid originalBrandOid, string newBrandName, Guid newFolderOid, CancellationToken ct = default);

    Task BrandDeleteAsync(ICollection<Guid> brandOids, CancellationToken ct = default);

    Task BrandRenameAsync(Guid brandOid, string newName, CancellationToken ct = default);

    Task<IList<IBrandItemResponseDto>> GetSkusAsync(Guid brandOid, CancellationToken cancellationToken = default);

    Task<IImageDetailsResponseDto> GetImageDetailsAsync(Guid imageOid, CancellationToken ct = default);

    /// <summary>
    /// Unlike most methods here, this one's cancellation token has no default value, so callers
    /// must pass one.
    /// </summary>
    Task<IBrandItemResponseDto> GetSkuAsync(Guid skuOid, CancellationToken ct);

    Task<string> GetBase64ImageAsync(Guid imageOid, CancellationToken cancellationToken = default);

    /// <summary>
    /// This overload returns full search results for an extended filter; the next one returns only
    /// matching Guids for a brand filter.
    /// </summary>
    Task<List<SearchResult>> SearchAsync(ExtendedSearchFilterSet extendedSearchFilterSet, CancellationToken ct = default);

    Task<List<Guid>> SearchAsync(IBrandSearchFilterSet brandSearchFilterSet, CancellationToken ct = default);

    /// <summary>
    /// Creates a brand in a target folder from an already converted brand, reporting progress as it
    /// goes; the cancellation token must be passed.
    /// </summary>
    Task BrandCreateAsync(IConvertedBrand convertedBrand, Guid brandTargetFolderOid, IProgress<ProgressInformation> progress, CancellationToken ct);

    Task<IList<IB2BWsAbstractBrandDetailsResponseDto>> GetB2BWsAbstractBrands(Guid brandOid, CancellationToken ct = default);
}
