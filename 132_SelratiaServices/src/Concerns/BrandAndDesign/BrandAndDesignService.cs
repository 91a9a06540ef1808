/*
 * Acts as the client for a remote brand-and-design backend over HTTP. Each call builds a URI from
 * the backend base URL in the user's settings, the current platform id and a resource path. It
 * sends the request through the concern HTTP client, with request bodies serialized by one shared
 * settings object, and reads the response body through the response interpreter. Brand and SKU
 * responses become UI models or search results, and their custom property values are resolved
 * against the property type cache. Creating a converted brand is a strict sequence: the brand,
 * then each SKU, its standards, its images and their measurement points, each step using the Oid
 * returned by the one before.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BrandAndDesign.Abstractions;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Filter;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.Architecture;
using Selratia.Permissions;
using Selratia.Services.Concerns.BrandAndDesign.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Concerns.BrandAndDesign;

/// <summary>
/// Implements the brand-and-design service against the external backend. The serializer settings
/// field writes camel-case property names but leaves dictionary keys as they are, so property-type
/// ids in PropertyData keep their case. It also emits no type names and writes properties that
/// still hold default values.
/// </summary>
public class BrandAndDesignService(
    IColibriLoggerSingleton logger,
    ISerializationService serializationService,
    IPropertyTypeCache propertyTypeCache,
    IApplication application,
    IConcernHttpClient concernHttpClient,
    IColibriPlatformProvider colibriPlatformProvider,
    IUserState userState,
    IHttpResponseMessageInterpreter httpResponseMessageInterpreter,
    IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
    IFolderPathCache folderPathCache) : IBrandAndDesignService
{
    // configure the SerializerSettings

    private readonly SerializerSettings serializerSettings = new()
    {
        ContractResolverType = SelratiaSerializationContractResolverType.NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver,
        SelratiaTypeNameHandling = SelratiaTypeNameHandling.None,
        DefaultValueHandling = SelratiaDefaultValueHandling.Include,
    };

    public async Task BrandRenameAsync(Guid brandOid, string newName, CancellationToken ct = default)
    {
        // The rename is sent as a PATCH to the brand collection URI; the brand is identified by
        // the Oid in the body, not in the path.
        Check.ArgumentNullCheck(newName, nameof(newName), nameof(BrandRenameAsync));

        Uri uri = new(ExternalUrlBrandAndDesignBackend + "/api/v1/" + GetCurrentPlatformId() + "/brand/");

        await PatchAsync(uri, new BrandChangeRequestDto
        {
            BrandOid = brandOid,
            NewName = newName,
        }, ct);
    }

    public async Task BrandDeleteAsync(ICollection<Guid> brandOids,
        CancellationToken ct = default)
    {
        // Only the collection itself is checked here; an empty collection sends no request.
        Check.ArgumentNullCheck(brandOids, nameof(brandOids), nameof(BrandDeleteAsync));

        // Deletions go out one at a time, in collection order, and each is awaited before the next
        // is sent.
        foreach (var brandOid in brandOids)
        {
            Check.NullCheck(brandOid, nameof(brandOid), nameof(BrandDeleteAsync));
            var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brand/{brandOid}");
            await DeleteAsync(uri, ct).ConfigureAwait(false);
        }
    }

    public async Task<IList<BrandUiModel>> GetBrandsByOidAsync(
        ICollection<Guid> oids,
        CancellationToken ct = default)
    {
        // One GET is sent per Oid, in order, so the result list lines up with the order in which
        // the input collection enumerates.
        IList<IBrandResponseDto> brandResponseDtoList = [];

        foreach (var oid in oids)
        {
            var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brand/{oid}");
            try
            {
                var response = await GetAsync(uri, ct).ConfigureAwait(false);
                BrandResponseDto brandResponseDto = await ReadAsAsync<BrandResponseDto>(response, ct).ConfigureAwait(false);
                brandResponseDtoList.Add(brandResponseDto);
            }
            catch (Exception exception)
            {
                // The URI and exception are logged, and the rethrow keeps the original stack;
                // brands already fetched in this call are discarded.
                logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
                throw;
            }
        }

        // The property type cache is read once, after all brands are fetched. This happens even
        // for an empty Oid collection, which then yields an empty list.
        return await ConvertBrandAsync(brandResponseDtoList, ct).ConfigureAwait(false);
    }

    public async Task<IList<IB2BWsAbstractBrandDetailsResponseDto>> GetB2BWsAbstractBrands(Guid brandOid, CancellationToken ct = default)
    {
        var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/abstract/brand/{brandOid}");

        try
        {
            var response = await GetAsync(uri, ct).ConfigureAwait(false);
            // The backend returns a JSON array; it is copied into a new list typed by the
            // interface.
            var abstractBrandDetailsResponseDto = await ReadAsAsync<B2BWsAbstractBrandDetailsResponseDto[]>(response, ct);
            return [.. abstractBrandDetailsResponseDto.Cast<IB2BWsAbstractBrandDetailsResponseDto>()];
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
            throw;
        }
    }

    public async Task<IList<SkuUiModel>> GetSkusByOidAsync(
        ICollection<Guid> oids,
        CancellationToken ct = default)
    {
        // Unlike GetBrandsByOidAsync, this loop has no catch, so a failing request propagates
        // without being logged here.
        IList<BrandItemResponseDto> brandItemResponseDtoList = [];

        foreach(var oid in oids)
        {
            var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brandItem/{oid}");
            var response = await GetAsync(uri, ct).ConfigureAwait(false);
            BrandItemResponseDto brandItemResponseDto = await ReadAsAsync<BrandItemResponseDto>(response, ct).ConfigureAwait(false);
            brandItemResponseDtoList.Add(brandItemResponseDto);
        }

        // Every property type id on the fetched SKUs must be in the property type cache, because
        // ConvertSku looks each one up with the indexer.
        return await ConvertBrandItemAsync(brandItemResponseDtoList, ct).ConfigureAwait(false);
    }

    public async Task<IBrandDetailsResponseDto> GetBrandDetailsAsync(
        Guid oid,
        CancellationToken cancellationToken = default)
    {
        // Uses the same brand URI as GetBrandsByOidAsync, but reads the body as the details DTO
        // instead of the list DTO.
        var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brand/{oid}");

        try
        {
            var response = await GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return await ReadAsAsync<BrandDetailsResponseDto>(response, cancellationToken);
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
            throw;
        }
    }

    public async Task<IBrandItemDetailsResponseDto> GetSkuDetailsAsync(
        Guid oid,
        CancellationToken cancellationToken = default)
    {
        // The /details suffix selects the detailed SKU view. This method has no error logging, so
        // failures reach the caller directly.
        var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brandItem/{oid}/details");

        var response = await GetAsync(uri, cancellationToken).ConfigureAwait(false);

        return await ReadAsAsync<BrandItemDetailsResponseDto>(response, cancellationToken);
    }

    public async Task<IBrandItemDetailsResponseForCqDto> GetSkuDetailsForCqAsync(
        Guid oid,
        CancellationToken cancellationToken = default)
    {
        // The /cq suffix selects a separate SKU representation, which is read into its own DTO
        // type.
        var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brandItem/{oid}/cq");

        var response = await GetAsync(uri, cancellationToken).ConfigureAwait(false);

        return await ReadAsAsync<SkuDetailResponseForCq>(response, cancellationToken);
    }

    public async Task<IList<BrandUiModel>> GetBrandUiModelsByFolderIdAsync(
        Guid folderOid,
        CancellationToken ct = default)
    {
        // Fetches the raw brand DTOs for the folder and converts them with one read of the
        // property type cache.
        var brandResponseDtos = await GetBrandsByFolderIdAsync(folderOid, ct).ConfigureAwait(false);
        return await ConvertBrandAsync(brandResponseDtos, ct).ConfigureAwait(false);
    }

    public async Task<IList<IBrandResponseDto>> GetBrandsByFolderIdAsync(
        Guid folderOid,
        CancellationToken ct = default)
    {
        var platformId = GetCurrentPlatformId();
        var backendUrl = ExternalUrlBrandAndDesignBackend;
        // The folder's brands come from the plural "brands" path, unlike the singular "brand" path
        // used elsewhere.
        var uriString = $"{backendUrl}/api/v1/{platformId}/brands/folder/{folderOid}";
        Uri uri = new(uriString);
        try
        {
            var response = await GetAsync(uri, ct).ConfigureAwait(false);
            BrandResponseDto[] brandResponseDto = await ReadAsAsync<BrandResponseDto[]>(response, ct);
            return [.. brandResponseDto.Cast<IBrandResponseDto>()];
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
            throw;
        }
    }

    public async Task<IList<IBrandItemResponseDto>> GetSkusAsync(
        Guid brandOid,
        CancellationToken ct = default)
    {
        var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brand/{brandOid}/brandItem");

        try
        {
            var response = await GetAsync(uri, ct).ConfigureAwait(false);
            BrandItemResponseDto[] brandItemResponseDtos = await ReadAsAsync<BrandItemResponseDto[]>(response, ct);
            return [.. brandItemResponseDtos.Cast<IBrandItemResponseDto>()];
        }
        catch (OperationCanceledException)
        {
            logger.DebugFormat("request URI '{0} cancelled.", uri);
            throw;
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
            throw;
        }
    }

    public async Task<IImageDetailsResponseDto> GetImageDetailsAsync(
        Guid imageOid,
        CancellationToken ct = default)
    {
        var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/image/{imageOid}/details");

        try
        {
            var response = await GetAsync(uri, ct).ConfigureAwait(false);
            return await ReadAsAsync<ImageDetailsResponseDto>(response, ct);
        }
        catch (OperationCanceledException)
        {
            logger.DebugFormat("request URI '{0} cancelled.", uri);
            throw;
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
            throw;
        }
    }

    /// <summary>
    /// Returns null instead of throwing. Any failure, cancellation included, is logged and
    /// swallowed, so callers must handle a null SKU.
    /// </summary>
    public async Task<IBrandItemResponseDto?> GetSkuAsync(Guid skuOid, CancellationToken ct)
    {
        var uri = new Uri(ExternalUrlBrandAndDesignBackend + $"/api/v1/{GetCurrentPlatformId()}/brandItem/{skuOid}");

        IBrandItemResponseDto? sku = null;

        try
        {
            var response = await GetAsync(uri, ct).ConfigureAwait(false);
            sku = await ReadAsAsync<BrandItemResponseDto>(response, ct).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
        }

        return sku;
    }

    public async Task<string> GetBase64ImageAsync(
       Guid imageOid,
       CancellationToken cancellationToken = default)
    {
        var uri = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brandItem-images/{imageOid}");

        try
        {
            var response = await GetAsync(uri, cancellationToken).ConfigureAwait(false);

            // The body is read as raw bytes and not through the response interpreter, since it is
            // image data, not JSON.
            var imageData = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            // The result is the content type, then ";base64,", then the Base64 bytes, with no
            // "data:" prefix. For example, a PNG response gives "image/png;base64,<encoded
            // bytes>". With no Content-Type header the string starts with ";base64,".
            var base64 = response.Content.Headers.ContentType?.ToString() +
                          ";base64," + Convert.ToBase64String(imageData);

            return base64;
        }
        catch (OperationCanceledException)
        {
            logger.DebugFormat("request URI '{0} cancelled.", uri);
            throw;
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
            throw;
        }
    }

    public async Task<IBrandResponseDto> BrandSaveAsAsync(
       Guid originalBrandOid,
       string newBrandName,
       Guid newFolderOid,
       CancellationToken ct = default)
    {
        // Posts the copy request to the saveas endpoint and returns the new brand as reported by
        // the backend.
        var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + GetCurrentPlatformId() + "/brand/saveas");

        try
        {
            BrandSaveAsRequestDto newBrand = new()
            {
                OriginalBrandOid = originalBrandOid,
                NewBrandName = newBrandName,
                NewFolderOid = newFolderOid,
            };

            var response = await PostAsync(uri, newBrand, ct).ConfigureAwait(false);
            return await ReadAsAsync<BrandResponseDto>(response, ct);
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, exception);
            throw;
        }
    }

    public async Task BrandCreateAsync(IConvertedBrand convertedBrand, Guid brandTargetFolderOid, IProgress<ProgressInformation> progress, CancellationToken ct)
    {
        // The target folder and the converted content are sent unchanged, except that empty text
        // fields become "-" and the status is mapped to the backend's status string.
        Check.ArgumentNullCheck(convertedBrand, nameof(convertedBrand), nameof(BrandCreateAsync));

        try
        {
            var createBrandRequestDto = CreateBrandRequestDto(convertedBrand, brandTargetFolderOid);
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + GetCurrentPlatformId() + "/brand");
            // The brand must be created first, because its returned Oid is part of every SKU URI
            // below.
            var responseCreatedBrand = await PostAsync(uri, createBrandRequestDto, ct).ConfigureAwait(false);
            var responseCreatedBrandContent = await ReadAsAsync<BrandResponseDto>(responseCreatedBrand, ct).ConfigureAwait(false);

            logger.DebugFormat("Added Brand '{0}'/'{1}' ({2})", responseCreatedBrandContent.Name, responseCreatedBrandContent.Id, responseCreatedBrandContent.Oid);
            var brandOid = responseCreatedBrandContent.Oid;

            // Dictionary to check for doublettes of sku names
            Dictionary<Guid, string> skusDictionary = [];
            // SKU names are checked for duplicates within this brand. The first SKU with a given
            // name keeps it, and each later duplicate is renamed "SKU_" plus a counter that counts
            // up from 0. For example, names A, B, A, A are sent as A, B, SKU_0, SKU_1. Replacement
            // names are never recorded, so they are not checked against later SKUs.
            var skuReplacementCount = 0;
            foreach (var convertedSku in convertedBrand.Skus)
            {
                var createSkuRequestDto = CreateSkuRequestDto(convertedSku);

                if (skusDictionary.ContainsValue(convertedSku.Name))
                {
                    createSkuRequestDto.Name = "SKU_" + skuReplacementCount++;
                    // Progress is reported only for renamed SKUs; successful steps are written to
                    // the debug log.
                    progress.Report(new ProgressInformation($"\t-SKU with name '{convertedSku.Name}' is not valid and was changed to {createSkuRequestDto.Name}"));
                }
                else
                {
                    skusDictionary.Add(convertedSku.Oid, convertedSku.Name);
                }

                var uriSku = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brand/{brandOid}/brandItem");
                var responseCreatedSku = await PostAsync(uriSku, createSkuRequestDto, ct).ConfigureAwait(false);
                var createdSku = await ReadAsAsync<BrandItemResponseDto>(responseCreatedSku, ct).ConfigureAwait(false);

                logger.DebugFormat("Added SKU '{0}'/'{1}' ({2})", createdSku.Name, createdSku.Id, createdSku.Oid);
                var skuOid = createdSku.Oid;

                // Standard Oids are sent as strings in a single PUT that replaces the SKU's
                // standards list. The response is read only to log the SKU Oid.
                List<string> standardOids = new(convertedSku.Standards.Select(i => i.StandardOid.ToString()));
                var uriStandards = new
                    Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brandItem/{skuOid}/standard");
                var standardsResponse = await PutAsync(uriStandards, standardOids, ct).ConfigureAwait(false);
                var createdSkuWithStandards = await ReadAsAsync<BrandItemResponseDto>(standardsResponse, ct).ConfigureAwait(false);

                logger.DebugFormat("Added {0} standards ({1}) to SKU '{2}' ({3}))",
                    standardOids.Count,
                    string.Concat([.. standardOids.Select(i => i + "|")]),
                    createdSku.Name,
                    createdSkuWithStandards.Oid);

                foreach (var convertedImage in convertedSku.Images)
                {
                    // Each image is posted separately, and the Oid returned for it is needed to
                    // address its measurement points.
                    var addImageRequest = AddSelratiaImageToBrandItemRequestDto.Create(convertedImage.Name, convertedImage.MimeType, convertedImage.ImageBlob);
                    var uriOfImage = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brandItem/{skuOid}/colibri-images");
                    var responseImage = await PostAsync(uriOfImage, addImageRequest, ct).ConfigureAwait(false);
                    var addImageToBrandItemResponseDto = await ReadAsAsync<AddImageToSkuResponseDto>(responseImage, ct).ConfigureAwait(false);
                    var imageOid = addImageToBrandItemResponseDto.Oid;

                    logger.DebugFormat("Added image '{0}' to SKU '{1}' ({2})", addImageToBrandItemResponseDto.Name, createdSku.Name, createdSku.Oid);

                    foreach (var convertedImageStandard in convertedImage.ImageStandards)
                    {
                        // One PUT is sent per image standard. Points are copied one to one with
                        // their coordinates, label, full name, sort order and Oid, and averaging
                        // is switched off.
                        AddStandardsToImageRequestDto addStandardsToImageToBrandDto = new()
                        {
                            StandardOid = convertedImageStandard.StandardOid,
                            UseAverage = false,
                            Points = [.. convertedImageStandard.Points.Select(i => new PointRequestDto(i.X, i.Y, i.Label, i.FullName, i.SortOrder, i.Oid))],
                        };

                        var uriOfStandardPoints = new Uri($"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/brandItem/{skuOid}/images/{imageOid}/measurement-points/average");

                        var responseStandardPoints = await PutAsync(uriOfStandardPoints, addStandardsToImageToBrandDto, ct).ConfigureAwait(false);

                        var standardPointResponseDto = await ReadAsAsync<StandardPointResponseDto>(responseStandardPoints, ct).ConfigureAwait(false);
                        logger.DebugFormat("Added '{0}' standard points to image '{1}'", standardPointResponseDto.MeasurementPoints.Count(), standardPointResponseDto.ImageOid);
                    }
                }
            }

            // A failure at any step is logged and rethrown. Parts already created on the backend
            // stay there, since this method sends no deletes.
            logger.DebugFormat("Successfully saved all parts of Brand '{0}'.", convertedBrand.Name);
        }
        catch (Exception e)
        {
            logger.ErrorFormat("Error during saving converted Brand '{0}'. Error:{1}", convertedBrand.Name, e);
            throw;
        }
    }

    /// <summary>
    /// Builds the brand request with a mutable copy of the converted brand's properties.
    /// </summary>
    private static CreateBrandRequestDto CreateBrandRequestDto(IConvertedBrand convertedBrand, Guid brandTargetFolderOid) => new()
    {
        Name = EnsureNonNullOrEmpty(convertedBrand.Name),
        Id = EnsureNonNullOrEmpty(convertedBrand.Id),
        Description = EnsureNonNullOrEmpty(convertedBrand.Description),
        Status = ToStatusString(convertedBrand.Status),
        FolderOid = brandTargetFolderOid,
        PropertyData = ToDictionary(convertedBrand.Properties),
    };

    /// <summary>
    /// Builds the same fields as the brand request except the folder, because a SKU's parent comes
    /// from the POST URI.
    /// </summary>
    private static CreateBrandItemRequestDto CreateSkuRequestDto(IConvertedSku convertedSku) => new()
    {
        Name = EnsureNonNullOrEmpty(convertedSku.Name),
        Id = EnsureNonNullOrEmpty(convertedSku.Id),
        Description = EnsureNonNullOrEmpty(convertedSku.Description),
        Status = ToStatusString(convertedSku.Status),
        PropertyData = ToDictionary(convertedSku.Properties),
    };

    /// <summary>
    /// The backend receives "-" in place of null or empty text, so for example "" is sent as "-"
    /// and "Red" is sent unchanged.
    /// </summary>
    private static string EnsureNonNullOrEmpty(string s) =>
        string.IsNullOrEmpty(s) ? "-" : s;

    public async Task<List<SearchResult>> SearchAsync(ExtendedSearchFilterSet extendedSearchFilterSet, CancellationToken ct = default)
    {
        // Both guards return an empty list before the filter set is checked, so a null filter set
        // only throws once these checks pass.
        if (application is IApplicationRichClient { RequireBrandAndDesign: false })
        {
            logger.Debug($"BD not running - stop.");
            return [];
        }

        if (!colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.BrandView))
        {
            logger.Debug($"Brand search not allowed - stop.");
            return [];
        }

        Check.ArgumentNullCheck(extendedSearchFilterSet, nameof(extendedSearchFilterSet), nameof(SearchAsync));

        var quickSearch = extendedSearchFilterSet.QuickSearch;

        // If quickSearch use the url.../quicksearch otherwise use .../search
        var uri = quickSearch ? "quicksearch" : "search";

        // Quick search and full search take the same request body; only the last path segment
        // differs.
        var uriString = $"{ExternalUrlBrandAndDesignBackend}/api/v1/{GetCurrentPlatformId()}/{uri}";

        try
        {
            // Name and Id use SingleOrDefault. Zero entries send null, and two or more throw
            // inside the try, where the exception is logged and rethrown.
            SearchRequestDto searchRequestDto = new()
            {
                Name = extendedSearchFilterSet.Names?.SingleOrDefault(),
                Id = extendedSearchFilterSet.Ids?.SingleOrDefault(),
                Description = quickSearch ? extendedSearchFilterSet.Names?.SingleOrDefault() : null,
                CieL = extendedSearchFilterSet.L,
                CieA = extendedSearchFilterSet.a,
                CieB = extendedSearchFilterSet.b,
                CieDeltaE00 = extendedSearchFilterSet.DeltaE,
                SearchBrands = extendedSearchFilterSet.SearchBrands,
                SearchSubBrands = extendedSearchFilterSet.SearchSubBrands,
                SearchBrandItems = extendedSearchFilterSet.SearchSkus,
                BrandItemOid = extendedSearchFilterSet.SkuOid,
                BrandOid = extendedSearchFilterSet.BrandOid ?? extendedSearchFilterSet.SubBrandOid, // Only single Brand oid are ever given to server search
                GroupOid = extendedSearchFilterSet.GroupOid,

                StandardId = extendedSearchFilterSet.StandardId,
                StandardName = extendedSearchFilterSet.StandardName,
                CreationDateAfter = extendedSearchFilterSet.CreationDateAfter,
                CreationDateBefore = extendedSearchFilterSet.CreationDateBefore,
                ModificationDateAfter = extendedSearchFilterSet.ModificationDateAfter,
                ModificationDateBefore = extendedSearchFilterSet.ModificationDateBefore,
                FolderOid = extendedSearchFilterSet.FolderPk?.Count > 0 ? extendedSearchFilterSet.FolderPk.First() : null,
                Status = extendedSearchFilterSet.BrandStatus != null ? Domain.Constants.BrandAndDesignLifeCycleStatus.Map(Domain.Constants.BrandLifeCycleStatus.GetStatusOrDefault(extendedSearchFilterSet.BrandStatus.Value)).ToString() : null,
                Properties = extendedSearchFilterSet.SearchBrands ? extendedSearchFilterSet.BrandPropertyTypeIdValues ?? [] : extendedSearchFilterSet.SkuPropertyTypeIdValues ?? [],
            };

            var searchResponseDtos = await PostAndReadAsync<SearchRequestDto, SearchResponseDto[]>(uriString, searchRequestDto, ct).ConfigureAwait(false);
            // Shared by every result of this search, so each distinct folder's path is resolved
            // only once per call.
            Dictionary<Guid, string> folderOidToPathCache = [];

            var propertyTypeIdDictionary = await GetPropertyTypeIdDictionaryAsync(ct).ConfigureAwait(false);

            return [.. searchResponseDtos.Select(i => Map(i, propertyTypeIdDictionary, folderOidToPathCache))];
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uriString, exception);
            throw;
        }
    }

    public async Task<List<Guid>> SearchAsync(IBrandSearchFilterSet brandSearchFilterSet, CancellationToken ct = default)
    {
        if (application is IApplicationRichClient { RequireBrandAndDesign: false })
        {
            logger.Debug($"BD not running - stop.");
            return [];
        }

        if (!colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.BrandView))
        {
            logger.Debug($"Brand search not allowed - stop.");
            return [];
        }
        var uriString = ExternalUrlBrandAndDesignBackend + "/api/v1/" + GetCurrentPlatformId() + "/search";

        try
        {

            SearchRequestDto searchRequestDto = new()
            {
                Name = brandSearchFilterSet.NameFilter,
                Id = null,
                Description = null,
                CieL = null,
                CieA = null,
                CieB = null,
                CieDeltaE00 = null,
                SearchBrands = true,
                SearchSubBrands = false,
                SearchBrandItems = false,
                StandardId = null,
                StandardName = brandSearchFilterSet.StandardNameFilter,

                Properties = brandSearchFilterSet.BrandPropertyTypeIdValues ?? []
            };

            var searchResponseDtos = await PostAndReadAsync<SearchRequestDto, SearchResponseDto[]>(uriString, searchRequestDto, ct).ConfigureAwait(false);
            // Only the Oid of each hit is returned. The request asks for brands only, and this
            // method reads each hit's Oid from BrandItemOid.
            return [.. searchResponseDtos.Select(r => r.BrandItemOid)];
        }
        catch (Exception exception)
        {
            logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uriString, exception);
            throw;
        }
    }

    /// <summary>
    /// Forwards a GET to the concern HTTP client without a body.
    /// </summary>
    private Task<HttpResponseMessage> GetAsync(Uri uri, CancellationToken ct = default) => concernHttpClient.GetAsync(uri, ct);

    /// <summary>
    /// POST, PUT and PATCH all serialize the body with the shared serializer settings before
    /// sending.
    /// </summary>
    private Task<HttpResponseMessage> PostAsync(Uri uri, object dto, CancellationToken ct = default) => concernHttpClient.PostAsync(uri, Serialize(dto), ct);

    private Task<HttpResponseMessage> PutAsync(Uri uri, object dto, CancellationToken ct = default) => concernHttpClient.PutAsync(uri, Serialize(dto), ct);

    private Task<HttpResponseMessage> PatchAsync(Uri uri, object dto, CancellationToken ct = default) => concernHttpClient.PatchAsync(uri, Serialize(dto), ct);

    private Task<HttpResponseMessage> DeleteAsync(Uri uri, CancellationToken ct = default) => concernHttpClient.DeleteAsync(uri, ct);

    /// <summary>
    /// The interpreter decides how the body becomes T; the nullable result is passed on unchanged.
    /// </summary>
    private Task<T?> ReadAsAsync<T>(HttpResponseMessage response, CancellationToken ct) where T : class
        => httpResponseMessageInterpreter.ReadAsTypeAsync<T>(response, ct);

    /// <summary>
    /// Combines PostAsync and ReadAsAsync for the search endpoints, which take a string URI.
    /// </summary>
    private async Task<TResponse> PostAndReadAsync<TRequest, TResponse>(string uriString, TRequest searchRequestDto, CancellationToken ct) where TRequest : class where TResponse : class
    {
        var response = await PostAsync(new Uri(uriString), searchRequestDto, ct).ConfigureAwait(false);
        return await ReadAsAsync<TResponse>(response, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds a search result from one backend hit. The business id, status enum and status display
    /// name go into the result's indexer, and the parent Oid becomes the container.
    /// </summary>
    private SearchResult Map(SearchResponseDto s, IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypeIdDictionary, Dictionary<Guid, string> folderOidToPathCache, CancellationToken ct = default)
    {
        SearchDataTypeEnum searchDataType = GetSearchDataTypeEnum(s);
        SearchContainerTypeEnum searchContainerType = GetSearchContainerTypeEnum(s);
        SearchResult us = new()
        {
            Name = s.Name,
            ItemOid = s.BrandItemOid,
            CreationDate = s.CreatedAt,
            ModificationDate = s.ModifiedAt,
            SearchContainerTypeEnum = searchContainerType,
            SearchDataTypeEnum = searchDataType,
        };

        us["BusinessId"] = s.Id;
        BrandLifeCycleStatus status = BrandAndDesignLifeCycleStatus.Map(s.Status);
        us["BrandStatus"] = status.StatusEnum;
        us["BrandStatusDisplayString"] = status.DisplayName;
        us.ContainerOid = s.ParentBrandItemOid;

        Guid folderOid = s.FolderOid;
        // An empty folder Oid means the hit has no folder, and its path is set to "".
        if (folderOid != Guid.Empty)
        {
            string folderPath;

            if (!folderOidToPathCache.TryGetValue(folderOid, out var cachedPath))
            {
                // The folder path cache is asynchronous, but Map is synchronous, so the lookup
                // runs on the thread pool and the calling thread blocks until the path is ready.
                folderPath = Task.Run(() => folderPathCache.GetFolderPathAsync(new FolderPathCacheKey(folderOid, FolderType.FolderTypeEnum.BrandsRoot), ct), ct).GetAwaiter().GetResult();

                // The path is stored in the per-search dictionary, so later hits in the same
                // folder skip the lookup.
                folderOidToPathCache.Add(folderOid, folderPath);
            }
            else
            {
                folderPath = cachedPath;
            }

            us.Path = folderPath;
        }
        else
        {
            us.Path = "";
        }

        us.CustomProperties = [];
        // Properties whose type id is not in the property type cache are dropped from the result
        // without an error.
        foreach (var (propertyTypeId, propertyValue) in s.PropertyData)
        {
            if (propertyTypeIdDictionary.TryGetValue(propertyTypeId, out var typeModel))
            {
                DomainCustomProperty customProperty = new(propertyValue, typeModel);
                us.CustomProperties.Add(propertyTypeId, customProperty);
            }
        }

        return us;
    }

    /// <summary>
    /// Backend BrandItem hits become SKU containers. Any other type value throws, which fails the
    /// whole search through its catch.
    /// </summary>
    private static SearchContainerTypeEnum GetSearchContainerTypeEnum(SearchResponseDto i) => i.TypeEnum switch
    {
        SearchResultTypeDtoEnum.Brand => SearchContainerTypeEnum.Brand,
        SearchResultTypeDtoEnum.SubBrand => SearchContainerTypeEnum.SubBrand,
        SearchResultTypeDtoEnum.BrandItem => SearchContainerTypeEnum.ContainerSku,
        _ => throw new ArgumentOutOfRangeException(nameof(i.TypeEnum), i.TypeEnum.ToString()),
    };

    /// <summary>
    /// Gives the same mapping as the container type but into the data-type enum, and throws on the
    /// same unknown values.
    /// </summary>
    private static SearchDataTypeEnum GetSearchDataTypeEnum(SearchResponseDto i) => i.TypeEnum switch
    {
        SearchResultTypeDtoEnum.Brand => SearchDataTypeEnum.Brand,
        SearchResultTypeDtoEnum.SubBrand => SearchDataTypeEnum.SubBrand,
        SearchResultTypeDtoEnum.BrandItem => SearchDataTypeEnum.Sku,
        _ => throw new ArgumentOutOfRangeException(nameof(i.TypeEnum), i.TypeEnum.ToString()),
    };

    private async Task<List<BrandUiModel>> ConvertBrandAsync(IList<IBrandResponseDto> brandResponseDtoList, CancellationToken ct)
    {
        var propertyTypeIdDictionary = await GetPropertyTypeIdDictionaryAsync(ct).ConfigureAwait(false);

        return [.. brandResponseDtoList.Select(i => ConvertBrand(i, propertyTypeIdDictionary))];
    }

    private async Task<List<SkuUiModel>> ConvertBrandItemAsync(IList<BrandItemResponseDto> brandItemResponseDtoList, CancellationToken ct)
    {
        var propertyTypeIdDictionary = await GetPropertyTypeIdDictionaryAsync(ct).ConfigureAwait(false);

        return [.. brandItemResponseDtoList.Select(i => ConvertSku(i, propertyTypeIdDictionary))];
    }

    /// <summary>
    /// The cache is keyed by PropertyTypeId; ToDictionary throws if the cache returns two entries
    /// with the same id.
    /// </summary>
    private async Task<Dictionary<string, CustomPropertyTypeReadOnlyModel>> GetPropertyTypeIdDictionaryAsync(CancellationToken ct) =>
        (await propertyTypeCache.GetAllAsync(ct).ConfigureAwait(false))
            .ToDictionary(i => i.PropertyTypeId, i => i);

    private BrandUiModel ConvertBrand(IBrandResponseDto brandResponseDto, Dictionary<string, CustomPropertyTypeReadOnlyModel> typeIdDictionary)
    {
        // Properties with unknown types are filtered out before conversion. A repeated type id on
        // one brand makes ToDictionary throw.
        var customProperties = brandResponseDto.Properties
                                               .Where(i => typeIdDictionary.ContainsKey(i.PropertyTypeId))
                                               .ToDictionary(i => i.PropertyTypeId, i => CreateProperty(typeIdDictionary, i));

        var status = BrandAndDesignLifeCycleStatus.Map(brandResponseDto.Status);
        return new(brandResponseDto.Oid,
                   brandResponseDto.Id,
                   brandResponseDto.Name,
                   brandResponseDto.Description,
                   status,
                   brandResponseDto.CreatedAt,
                   brandResponseDto.ModifiedAt,
                   customProperties);
    }

    /// <summary>
    /// When the type is known, the value is formatted with the type's display label and display
    /// value. Otherwise the response's own display name and raw value are used.
    /// </summary>
    private static CustomPropertyReadOnlyModel CreateProperty(Dictionary<string, CustomPropertyTypeReadOnlyModel> typeIdDictionary, ICustomPropertyResponseDto customPropertyResponseDto)
    {
        if (!typeIdDictionary.TryGetValue(customPropertyResponseDto.PropertyTypeId, out var type))
        {
            return new(customPropertyResponseDto.DisplayName, customPropertyResponseDto.PropertyValue);
        }

        var cp = new CustomPropertyReadWriteModel(type, customPropertyResponseDto.PropertyValue);

        return new(cp.Type.DisplayLabel(), cp.DisplayValue());
    }

    private SkuUiModel ConvertSku(BrandItemResponseDto brandItemResponseDto, Dictionary<string, CustomPropertyTypeReadOnlyModel> typeIdDictionary)
    {
        // Unlike ConvertBrand, nothing is filtered here. Each property's type id must exist in the
        // dictionary, or the indexer throws KeyNotFoundException.
        var customProperties = brandItemResponseDto.Properties.ToDictionary(i => i.PropertyTypeId, i => new DomainCustomProperty(i.PropertyValue, typeIdDictionary[i.PropertyTypeId]));
        var status = BrandAndDesignLifeCycleStatus.Map(brandItemResponseDto.Status);

        return new(brandItemResponseDto.Oid,
                   brandItemResponseDto.Id,
                   brandItemResponseDto.Name,
                   brandItemResponseDto.Description,
                   status,
                   brandItemResponseDto.CreatedAt,
                   brandItemResponseDto.DirectParentBrandOid,
                   brandItemResponseDto.RootBrandOid,
                   customProperties);
    }

    /// <summary>
    /// Every request body goes through this method, so changing the serializer settings field
    /// changes the JSON sent to every endpoint.
    /// </summary>
    private string Serialize(object dto) => serializationService.Serialize(dto, serializerSettings);

    /// <summary>
    /// Copies the read-only properties into a mutable dictionary, which the request DTOs take.
    /// </summary>
    private static Dictionary<string, string> ToDictionary(IReadOnlyDictionary<string, string> readOnlyDictionary) =>
        readOnlyDictionary.ToDictionary(i => i.Key, i => i.Value);

    /// <summary>
    /// Maps the domain life-cycle status to the backend's status enum and sends its name as text.
    /// </summary>
    private static string? ToStatusString(BrandLifeCycleStatus status) => ToStatus(status).ToString();

    private static Selratia.BrandAndDesign.Abstractions.Shared.Status ToStatus(BrandLifeCycleStatus status)
    {
        return BrandAndDesignLifeCycleStatus.Map(status);
    }

    /// <summary>
    /// Read from the user's settings on every access. A missing settings object or URL gives "",
    /// which leaves only the relative path in the URI string.
    /// </summary>
    private string ExternalUrlBrandAndDesignBackend => userState.GetSettingsDto()?.ExternalUrlBrandAndDesignBackend ?? "";

    private string GetCurrentPlatformId()
    {
        // Read and debug-logged each time a URI is built, so BrandCreateAsync logs the platform id
        // several times per SKU.
        var platformId = colibriPlatformProvider.GetPlatformId();
        logger.DebugFormat("Platform ID: {0}", platformId);
        return platformId;
    }
}
