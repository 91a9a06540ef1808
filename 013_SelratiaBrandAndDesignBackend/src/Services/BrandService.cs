/*
 * Creates, edits, copies, deletes and reads brands and their sub brands, and assembles the
 * response objects for them. Each write changes entities through the repositories and then commits
 * once through the unit of work; where the code does so, a separate repository call then stamps
 * the modification date. Reads collect a brand, its direct sub brands and every brand item under
 * both. They then enrich that set in batches: property data through the property facade, and
 * standards, color quality templates, jobs and images through their repositories and services. The
 * item service is shared with the brand item code for deleting, cloning and image lookup, and the
 * claims principal provider supplies permission flags and folder access.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.BrandAndDesign.Backend.Adapters;
using Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Adapters.Facades.B2BWs;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.BrandAndDesign.Backend.Resources.Request;
using Selratia.Framework.Architecture;
using Selratia.Permissions;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Services;

public class BrandService(
    IBrandRepository brandRepository,
    ISubBrandRepository subBrandRepository,
    IAbstractBrandRepository abstractBrandRepository,
    IUnitOfWork unitOfWork,
    IBrandItemRepository brandItemRepository,
    IFromColibriStandardRepository fromSelratiaStandardRepository,
    IFromColibriColorQualityTemplateRepository fromSelratiaColorQualityTemplateRepository,
    BrandItemService brandItemService,
    PropertyFacade propertyFacade,
    ILogger<BrandService> logger,
    IUniversalSearchRepository universalSearchRepository,
    IColibriPrincipalProvider brandAndDesignClaimsPrincipalProvider,
    IColorHubConcernService colorHubConcernService,
    IFolderApi folderApi,
    IFromColibriColorQualityJobRepository fromSelratiaColorQualityJobRepository)
{
    /// <summary>
    /// The method is not async: it returns the task from GetBrandResponseDpoAsync unawaited. The
    /// try block therefore only covers mapping, create and commit. A failure inside the returned
    /// task reaches the caller without being logged here, and ct is not passed on to it.
    /// </summary>
    public Task<BrandResponseDpo> InsertBrandAsync(CreateBrandRequestDto createBrand, CancellationToken ct = default)
    {
        // DomainException is rethrown as is. Any other exception is logged first and then
        // rethrown, so callers see the same exception in both cases.
        try
        {
            // Map from the DTO
            var brand = Map(createBrand, newIdCreationDelegate: () =>
            {
                // The delegate runs only when the request carries no usable Id, because Map
                // invokes it lazily. It blocks the calling thread on the asynchronous ID request.
                // If that request fails, .Result throws an AggregateException, which the general
                // catch below logs.
                var newId = Task.Run(async () => await universalSearchRepository.GetNewIdAsync(ct), ct)
                    .Result;
                return newId.ToString();
            });
            brandRepository.Create(brand);
            // Commit comes before building the response, because the response reads the
            // modification date back from the repository.
            unitOfWork.Complete();
            return GetBrandResponseDpoAsync(brand);
        }
        catch (DomainException)
        {
            throw;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Unknown error during Brand insert.");
            throw;
        }
    }

    /// <summary>
    /// Partial update: each field left null in the body is skipped, so only the supplied parts
    /// change. For example, a body with just NewName "Summer" leads to one Rename call and nothing
    /// else. A missing BrandOid falls through to the lookup with Guid.Empty and fails there with
    /// BrandNotFoundException unless such a brand exists.
    /// </summary>
    public async Task<BrandResponseDpo> ChangeBrandAsync(BrandChangeRequestDto body, CancellationToken ct)
    {
        Check.ArgumentNullCheck(body, nameof(body), nameof(ChangeBrandAsync));
        var brandOid = body.BrandOid ?? Guid.Empty;
        var newName = body.NewName;
        var newDescription = body.NewDescription;
        var newStatus = body.NewStatus;
        var newPropertyData = body.NewPropertyData;

        var brand = brandRepository.GetByOid(brandOid)
                    ?? throw new BrandNotFoundException(brandOid);

        if (newName != null)
            brand.Rename(newName);
        if (newDescription != null)
            brand.ChangeDescription(newDescription);
        // The status string goes through StatusExtensions.Parse and is stored back as the parsed
        // enum's ToString(). Input is therefore normalised to the enum's own name before it
        // reaches the entity.
        if (newStatus != null)
            brand.ChangeStatus(StatusExtensions.Parse(newStatus)
                .ToString());
        // Only the keys present in the supplied dictionary are passed to ChangePropertyData, one
        // call per pair. Keys the body leaves out are never touched here.
        if (newPropertyData != null)
            foreach (var (key, value) in newPropertyData)
                brand.ChangePropertyData(key, value);

        brandRepository.Update(brand);
        unitOfWork.Complete();
        // The modification date is stamped after Complete, in a call of its own, so the response
        // built below picks up the new date.
        brandRepository.UpdateModificationDate(brandOid);

        var resultDto = await GetBrandResponseDpoAsync(brand, ct);

        return resultDto;
    }

    /// <summary>
    /// body.Id is checked with IsNullOrEmpty, while the brand Map uses IsNullOrWhiteSpace. A
    /// whitespace-only Id such as " " is therefore kept here as the sub brand's ID instead of being
    /// replaced.
    /// </summary>
    public async Task<SubBrandResponseDpo> InsertSubBrandAsync(Guid brandOid, CreateBrandRequestDto body,
        CancellationToken ct)
    {
        var parentBrand = brandRepository.GetByOid(brandOid)
                          ?? throw new BrandNotFoundException(brandOid);

        // If body.Id is null, generate a new ID using GetNewIdAsync. Or if not, try to use it.
        var newId = body.Id;
        if (string.IsNullOrEmpty(newId))
        {
            var nextPossibleId = await universalSearchRepository.GetNewIdAsync(ct);
            newId = nextPossibleId.ToString();
        }
        // Check unique name in scope of sub brands of brand
        if (subBrandRepository.GetSubBrandsByParentOid(parentBrand.Oid)
            .Any(s => s.Name == body.Name))
            throw new SubBrandDuplicatedNameException(body.Name);
     

        // create the sub brand
        var subBrand = parentBrand.CreateSubBrand(
            newId,
            body.Name,
            body.Description,
            StatusExtensions.Parse(body.Status),
            body.PropertyData ?? new Dictionary<string, string>());
        
        // The sub brand is created by the parent entity and then registered with its own
        // repository. The parent is also updated, so that both changes land in the single Complete
        // that follows.
        subBrandRepository.Create(subBrand);
        
        // save data
        brandRepository.Update(parentBrand);
        unitOfWork.Complete();
        // The parent brand's modification date is stamped, not the new sub brand's.
        brandRepository.UpdateModificationDate(parentBrand.Oid);

        var resultDto = await GetSubBrandResponseDpoAsync(subBrand, ct);

        return resultDto;
    }

    /// <summary>
    /// Full replace rather than a patch: every field must be present, and the argument checks run
    /// before any lookup. Unlike ChangeBrandAsync, all of name, description, status and property
    /// data are applied unconditionally.
    /// </summary>
    public async Task<SubBrandResponseDpo> UpdateSubBrandAsync(BrandChangeRequestDto body,CancellationToken ct)
    {
        var subBrandOid = body.BrandOid ?? Guid.Empty;
        var newName = body.NewName;
        var newDescription = body.NewDescription;
        var newStatus = body.NewStatus;
        var newPropertyData = body.NewPropertyData;

        Check.ArgumentNullCheck(subBrandOid, nameof(subBrandOid), nameof(UpdateSubBrandAsync));
        Check.ArgumentNullCheck(newName, nameof(newName), nameof(UpdateSubBrandAsync));
        Check.ArgumentNullCheck(newDescription, nameof(newDescription), nameof(UpdateSubBrandAsync));
        Check.ArgumentNullCheck(newStatus, nameof(newStatus), nameof(UpdateSubBrandAsync));
        Check.ArgumentNullCheck(newPropertyData, nameof(newPropertyData), nameof(UpdateSubBrandAsync));

        var subBrand = subBrandRepository.GetByOid(subBrandOid)
                       ?? throw new BrandNotFoundException(subBrandOid);
        // The duplicate check excludes the sub brand's own Oid, so saving it under its current
        // name passes. ParentBrandOid!.Value throws InvalidOperationException if the stored sub
        // brand has no parent.
        if (subBrandRepository.GetSubBrandsByParentOid(subBrand.ParentBrandOid!.Value)                        .Any(s => s.Name == newName && s.Oid != subBrandOid))
           throw new SubBrandDuplicatedNameException(newName);
        
       
        subBrand.Rename(newName);
        subBrand.ChangeDescription(newDescription);
        subBrand.ChangeStatus(StatusExtensions.Parse(newStatus)
            .ToString());
        foreach (var (key, value) in newPropertyData)
            subBrand.ChangePropertyData(key, value);
        
        subBrandRepository.Update(subBrand);
        unitOfWork.Complete();
        // The date is stamped against the sub brand's own Oid here, whereas InsertSubBrandAsync
        // stamps the parent.
        brandRepository.UpdateModificationDate(subBrandOid);

        var resultDto = await GetSubBrandResponseDpoAsync(subBrand, ct);

        return resultDto;
    }

    /// <summary>
    /// Order matters: both entities are resolved first, so an unknown sub brand or missing parent
    /// throws before anything is deleted. The brand items under the sub brand are removed, then the
    /// sub brand itself, and one Complete commits it all. The cancellation token is not used.
    /// </summary>
    public void DeleteSubBrand(Guid subBrandOid, CancellationToken cancellationToken)
    {
        var subBrand = subBrandRepository.GetByOid(subBrandOid)
                       ?? throw new BrandNotFoundException(subBrandOid);

        // A sub brand without a parent is looked up as Guid.Empty and normally throws
        // BrandNotFoundException naming that value.
        var brand = brandRepository.GetByOid(subBrand.ParentBrandOid ?? Guid.Empty) ??
                    throw new BrandNotFoundException(subBrand.ParentBrandOid ?? Guid.Empty);

        // Find all brand items within the sub brand
        var brandItems = brandItemRepository.GetBrandItemsByBrandOrSubBrandOids([subBrandOid]);

        // Delete all brand items within the sub brand
        brandItemService.DeleteBrandItems(brandItems);
        // The parent is updated so that the deletion is part of the same unit of work, and its
        // modification date is stamped after the commit.
        brandRepository.Update(brand);

        // Delete from repository and commit changes
        subBrandRepository.Delete(subBrandOid);
        unitOfWork.Complete();
        brandRepository.UpdateModificationDate(brand.Oid);
    }
    
    /// <summary>
    /// This goes through GetBrandDetailsByOidAsync, so a missing brand throws
    /// BrandNotFoundException before any delete. That call builds the full details response,
    /// including standards, templates, jobs and images, although only the sub brand list is used
    /// here.
    /// </summary>
    public async Task DeleteBrandAsync(Guid brandOid, CancellationToken ct)
    {
        Check.ArgumentNullCheck(brandOid, nameof(brandOid), nameof(DeleteBrandAsync));

        // The HashSet holds the brand and every direct sub brand Oid, without duplicates, so the
        // item query runs once for the whole tree. For example, a brand with two sub brands gives
        // three Oids.
        HashSet<Guid> brandAndSubBrandOids = [brandOid];

        var brandDetails = await GetBrandDetailsByOidAsync(brandOid, ct);

        foreach (var subBrand in brandDetails.SubBrands)
        {
            brandAndSubBrandOids.Add(subBrand.Oid);
        }

        var brandItems =
            brandItemRepository.GetBrandItemsByBrandOrSubBrandOids(brandAndSubBrandOids.ToList());


        // Brand items go first, then the sub brands, then the brand itself, and a single Complete
        // commits the lot. No modification date is stamped, since the brand no longer exists.
        brandItemService.DeleteBrandItems(brandItems);

        foreach (var subBrand in brandDetails.SubBrands)
        {
            subBrandRepository.Delete(subBrand.Oid);
        }

        brandRepository.Delete(brandOid);
        unitOfWork.Complete();
    }

    public AbstractBrand Find(Guid brandOid)
    {
        return brandRepository.GetByOid(brandOid) ?? throw new BrandNotFoundException(brandOid);
    }

    /// <summary>
    /// Builds the full details view. It gathers the brand and its direct sub brands, every brand
    /// item under them, and the item references to standards, templates and images. Each referenced
    /// set is fetched in one batch, and the results are matched back to each item in memory.
    /// </summary>
    public async Task<BrandDetailsResponseDpo> GetBrandDetailsByOidAsync(Guid brandOid,
        CancellationToken cancellationToken = default)
    {
        var brand = brandRepository.GetByOid(brandOid);
        if (brand == null)
        {
            throw new BrandNotFoundException(brandOid);
        }

        var subBrands = subBrandRepository.GetSubBrandsByParentOid(brandOid);

        var subBrandOids = subBrands
            .Select(subBrand => subBrand.Oid)
            .ToList();

        // The brand's own Oid is added to the list so that items attached directly to the brand
        // are fetched too. Items of deeper sub brands are not included, because only direct
        // children are listed.
        subBrandOids.Add(brandOid);

        var brandItems = brandItemRepository.GetBrandItemsByBrandOrSubBrandOids(subBrandOids)
            .ToList();

        // Standard and image Oids are not de-duplicated, so a standard used by two items is
        // requested twice. Template Oids are de-duplicated with Distinct.
        var standardOids = brandItems
            .SelectMany(brandItem => brandItem.StandardOids)
            .ToList();

        var templateOids = brandItems
            .SelectMany(brandItem => brandItem.CqJobTemplateOids)
            .Distinct()
            .ToList();

        var imageOids = brandItems
            .SelectMany(brandItem => brandItem.ImageOids)
            .ToList();

        var standards = await GetStandardsAsync(standardOids, cancellationToken);
        var colorQualityTemplates = await GetColorQualityJobTemplateAsync(templateOids);
        var images = GetImagesAsync(imageOids);
        // Jobs come back keyed by the pair (template Oid, brand item Oid). That lets the same
        // template carry different jobs for different items.
        var jobsByTemplateAndBrandItem = await FetchJobsByTemplateAndBrandItemAsync(brandItems, cancellationToken);
        var brandItemProperties = await propertyFacade.GetBrandItemPropertiesAsync(brandItems);

        List<AbstractBrand> brandAndSubBrands = [..subBrands, brand];
        var brandProperties = await propertyFacade.GetBrandPropertiesAsync(brandAndSubBrands, cancellationToken);
        
        // Each item receives only the templates, standards and images it references. A template
        // with no jobs for this item gets an empty job list, because a failed TryGetValue leaves
        // jobDpos null.
        var brandItemDtos = brandItems.Select(i => Map(
                i, 
                brandItemService.GetRootBrandOid(i), 
                brandItemProperties[i.Oid],
                [
                    ..colorQualityTemplates
                        .Where(t => i.CqJobTemplateOids.Contains(t.Oid))
                        .Select(t =>
                        {
                            jobsByTemplateAndBrandItem.TryGetValue((t.Oid, i.Oid), out var jobDpos);
                            return new ColorQualityJobTemplateDpo(
                                t.Oid, 
                                t.Name, 
                                t.JobOwner, 
                                t.ModifiedAt,
                                jobDpos?.AsReadOnly() ?? []);
                        })
                ],
                [..standards.Where(standard => i.StandardOids.Contains(standard.Oid))],
                [..images.Where(image => i.ImageOids.Contains(image.Oid))]))
            .ToList();

        // Produces one entry per (brand item, standard) pair, stamped with the item Oid. A
        // standard referenced by two items therefore appears twice, once for each item.
        var standardsWithBrandItemOid = new List<StandardWithBrandItemOidDpo>();
        foreach (var brandItem in brandItems)
        {
            List<StandardWithBrandItemOidDpo> standardWithBrandItemOid =
            [
                ..standards
                    .Where(standard => brandItem.StandardOids.Contains(standard.Oid))
                    .Select(standard => new StandardWithBrandItemOidDpo(standard.Oid,
                        standard.FulltoneSampleOid,
                        standard.Name,
                        standard.CieL,
                        standard.CieA,
                        standard.CieB,
                        standard.CieC,
                        standard.CieH,
                        standard.Contrast,
                        standard.PreviewRgb,
                        standard.CreatedAt,
                        standard.ModifiedAt,
                        standard.BreakdownLevel,
                        standard.CustomProperties,
                        standard.Spectrum,
                        standard.Tolerances,
                        standard.Illuminant,
                        standard.Observer,
                        brandItem.Oid,
                        standard.OffsetL,
                        standard.OffsetA,
                        standard.OffsetB,
                        standard.OffsetGloss
                    ))
            ];

            standardsWithBrandItemOid.AddRange(standardWithBrandItemOid);
        }

        // At brand level, each template lists the jobs of every brand item that uses it. For
        // example, with jobs [a] for item 1 and [b, c] for item 2 under template T, T gets [a, b,
        // c].
        var mappedTemplates = colorQualityTemplates
            .Select(t =>
            {
                var allMappedJobs = jobsByTemplateAndBrandItem
                    .Where(kvp => kvp.Key.templateOid == t.Oid)
                    .SelectMany(kvp => kvp.Value)
                    .ToList();

                var jobsForTemplate = allMappedJobs.Count > 0 ? allMappedJobs.AsReadOnly() : [];

                return new ColorQualityJobTemplateDpo(
                    t.Oid,
                    t.Name,
                    t.JobOwner,
                    t.ModifiedAt,
                    jobsForTemplate);
            })
            .ToList();

        // brandProperties[...] indexes a Dictionary and throws KeyNotFoundException if the
        // property facade returned no entry for the brand or for one of its sub brands.
        return new BrandDetailsResponseDpo(
            brand.Oid,
            brand.Id,
            brand.Name,
            brand.Description,
            brand.Status,
            brand.FolderOid,
            brand.CreatedAt,
            brandRepository.GetModificationDate(brandOid),
            brandProperties[brand.Oid],
            subBrands.Select(i => Map(i, brandProperties[i.Oid])).ToList(),
            brandItemDtos,
            mappedTemplates,
            standardsWithBrandItemOid,
            images,
            GetBrandPermissions()
        );
    }

    // Used for reading a brand without having to fetch all the data
    // Needed for getting the properties
    public async Task<BrandOverviewResponseDpo> GetBrandOverviewByOidAsync(Guid brandOid,
        CancellationToken cancellationToken = default)
    {
        var brand = brandRepository.GetByOid(brandOid);
        if (brand == null)
        {
            throw new BrandNotFoundException(brandOid);
        }

        var subBrands = subBrandRepository.GetSubBrandsByParentOid(brandOid);

        var subBrandOids = subBrands
            .Select(subBrand => subBrand.Oid)
            .ToList();

        subBrandOids.Add(brandOid);

        var brandItems = brandItemRepository.GetBrandItemsByBrandOrSubBrandOids(subBrandOids)
            .ToList();

        // Get properties for all brand items of the brand
        var brandItemProperties = await propertyFacade.GetBrandItemPropertiesAsync(brandItems);

        List<AbstractBrand> brandAndSubBrands = [..subBrands, brand];
        
        ////  Get properties for brand and subbrands
        var brandProperties =
            await propertyFacade.GetBrandPropertiesAsync(brandAndSubBrands, cancellationToken);

        // Unlike the details view, items carry only their own fields, root brand Oid and
        // properties; no standards, templates, jobs or images are fetched.
        var brandItemDpos = brandItems.Select(i => new BrandItemResponseDpo(
            i.Oid,
            i.Id,
            i.Name,
            i.Description,
            i.Status,
            i.BrandOid,
            i.CreatedAt,
            i.CqJobTemplateOids,
            i.StandardOids,
            brandItemService.GetRootBrandOid(i),
            brandItemProperties[i.Oid]
        )).ToList();

        return new BrandOverviewResponseDpo(
            brand.Oid,
            brand.Id,
            brand.Name,
            brand.Description,
            brand.Status,
            brand.FolderOid,
            brand.CreatedAt,
            brandRepository.GetModificationDate(brandOid),
            brandProperties[brand.Oid],
            subBrands.Select(i => Map(i, brandProperties[i.Oid]))
                .ToList(),
            brandItemDpos,
            GetBrandPermissions()
        );
    }

    /// <summary>
    /// Returns eleven entries, one per brand permission, each flagged with whether the current
    /// principal holds it. A principal that cannot be obtained is logged and yields an empty list
    /// instead of an exception.
    /// </summary>
    private IReadOnlyCollection<IBrandPermissionDto> GetBrandPermissions()
    {
        if (brandAndDesignClaimsPrincipalProvider.GetClaimsPrincipal() is not System.Security.Claims.ClaimsPrincipal
            principal)
        {
            logger.LogError("Could not get principal.");
            return [];
        }

        var permissions = new List<IBrandPermissionDto>
        {
            new BrandPermissionDpo(Permission.BrandCreate.Oid, principal.HasColibriPermission(Permission.BrandCreate),
                BrandPermissionEnum.CREATE),
            new BrandPermissionDpo(Permission.BrandView.Oid, principal.HasColibriPermission(Permission.BrandView),
                BrandPermissionEnum.VIEW),
            new BrandPermissionDpo(Permission.BrandEdit.Oid, principal.HasColibriPermission(Permission.BrandEdit),
                BrandPermissionEnum.EDIT),
            new BrandPermissionDpo(Permission.BrandDelete.Oid, principal.HasColibriPermission(Permission.BrandDelete),
                BrandPermissionEnum.DELETE),
            new BrandPermissionDpo(Permission.BrandPrivatepropertiesR.Oid,
                principal.HasColibriPermission(Permission.BrandPrivatepropertiesR),
                BrandPermissionEnum.PRIVATE_PROPERTIES_R),
            new BrandPermissionDpo(Permission.BrandPrivatepropertiesW.Oid,
                principal.HasColibriPermission(Permission.BrandPrivatepropertiesW),
                BrandPermissionEnum.PRIVATE_PROPERTIES_W),
            new BrandPermissionDpo(Permission.BrandPublicpropertiesR.Oid,
                principal.HasColibriPermission(Permission.BrandPublicpropertiesR),
                BrandPermissionEnum.PUBLIC_PROPERTIES_R),
            new BrandPermissionDpo(Permission.BrandPublicpropertiesW.Oid,
                principal.HasColibriPermission(Permission.BrandPublicpropertiesW),
                BrandPermissionEnum.PUBLIC_PROPERTIES_W),
            new BrandPermissionDpo(Permission.CopyBrand.Oid,
                principal.HasColibriPermission(Permission.CopyBrand),
                BrandPermissionEnum.COPY_BRAND),
            new BrandPermissionDpo(Permission.CutBrand.Oid,
                principal.HasColibriPermission(Permission.CutBrand),
                BrandPermissionEnum.CUT_BRAND),
            new BrandPermissionDpo(Permission.ChangeBrandFolder.Oid,
                principal.HasColibriPermission(Permission.ChangeBrandFolder),
                BrandPermissionEnum.CHANGE_BRAND_FOLDER)
        };

        return permissions;
    }


    /// <summary>
    /// No await happens, so all work runs synchronously and the result is wrapped in a completed
    /// task. The list holds the brand first, then one entry per direct sub brand in repository
    /// order.
    /// </summary>
    public Task<List<B2BWsAbstractBrandDetailsResponseDpo>> GetB2BWsAbstractBrandsByBrandOidAsync(Guid brandOid,
        CancellationToken ct)
    {
        var brand = brandRepository.GetByOid(brandOid);
        if (brand == null)
        {
            throw new BrandNotFoundException(brandOid);
        }

        var subBrands = subBrandRepository.GetSubBrandsByParentOid(brandOid);

        var subBrandOids = subBrands
            .Select(subBrand => subBrand.Oid)
            .ToList();

        subBrandOids.Add(brandOid);

        var brandItems = brandItemRepository.GetBrandItemsByBrandOrSubBrandOids(subBrandOids)
            .ToList();

        var imageOids = brandItems
            .SelectMany(brandItem => brandItem.ImageOids)
            .ToList();

        var images = GetImagesAsync(imageOids);

        // Groups items by the Oid of the brand or sub brand they sit under, so that each entry
        // below picks only its own items. Brands or sub brands without items get no key, and their
        // lookups yield an empty list.
        var brandItemsGroupedByBrandOid = new Dictionary<Guid, List<BrandItem>>();

        foreach (var brandItem in brandItems)
        {
            if (!brandItemsGroupedByBrandOid.TryGetValue(brandItem.BrandOid, out var groupedBrandItems))
            {
                groupedBrandItems = [];
                brandItemsGroupedByBrandOid[brandItem.BrandOid] = groupedBrandItems;
            }

            groupedBrandItems.Add(brandItem);
        }

        var b2bWsAbstractBrandDetailsResponseDtos = new List<B2BWsAbstractBrandDetailsResponseDpo>();
        brandItemsGroupedByBrandOid.TryGetValue(brand.Oid, out var brandBrandItems);
        var b2bWsBrandItemResponseDtos = brandBrandItems?.Select(brandItem => new B2BWsBrandItemResponseDpo(
            brandItem.Oid,
            brandItem.Name,
            brandItem.BrandOid,
            brandItem.StandardOids,
            [..images.Where(image => brandItem.ImageOids.Contains(image.Oid))]
        )).ToList() ?? [];

        b2bWsAbstractBrandDetailsResponseDtos.Add(Map(brand, b2bWsBrandItemResponseDtos));

        foreach (var subBrand in subBrands)
        {
            List<BrandItem>? subBrandItems;
            brandItemsGroupedByBrandOid.TryGetValue(subBrand.Oid, out subBrandItems);

            var b2bWsBrandItemResponseSubBrandItems = subBrandItems?.Select(brandItem => new B2BWsBrandItemResponseDpo(
                brandItem.Oid,
                brandItem.Name,
                brandItem.BrandOid,
                brandItem.StandardOids,
                [..images.Where(image => brandItem.ImageOids.Contains(image.Oid))]
            )).ToList() ?? [];

            // Sub brand entries carry the parent brand's FolderOid and isBrand false, because the
            // sub brand overload of Map is given brand.FolderOid.
            b2bWsAbstractBrandDetailsResponseDtos.Add
            (Map(
                    subBrand,
                    brand.FolderOid,
                    b2bWsBrandItemResponseSubBrandItems
                )
            );
        }

        return Task.FromResult(b2bWsAbstractBrandDetailsResponseDtos);
    }

    private static BrandItemDetailsResponseDpo Map(BrandItem i, Guid rootBrandOid,
        IReadOnlyCollection<ICustomPropertyResponseDto> properties,
        IReadOnlyCollection<IColorQualityTemplateResponseDto> colorQualityTemplates,
        IReadOnlyCollection<IStandardResponseDto> standards,
        IReadOnlyCollection<IImageResponseDto> images)
    {
        return new BrandItemDetailsResponseDpo(
            i.Oid, i.Id, i.Name, i.Description, i.Status,
            i.BrandOid, i.CreatedAt, i.CqJobTemplateOids, i.StandardOids, properties,
            rootBrandOid, colorQualityTemplates, standards, images
        );
    }

    private static SubBrandResponseDpo Map(SubBrand i, IReadOnlyCollection<ICustomPropertyResponseDto> properties)
    {
        return new SubBrandResponseDpo(i.Oid, i.Id, i.Name, i.Description, i.Status, i.CreatedAt, i.ParentBrandOid,
            properties);
    }

    /// <summary>
    /// Paging is delegated to the repository, with a predicate that keeps only sub brands whose
    /// parent is brandOid. Sub brands with no parent never match. Property data is then fetched for
    /// the page in one batch.
    /// </summary>
    public Task<List<SubBrandResponseDpo>> FindSubBrandsByBrandOidAsync(PaginationFilter filter, Guid brandOid,
        CancellationToken ct)
    {
        var pageSize = filter.PageSize;
        var pageNumber = filter.PageNumber;
        var subBrandsPaged = subBrandRepository.FilterPaged(in pageSize, in pageNumber,
            subBrand => subBrand.ParentBrandOid is { } parentBrandOid && parentBrandOid == brandOid).ToArray();

        return GetSubBrandResponseDpoAsync(subBrandsPaged, ct);
    }

    /// <summary>
    /// Lists the brands visible to the current user, found from the user's groups through the
    /// folders those groups can access. Unlike GetBrandPermissions, a missing principal throws
    /// here.
    /// </summary>
    public async Task<List<BrandWithFolderNameResponseDpo>> GetBrandOverview(CancellationToken ct)
    {
        var principal = brandAndDesignClaimsPrincipalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal
                        ?? throw new Exception("Could not get principal.");

        var groups = principal.UserGroupsFromClaims().ToList();

        var folderWithNamePairs = await folderApi.AccessibleFolderOidsWithNamesAsync(groups, ct);

        // ToDictionary throws an ArgumentException if the folder API returns the same FolderOid
        // twice.
        var folderOidToNameDict = folderWithNamePairs.ToDictionary(fwn => fwn.FolderOid, fwn => fwn.FolderName);

        // Brands are fetched for all accessible folders in one call, and each brand is tagged with
        // its folder's name from the dictionary.
        var overviewDtoAsyncTask = GetBrandWithFolderNameResponseDpoAsync(
            [.. brandRepository.GetBrandsByFolderOid([.. folderOidToNameDict.Keys])],
            folderOidToNameDict,
            ct);
        var overviewDtoResult = await overviewDtoAsyncTask;

        return overviewDtoResult;
    }
    
    public async Task<List<BrandResponseDpo>> GetBrandsByFolderOidAsync(Guid folderOid, CancellationToken ct)
    {
        var brands = brandRepository.GetBrandsByFolderOid(folderOid).ToArray();
        return await GetBrandResponseDpoAsync(brands, ct);
    }

    /// <summary>
    /// The preview RGB is computed from the standard's CIE L, a and b values through RgbMapper,
    /// rather than taken from the source record.
    /// </summary>
    private async Task<List<StandardDpo>> GetStandardsAsync(IList<Guid> standardOids, CancellationToken ct)
    {
        var standards = await fromSelratiaStandardRepository.GetStandardsAsync(standardOids, ct);
        return [..standards.Select(i => new StandardDpo(
            i.Oid, i.FulltoneSampleOid, i.Name, i.CieL, i.CieA,
            i.CieB, i.CieC, i.CieH, i.Contrast,
            RgbMapper.Map(i.CieL, i.CieA, i.CieB),
            i.CreatedAt, i.ModifiedAt, i.BreakdownLevel, i.CustomProperties,
            i.Spectrum, i.Tolerances, i.Illuminant, i.Observer,
            i.OffsetL, i.OffsetA, i.OffsetB, i.OffsetGloss
        ))];
    }

    private async Task<List<ColorQualityJobTemplateDpo>> GetColorQualityJobTemplateAsync(IList<Guid> colorQualityOids)
    {
        var cqJobTemplates = await fromSelratiaColorQualityTemplateRepository.GetColorQualityJobTemplatesAsync(colorQualityOids);
        return [..cqJobTemplates.Select(cqJobTemplate => cqJobTemplate)];
    }

    /// <summary>
    /// Template and item Oids are de-duplicated before the single repository search, and the
    /// resulting dictionary is returned unchanged. Pairs that have no jobs are simply absent from
    /// it, so callers use TryGetValue or filter by key.
    /// </summary>
    private async Task<Dictionary<(Guid templateOid, Guid brandItemOid), List<ColorQualityJobDpo>>>
        FetchJobsByTemplateAndBrandItemAsync(List<BrandItem> brandItems, CancellationToken ct)
    {
        var templateOids = brandItems
            .SelectMany(bi => bi.CqJobTemplateOids)
            .Distinct()
            .ToList();

        var brandItemOids = brandItems
            .Select(bi => bi.Oid)
            .Distinct()
            .ToList();

        var results = await fromSelratiaColorQualityJobRepository.SearchByBrandItemsAndTemplatesAsync(templateOids, brandItemOids, ct);

        return results;
    }

    /// <summary>
    /// Runs synchronously, with one FindImage call per Oid in input order. Duplicate Oids produce
    /// duplicate entries, and the result keeps only Oid, owning item Oid and name.
    /// </summary>
    private List<ImageResponseDpo> GetImagesAsync(IList<Guid> imageOids)
    {
        var images = imageOids.Select(oid => brandItemService.FindImage(oid)).ToList();
        return [..images.Select(i => new ImageResponseDpo(i.Oid, i.BrandItemOid, i.Name))];
    }

    /// <summary>
    /// Builds the export tree recursively. A brand or sub brand that is not approved yields null,
    /// and its whole subtree is dropped, because its children are never visited. Its children are
    /// rebuilt by recursing on their own Oids, and only non-null results are kept.
    /// </summary>
    private async Task<BrandDto?> GetBrandDetailsForColorHubAsync(Guid brandOrSubBrandOid, CancellationToken ct)
    {
        var brandOrSubBrand = abstractBrandRepository.GetByOid(brandOrSubBrandOid);
        if (brandOrSubBrand == null)
        {
            throw new BrandNotFoundException(brandOrSubBrandOid);
        }

        if (!brandOrSubBrand.IsApproved)
        {
            // Ignore brand if not approved for marketing
            return null;
        }

        List<BrandDto> subBrandDtos = new();

        // Recurse to build SubBrands
        var subBrands = subBrandRepository.GetSubBrandsByParentOid(brandOrSubBrandOid);
        foreach (var subBrand in subBrands)
        {
            var brandDto = await GetBrandDetailsForColorHubAsync(subBrand.Oid, ct); // recurse deeper
            if (brandDto is not null) // Only add if approved items are found
            {
                subBrandDtos.Add(brandDto);
            }
        }

        // Build BrandItems
        List<BrandItemDto> brandItemDtos = new();
        var brandItems = brandItemRepository.GetBrandItemsByBrandOrSubBrandOids([brandOrSubBrandOid]);
        foreach (var brandItem in brandItems)
        {
            // Only items whose status string equals Status.Approved.ToString() are exported. Each
            // one costs its own standard fetch, image lookups and property fetch, so the work
            // grows with the number of approved items.
            if (brandItem.Status != Status.Approved.ToString())
            {
                continue;
            }

            var standards = await GetStandardsAsync(brandItem.StandardOids.ToList(), ct);
            var images = brandItem.ImageOids.Select(oid => brandItemService.FindImage(oid)).ToList();

            var standardPoints = brandItemService.GetStandardPoints(brandItem);
            var propertyData = await propertyFacade.GetBrandItemPropertiesAsync([brandItem], ct);

            brandItemDtos.Add(
                BrandItemMapper.Map(brandItem, propertyData.First().Value, standards, images, standardPoints));
        }

        // Build Brand properties
        var brandProperties = await propertyFacade.GetBrandPropertiesAsync([brandOrSubBrand], ct);
        var customProperties =
            brandProperties.First().Value.Select(c => BrandCustomPropertyMapper.Map(c)).ToList();

        return new BrandDto(
            brandOrSubBrand.Oid,
            brandOrSubBrand.Name,
            "",
            brandOrSubBrand.Description,
            brandItemDtos,
            subBrandDtos,
            customProperties);
    }

    /// <summary>
    /// Always exports from the root of the tree: the Oid is walked up to the top brand before the
    /// export tree is built. A root that is not approved returns null and leads to an
    /// ArgumentException, logged as a warning first.
    /// </summary>
    public async Task<bool> PushBrandToColorHub(Guid brandOrSubBrandOid, CancellationToken ct)
    {
        // Brand to Color Hub always uses the root brand
        var brandOid = GetBrandRoot(brandOrSubBrandOid)
                      ?? throw new ArgumentNullException(nameof(brandOrSubBrandOid));

        var brandDto = await GetBrandDetailsForColorHubAsync(brandOid, ct);
        if (brandDto is null)
        {
            // No approved items
            logger.LogWarning("Attempted to push unapproved brand.");
            throw new ArgumentException("Selected Brand has no approved items to push to Color Hub.");
        }

        var pushed = await colorHubConcernService.PushToColorHub(brandDto);
        return pushed;
    }

    /// <summary>
    /// Walks up the parent chain. For sub brand S under brand B, the call finds S, recurses with B,
    /// finds no sub brand for B and returns B. A sub brand without a parent ends the walk with
    /// null.
    /// </summary>
    private Guid? GetBrandRoot(Guid? brandOrSubBrandOid)
    {
        if (brandOrSubBrandOid is null)
        {
            return null;
        }

        var subBrand = subBrandRepository.GetByOid(brandOrSubBrandOid.Value);
        if (subBrand == null)
        {
            return brandOrSubBrandOid;
        }

        return GetBrandRoot(subBrand.ParentBrandOid);
    }

    /// <summary>
    /// Copies the brand into newFolderOid under a new ID and name, keeping description, status and
    /// property data. Each direct sub brand is copied under the new brand, and then each brand item
    /// is cloned under the copy of its owner. Items of deeper sub brands are not fetched here.
    /// </summary>
    public async Task<BrandDetailsResponseDpo> SaveAsAsync(Guid originalBrandOid, Guid newFolderOid,
        string newBrandName,
        CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(originalBrandOid, nameof(originalBrandOid), nameof(SaveAsAsync));
        Check.ArgumentNullCheck(newFolderOid, nameof(newFolderOid), nameof(SaveAsAsync));
        Check.ArgumentNullCheck(newBrandName, nameof(newBrandName), nameof(SaveAsAsync));

        // Maps each original brand or sub brand Oid to its copy's Oid, so that a cloned item can
        // be attached to the right new parent.
        Dictionary<Guid, Guid> brandOidMapFromOriginalToCopy = new();

        var originalBrand = brandRepository.GetByOid(originalBrandOid)
                            ?? throw new BrandNotFoundException(originalBrandOid);
        var originalSubBrands = subBrandRepository.GetSubBrandsByParentOid(originalBrandOid);

        var newBrandId = await universalSearchRepository.GetNewIdAsync(ct);
        var copiedBrand = new Brand((NotEmptyString)newBrandId.ToString(), newBrandName, originalBrand.Description,
            StatusExtensions.Parse(originalBrand.Status), newFolderOid, originalBrand.PropertyData);

        brandRepository.Create(copiedBrand);
        brandOidMapFromOriginalToCopy.Add(originalBrand.Oid, copiedBrand.Oid);

        foreach (var originalSubBrand in originalSubBrands)
        {
            var newSubBrandId = await universalSearchRepository.GetNewIdAsync(ct);
            var copiedSubBrand = new SubBrand((NotEmptyString)newSubBrandId.ToString(), originalSubBrand.Name,
                originalSubBrand.Description,
                StatusExtensions.Parse(originalSubBrand.Status), copiedBrand.Oid,
                originalSubBrand.PropertyData);
            subBrandRepository.Create(copiedSubBrand);
            brandOidMapFromOriginalToCopy.Add(originalSubBrand.Oid, copiedSubBrand.Oid);
        }

        // Fetch brand items of the brand and sub brands
        var originalBrandOidAndOriginalSubBrandOidHashSet = new HashSet<Guid>();
        originalBrandOidAndOriginalSubBrandOidHashSet.Add(originalBrandOid);
        originalBrandOidAndOriginalSubBrandOidHashSet.UnionWith(originalSubBrands.Select(i => i.Oid));
        var originalBrandItems =
            brandItemRepository.GetBrandItemsByBrandOrSubBrandOids(originalBrandOidAndOriginalSubBrandOidHashSet
                .ToArray());
        // Brands and sub brands are committed before cloning starts, so the new owners exist when
        // the item service creates items under them.
        unitOfWork.Complete();

        foreach (var originalBrandItem in originalBrandItems)
        {
            // Items are fetched by exactly the keys in this map, so each lookup is expected to
            // hit. A miss throws with both Oids and the item name.
            if (!brandOidMapFromOriginalToCopy.TryGetValue(originalBrandItem.BrandOid, out var newBrandOid))
            {
                throw new Exception(
                    $"Mapping of original ({originalBrandItem.BrandOid}) to new (Sub) Brand OID failed on BrandItem '{originalBrandItem.Name}' ({originalBrandItem.Oid})");
            }

            // This ID request gets default instead of ct, so the caller's token does not cancel
            // it.
            var newBrandItemId = await universalSearchRepository.GetNewIdAsync(default);
            await brandItemService.CloneBrandItemAsync(
                newBrandOid,
                newBrandItemId.ToString(),
                originalBrandItem.Name,
                originalBrandItem.Description,
                originalBrandItem.Status,
                originalBrandItem.PropertyData,
                originalBrandItem.StandardOids,
                originalBrandItem.CqJobTemplateOids,
                originalBrandItem.ImageOids,
                ct
            );
        }

        // The result is re-read through the full details path, so the response reflects the
        // committed copy.
        var brandDetails = await GetBrandDetailsByOidAsync(copiedBrand.Oid);
        return brandDetails;
    }

    /// <summary>
    /// Wraps the list version. Single() throws unless exactly one response comes back.
    /// </summary>
    private async Task<BrandResponseDpo> GetBrandResponseDpoAsync(Brand brand, CancellationToken ct = default)
    {
        var brandResponse = await GetBrandResponseDpoAsync([brand], ct);
        return brandResponse.Single();
    }

    /// <summary>
    /// Properties are fetched once for the whole set. The modification date, however, is read with
    /// one repository call per brand inside GetBrandResponseDpo.
    /// </summary>
    private async Task<List<BrandResponseDpo>> GetBrandResponseDpoAsync(IReadOnlyCollection<Brand> brands, CancellationToken ct)
    {
        var properties = await propertyFacade.GetBrandPropertiesAsync(brands, ct);
        return brands.Select(i => GetBrandResponseDpo(i, properties)).ToList();
    }

    private async Task<List<BrandWithFolderNameResponseDpo>> GetBrandWithFolderNameResponseDpoAsync(
        IReadOnlyCollection<Brand> brands,
        Dictionary<Guid, string> folderOidToNameDict,
        CancellationToken ct)
    {
        var properties = await propertyFacade.GetBrandPropertiesAsync(brands, ct);
        return brands.Select(i => GetBrandWithFolderNameResponseDpo(i, properties, folderOidToNameDict)).ToList();
    }

    private BrandResponseDpo GetBrandResponseDpo(
        Brand brand,
        Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>> properties)
    {
        return new BrandResponseDpo(
            brand.Oid,
            brand.Id,
            brand.Name,
            brand.Description,
            brand.Status,
            brand.FolderOid,
            brand.CreatedAt,
            brandRepository.GetModificationDate(brand.Oid),
            properties[brand.Oid]);
    }

    private BrandWithFolderNameResponseDpo GetBrandWithFolderNameResponseDpo(
        Brand brand,
        Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>> properties,
        Dictionary<Guid, string> folderOidToNameDict)
    {
        // A folder not in the dictionary leaves folderName null, which is replaced by an empty
        // name in the response.
        folderOidToNameDict.TryGetValue(brand.FolderOid, out var folderName);

        return new BrandWithFolderNameResponseDpo(
            brand.Oid,
            brand.Id,
            brand.Name,
            brand.Description,
            brand.Status,
            brand.FolderOid,
            brand.CreatedAt,
            brandRepository.GetModificationDate(brand.Oid),
            properties[brand.Oid],
            folderName is not null ? folderName : ""
        );
    }

    /// <summary>
    /// Wraps the list version, and Single() throws unless exactly one response comes back.
    /// </summary>
    private async Task<SubBrandResponseDpo> GetSubBrandResponseDpoAsync(SubBrand subBrand,
        CancellationToken ct)
    {
        var subBrandResponse = await GetSubBrandResponseDpoAsync([subBrand], ct);
        return subBrandResponse.Single();
    }

    private async Task<List<SubBrandResponseDpo>> GetSubBrandResponseDpoAsync(
        IReadOnlyCollection<SubBrand> subBrands, CancellationToken ct)
    {
        var properties = await propertyFacade.GetBrandPropertiesAsync(subBrands, ct);
        return subBrands.Select(i => GetSubBrandResponseDpo(i, properties)).ToList();
    }

    private static SubBrandResponseDpo GetSubBrandResponseDpo(
        SubBrand subBrand,
        Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>> properties
    )
    {
        return new SubBrandResponseDpo(
            subBrand.Oid,
            subBrand.Id,
            subBrand.Name,
            subBrand.Description,
            subBrand.Status,
            subBrand.CreatedAt,
            subBrand.ParentBrandOid,
            properties[subBrand.Oid]);
    }

    /// <summary>
    /// The ID delegate runs only when body.Id is null, empty or whitespace, so the ID request in
    /// InsertBrandAsync is skipped when the caller supplies an ID. Missing property data becomes an
    /// empty dictionary.
    /// </summary>
    private static Brand Map(CreateBrandRequestDto body, Func<string> newIdCreationDelegate) => new(
        id: string.IsNullOrWhiteSpace(body.Id) ? newIdCreationDelegate.Invoke() : body.Id,
        name: body.Name,
        description: body.Description,
        status: StatusExtensions.Parse(body.Status),
        folderOid: body.FolderOid ?? Guid.Empty,
        propertyData: body.PropertyData ?? new Dictionary<string, string>());
    
    /// <summary>
    /// Builds the B2B entry for a sub brand with isBrand false. The folder Oid is passed in by the
    /// caller because the sub brand record does not supply one here.
    /// </summary>
    private static B2BWsAbstractBrandDetailsResponseDpo Map(SubBrand subBrand,
        Guid brandFolderOid,
        IReadOnlyCollection<IB2BWsBrandItemResponseDto> brandItems) => new(
        oid: subBrand.Oid,
        name: subBrand.Name,
        folderOid: brandFolderOid,
        isBrand: false,
        brandItems: brandItems);

    /// <summary>
    /// Builds the B2B entry for a brand with isBrand true, using the brand's own folder Oid.
    /// </summary>
    private static B2BWsAbstractBrandDetailsResponseDpo Map(Brand
        brand, IReadOnlyCollection<IB2BWsBrandItemResponseDto> brandItems) => new(
        oid: brand.Oid,
        name: brand.Name,
        folderOid: brand.FolderOid,
        isBrand: true,
        brandItems: brandItems);
}
