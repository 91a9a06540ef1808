/*
 * Manages dealer packages: it builds a package from aliases of products, collections, cans and
 * shades, edits and deletes those aliases, and publishes versions. Publishing writes the package
 * as a one-element JSON array into a memory stream through a v1 or v2 exporter strategy. The JSON
 * text is then either stored in the version record, or compressed into blob storage with an empty
 * JSON field on the version and an optional service bus message to a tenant. Each publish is
 * guarded per package by the progress tracker, which owns the cancellation source, and is reported
 * step by step through the progress reporter. Imports run the other way: a compressed blob is
 * read, deserialized and its first package handed to the importer. A per-package default version
 * record is created on first publish or first listing, and it decides which version JSON is served
 * by package name.
 */
using Selratia.ColorHub.ApiExporter;
using Selratia.ColorHub.ApiExporter.Exporter;
using Selratia.ColorHub.ApiExporter.Exporter.ApiExporter;
using Selratia.ColorHub.ApiExporter.Exporter.ApiLoader;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.PackageImporter;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.ServiceBus.Messages;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Dtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Extensions.Logging;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.PackageImporter.JsonModels;
using Selratia.ColorHub.Utils;
using System.Text.Json;
using Selratia.ColorHub.DomainEx;
using Selratia.Framework.ServiceBus.Interfaces;

namespace Selratia.ColorHub.Services
{
    /// <summary>
    /// Coordinates many alias services and repositories. Its only state besides the injected
    /// dependencies is the API data cache; per-package publish exclusivity comes from the progress
    /// tracker.
    /// </summary>
    public class DealerPackageService : IDealerPackageService
    {
        /// <summary>
        /// Built in the constructor rather than injected, so it lives as long as this service
        /// instance. It is passed to every export and kept between publishes until ResetCache
        /// clears it.
        /// </summary>
        private readonly ApiDataCache apiDataCache;
        private readonly IBlobStorageService blobStorageService;
        /// <summary>
        /// Sends a PackagePublishedMessage to a tenant when a storage publish is given a tenant id.
        /// </summary>
        private readonly IMessagePublisherService<PackagePublishedMessage> messagePublisherService;
        private readonly ICanAliasService canAliasService;
        private readonly ICollectionAliasService collectionAliasService;
        private readonly ICollectionService collectionService;
        private readonly IColorAssignmentService colorAssignmentService;
        private readonly IDealerPackageRepository dealerPackageRepository;
        private readonly IDealerPackageVersionRepository dealerPackageVersionRepository;
        private readonly IDefaultVersionRepository defaultVersionRepository;
        private readonly IColorService colorService;
        private readonly IProductAliasService productAliasService;
        private readonly ISecretService secretService;
        private readonly IShadeAliasService shadeAliasService;
        private readonly IShadePropertyTypeService shadePropertyTypeService;
        private readonly IShadeService shadeService;
        private readonly ISingleShadeAliasService singleShadeAliasService;
        private readonly IPackageImporterService packageImporterService;
        private readonly ILogger<DealerPackageService> logger;
        /// <summary>
        /// A configuration key, not a container name; blobStorageService.GetContainerNameFromKey
        /// turns it into the container used for package blobs.
        /// </summary>
        private const string PackagesContainerKey = "PackagesContainer";
        private readonly IRecipeService recipeService;
        private readonly IAliasesService aliasesService;
        private readonly IIngredientService ingredientService;
        private readonly ICanService canService;
        private readonly IPosSettingsService settingsService;
        /// <summary>
        /// Typed loggers handed to ApiLoaderV1 and ApiLoaderV2 when GetApiExporterStrategy builds
        /// them.
        /// </summary>
        private readonly ILogger<ApiLoaderV1> v1Logger;
        private readonly ILogger<ApiLoaderV2> v2Logger;
        /// <summary>
        /// The tracker holds one registration per package id while a publish runs, and its
        /// cancellation source lets CancelPublish stop that publish. The reporter sends percentage
        /// messages, where -1 marks a cancellation.
        /// </summary>
        private readonly IPublishProgressReporter progressReporter;
        private readonly IPublishProgressTracker progressTracker;

        public DealerPackageService(
                          IDealerPackageRepository dealerPackageRepository,
                          IDealerPackageVersionRepository dealerPackageVersionRepository,
                          ICollectionAliasService collectionAliasService,
                          IProductAliasService productAliasService,
                          ICanAliasService canAliasService,
                          IColorAssignmentService colorAssignmentService,
                          IShadeService shadeService,
                          ICollectionService collectionService,
                          IRecipeService recipeService,
                          IColorService colorService,
                          IShadeAliasService shadeAliasService,
                          ISingleShadeAliasService singleShadeAliasService,
                          IAliasesService aliasesService,
                          IIngredientService ingredientService,
                          ICanService canService,
                          IShadePropertyTypeService shadePropertyTypeService,
                          IDefaultVersionRepository defaultVersionRepository,
                          ISecretService secretService,
                          IBlobStorageService blobStorageService,
                          IMessagePublisherService<PackagePublishedMessage> messagePublisherService,
                          IPackageImporterService packageImporterService,
                          ILogger<DealerPackageService> logger,
                          ILogger<ApiLoaderV1> v1Logger,
                          ILogger<ApiLoaderV2> v2Logger,
                          IPosSettingsService settingsService,
                          IPublishProgressReporter progressReporter,
                          IPublishProgressTracker progressTracker)
        {
            this.dealerPackageRepository = dealerPackageRepository;
            this.dealerPackageVersionRepository = dealerPackageVersionRepository;
            this.secretService = secretService;
            this.canAliasService = canAliasService;
            this.productAliasService = productAliasService;
            this.colorAssignmentService = colorAssignmentService;
            this.shadeService = shadeService;
            this.collectionService = collectionService;
            this.shadeAliasService = shadeAliasService;
            apiDataCache = new ApiDataCache();
            this.defaultVersionRepository = defaultVersionRepository;
            this.shadePropertyTypeService = shadePropertyTypeService;
            this.colorService = colorService;
            this.singleShadeAliasService = singleShadeAliasService;
            this.blobStorageService = blobStorageService;
            this.messagePublisherService = messagePublisherService;
            this.collectionAliasService = collectionAliasService;
            this.recipeService = recipeService;
            this.aliasesService = aliasesService;
            this.ingredientService = ingredientService;
            this.canService = canService;
            this.settingsService = settingsService;
            this.v1Logger = v1Logger;
            this.v2Logger = v2Logger;
            this.packageImporterService = packageImporterService;
            this.logger = logger;
            this.progressReporter = progressReporter;
            this.progressTracker = progressTracker;
        }

        public async Task<DealerPackage> CreateDealerPackage(string name)
        {
            // New packages start with an empty list of shade property types;
            // AssignShadePropertyTypes fills them later.
            var dealerPackage = new DealerPackage(name, new List<ShadePropertyType>());
            var saved = await dealerPackageRepository.Save(dealerPackage);
            return saved;
        }

        public async Task<DealerPackage?> GetDealerPackageByName(string name)
        {
            var dealerPackage = await dealerPackageRepository.GetDealerPackageByName(name);
            return dealerPackage;
        }

        public async Task<string?> GetDealerPackageName(Guid id)
        {
            var name = await dealerPackageRepository.GetDealerPackageName(id);
            return name;
        }


        public async Task<IList<string>> GetDealerPackageNames(IList<Guid> ids)
        {
            var name = await dealerPackageRepository.GetDealerPackageNames(ids);
            return name;
        }



        /// <summary>
        /// Creates product aliases for all given products. Then, for each product with color
        /// assignments, it creates collection aliases for the collections that hold the shades of
        /// its assigned colors. Example: a product assigned to colors C1 and C2 has shades S1 in
        /// collection A, S2 in collection A and S3 in no collection; this yields collection ids
        /// [A], linked to the new product alias.
        /// </summary>
        public async Task<IList<ProductAlias>> AddProductsToDealerPackage(Guid dealerPackageId, List<Guid> productIds)
        {
            var productAliases = await productAliasService.CreateProductAliases(productIds, dealerPackageId);
            var colorsPerProduct = await colorAssignmentService.GetAllAssignmentsPerProducts(productIds);




            // Groups assignments by product so each alias can look up its own list in one step.
            var colorsByProduct = colorsPerProduct.GroupBy(assignment => assignment.ProductId)
                                                  .ToDictionary(group => group.Key, group => group.ToList());




            // When no product has any assignment the result is empty, although the product aliases
            // from the first call have already been created.
            if (colorsPerProduct.Count <= 0) return new List<ProductAlias>();

            // Tracks whether at least one alias found assignments; if none did, an empty list is
            // returned instead of the aliases.
            bool hasProductAlias = false; 
            foreach (var productAlias in productAliases)
            {
                if (colorsByProduct.TryGetValue(productAlias.ProductId, out var value))
                {
                    hasProductAlias = true;

                    var coloursIdsPerProduct = value.Select(assignment => assignment.TargetColorId).ToList();

                    var shades = await shadeService.GetAllShadesByColorIds(coloursIdsPerProduct);

                    // Shades without a collection are skipped and duplicates removed, so each
                    // collection id is passed only once for this product alias.
                    var collectionIdsPerProduct = shades.Where(shade => shade.CollectionId.HasValue)
                                                        .Select(shade => shade.CollectionId!.Value)
                                                        .Distinct()
                                                        .ToList();
                    // The product alias id, not the product id, is what links the new collection
                    // aliases.
                    await AddCollectionToDealerPackage(dealerPackageId, collectionIdsPerProduct, productAlias.Id);
                }
            }

            return hasProductAlias ? productAliases : new List<ProductAlias>();
        }

        public async Task<IList<SingleShadeAlias>> AddSingleShadesToDealerPackage(Guid dealerPackageId, List<Guid> shadeIds)
        {
            var singleShadeAliases = await singleShadeAliasService.CreateSingleShadeAliases(shadeIds, dealerPackageId);
            return singleShadeAliases;
        }

        /// <summary>
        /// Page and page size come from the filter, and the total count and page content come from
        /// the shade query. The ids of every shade already held as a single shade alias in this
        /// package are passed alongside.
        /// </summary>
        public async Task<CollectionShadePaginationDto<ShadeRgbDto>> GetShadesAvailableForTransfer(Guid collectionId, Guid dealerPackageId, PaginationFilteringDto pagingFilteringDto)
        {
            var paginatedShades = await shadeService.GetShadesByCollectionAndSearchTermPaginated(collectionId, pagingFilteringDto);
            var shadesFromSource = await singleShadeAliasService.GetSingleShadeAliasesForDealerPackage(dealerPackageId);
            var shadesIdsFromSource = shadesFromSource.Select(s => s.ShadeId).ToList();
            var collectionShadePaginated = new CollectionShadePaginationDto<ShadeRgbDto>(pagingFilteringDto.Page, pagingFilteringDto.PageSize,
                                                                                   paginatedShades.totalCount,  paginatedShades.shades, shadesIdsFromSource);

            return collectionShadePaginated;
        }

        /// <summary>
        /// Lists the collections that have no collection alias for this product yet. The aliased
        /// collection ids are excluded from the full collection list, and the rest are converted to
        /// CollectionDto by explicit cast.
        /// </summary>
        public async Task<IList<CollectionDto>> GetAllCollectionsByProductId(Guid productId)
        {
            var collectionAliases = await collectionAliasService.GetCollectionAliasesByProduct(new Collection<Guid> { productId });
            var collectionIds = collectionAliases.Select(collectionAlias => collectionAlias.CollectionId).ToList();
            var collectionsWithoutAlreadyExported = await collectionService.GetAllCollectionsWithExclude(collectionIds);
            return collectionsWithoutAlreadyExported.Select(collection => (CollectionDto)collection).ToList();
        }

        public async Task<DealerPackageShadePropertyTypesResult?> GetShadePropertyTypesById(Guid id)
        {
            return await dealerPackageRepository.GetShadePropertyTypesById(id);
        }

        /// <summary>
        /// Resolves the ids to shade property type entities first, then lets the repository assign
        /// those entities to the package.
        /// </summary>
        public async Task<IList<ShadePropertyType>> AssignShadePropertyTypes(Guid id, List<Guid> shadePropertyTypeIds)
        {
            var shadePropertyTypes = await shadePropertyTypeService.FindByIds(shadePropertyTypeIds);
            var assignedShadePropertyTypes = await dealerPackageRepository.AssignShadePropertyTypes(id, shadePropertyTypes);
            return assignedShadePropertyTypes;
        }


        public async Task<IList<ShadeAlias>> RenameRecipe(Dictionary<Guid, string> input)
        {
            return await shadeAliasService.RenameShades(input);
        }

        /// <summary>
        /// Publishes a version whose JSON is stored in the version record itself. It refuses a
        /// second concurrent publish of the same package and registers a cancellation source. It
        /// then checks the package and the version name, builds the JSON in memory and reads it
        /// back as a string. Finally it saves the version and, if the package has no default yet,
        /// makes it the default. Progress goes 0, then the values reported during generation, then
        /// 80 and 100.
        /// </summary>
        public async Task<DealerPackageVersion?> PublishDealerPackage(Guid packageId, string version, string description, string exporterVersion)
        {
            // Only one publish per package may run at a time; a second caller gets
            // PublishAlreadyInProgressException while the first registration exists. The check and
            // the registration below are separate calls on the tracker.
            if (progressTracker.Get(packageId) != null)
                throw new PublishAlreadyInProgressException($"Package {packageId} is already being published. Please wait for it to finish or cancel the current publish.");

            // The source is disposed when the method exits. Every exit path also removes the
            // tracker entry, either explicitly or in the catch below.
            using var cts = progressTracker.RegisterCancellation(packageId);
            var cancellationToken = cts.Token;

            try
            {
                await progressReporter.ReportProgressAsync(packageId, 0, "Starting publish...", cancellationToken);

                var dealerPackage = await dealerPackageRepository.FindById(packageId);

                if (dealerPackage is null)
                {
                    // Removed before returning null so a later publish of this id is not blocked.
                    progressTracker.Remove(packageId);
                    return null;
                }

                var packageByVersion = await dealerPackageVersionRepository.GetByVersion(packageId, version);

                // Version names must be unique within a package. A duplicate throws, and the catch
                // below clears the tracker entry before the exception leaves.
                if (packageByVersion is not null)
                    throw new VersionWithSameNameAlreadyExists($"Version {version} already exists on package {dealerPackage.Name}");

                // The whole JSON is held in a MemoryStream and disposed at the end of the method.
                await using var tempStream = CreateTempStream();
                await GenerateDealerPackageJsonToStream(tempStream, version, description, dealerPackage, GetApiExporterStrategy(exporterVersion), cancellationToken);

                await progressReporter.ReportProgressAsync(packageId, 80, "Saving version...", cancellationToken);

                // Writing leaves a MemoryStream positioned at its end, so it is rewound before
                // reading.
                tempStream.Position = 0;
                // leaveOpen keeps tempStream owned by its own await using. A bufferSize of -1
                // selects the reader's default buffer size, and byte order mark detection is on.
                using var reader = new StreamReader(tempStream, System.Text.Encoding.UTF8, true, bufferSize: -1, leaveOpen: true);
                var dealerPackageJson = await reader.ReadToEndAsync(cancellationToken);
                // The package's Publish builds the version entity from the full JSON text, and the
                // repository saves it.
                var publishedPackage = dealerPackage.Publish(version, description, dealerPackageJson);
                var savedPublishedPackage = await dealerPackageVersionRepository.Save(publishedPackage);

                // Sets a default only when the package has none, so the first published version
                // stays default until changed.
                await SaveDefaultVersion(packageId, savedPublishedPackage);

                await progressReporter.ReportProgressAsync(packageId, 100, "Publish complete", cancellationToken);
                progressTracker.Remove(packageId);
                return savedPublishedPackage;
            }
            catch
            {
                // Any failure, including cancellation, frees the package for another publish
                // before the exception propagates.
                progressTracker.Remove(packageId);
                throw;
            }
        }

        /// <summary>
        /// Exactly "v1" (case-sensitive) selects the v1 exporter. Any other string, including "V1",
        /// an empty string or null, falls through to v2. A new loader and exporter are built on
        /// every call from the same service dependencies.
        /// </summary>
        private IApiExporterStrategy GetApiExporterStrategy(string apiExporterVersion)
        {
            if (apiExporterVersion == "v1")
            {
                return new ApiExporterV1(new ApiLoaderV1(colorService, collectionService, aliasesService,
                    colorAssignmentService, recipeService, ingredientService, canService, shadeAliasService,
                    v1Logger, shadeService, settingsService));
            }

            return new ApiExporterV2(new ApiLoaderV2(colorService, collectionService, aliasesService,
                    colorAssignmentService, recipeService, ingredientService, canService, shadeAliasService,
                    v2Logger, shadeService, settingsService));
        }

        /// <summary>
        /// Works like PublishDealerPackage, but the JSON goes to blob storage compressed and the
        /// saved version carries an empty JSON string. When tenantId is given, a service bus
        /// message tells that tenant where the blob is. Progress goes 0, then the generation
        /// values, then 75 and 85, then 92 when notifying, then 100.
        /// </summary>
        public async Task<DealerPackageVersion?> PublishDealerPackageToStorage(Guid packageId, string version,
            string description, string? tenantId, string apiExporterVersion, CancellationToken ct = default)
        {
            if (progressTracker.Get(packageId) != null)
                throw new PublishAlreadyInProgressException($"Package {packageId} is already being published. Please wait for it to finish or cancel the current publish.");

            using var cts = progressTracker.RegisterCancellation(packageId);
            // Either the caller's token or a CancelPublish call through the tracker cancels the
            // linked token that every step below uses.
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct, cts.Token);
            var cancellationToken = linkedCts.Token;

            try
            {
                await progressReporter.ReportProgressAsync(packageId, 0, "Starting publish...", cancellationToken);

                var dealerPackage = await dealerPackageRepository.FindById(packageId);

                if (dealerPackage is null)
                {
                    progressTracker.Remove(packageId);
                    return null;
                }

                var packageByVersion = await dealerPackageVersionRepository.GetByVersion(packageId, version);

                if (packageByVersion is not null)
                    throw new VersionWithSameNameAlreadyExists($"Version {version} already exists on package {dealerPackage.Name}");

                await using var tempStream = CreateTempStream();
                await GenerateDealerPackageJsonToStream(tempStream, version, description, dealerPackage, GetApiExporterStrategy(apiExporterVersion), cancellationToken);

                await progressReporter.ReportProgressAsync(packageId, 75, "Uploading to storage...", cancellationToken);

                // Rewound so compression reads the JSON from the start.
                tempStream.Position = 0;
                // The blob is uploaded before the version is saved. The inner catch below deletes
                // it again if saving the version fails, so no blob is left without a saved version.
                var result = await SavePackageToBlobStorageFromStream(dealerPackage, version, description, tempStream, cancellationToken);

                await progressReporter.ReportProgressAsync(packageId, 85, "Saving version...", cancellationToken);

                // Set right after the version row is saved; the catch uses it to decide whether
                // the blob must be removed.
                var versionSaved = false;

                try
                {
                    // string.Empty as JSON, because the content lives in the blob and not in the
                    // version row.
                    var publishedPackage = dealerPackage.Publish(version, description, string.Empty);
                    var savedPublishedPackage = await dealerPackageVersionRepository.Save(publishedPackage);
                    versionSaved = true;

                    // Runs after versionSaved is set. A failure here or in the tenant notification
                    // therefore leaves both the blob and the version in place and only rethrows.
                    await SaveDefaultVersion(dealerPackage.Id, publishedPackage);

                    // No message is sent when tenantId is null or empty, and the publish still
                    // completes.
                    if (!string.IsNullOrEmpty(tenantId))
                    {
                        await progressReporter.ReportProgressAsync(packageId, 92, "Notifying tenant...", cancellationToken);
                        await PublishBlobDetailsToTenant(tenantId, result.blobName, result.blobContainerName,
                            dealerPackage.Name, version, description, cancellationToken);
                    }

                    await progressReporter.ReportProgressAsync(packageId, 100, "Publish complete", cancellationToken);
                    progressTracker.Remove(packageId);
                    return savedPublishedPackage;
                }
                catch
                {
                    // Once the version row exists, the blob holds its content and is kept.
                    if (versionSaved)
                        throw;

                    try
                    {
                        // Removes the blob uploaded above, so a publish that fails before the
                        // version is saved leaves nothing behind in the container.
                        await blobStorageService.DeleteBlobAsync(result.blobName, result.blobContainerName);
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is only logged, so the caller sees the original
                        // exception rather than the delete error.
                        logger.LogWarning("Failed to delete blob after exception thrown. Excception: {ex}", ex);
                    }

                    throw;
                }
            }
            catch
            {
                // Also runs after the inner catch rethrows, so the tracker entry is cleared on
                // every failure.
                progressTracker.Remove(packageId);
                throw;
            }
        }

        /// <summary>
        /// Returns false when no publish is registered for the package. On success the reporter
        /// gets -1 as the cancelled marker, and the publish itself stops when a later step observes
        /// the token.
        /// </summary>
        public async Task<bool> CancelPublish(Guid packageId)
        {
            var cancelled = progressTracker.Cancel(packageId);
            if (cancelled)
                await progressReporter.ReportProgressAsync(packageId, -1, "Publishing cancelled");
            return cancelled;
        }

        /// <summary>
        /// Downloads the blob, decompresses it to JSON text, deserializes it with System.Text.Json
        /// as an array and imports only element 0. The blob is deleted only after the import
        /// succeeds, so a failed import leaves it in storage. An empty array makes the index throw,
        /// and that error is logged and rethrown like any other.
        /// </summary>
        public async Task DeserializeDealerPackageFromStorage(string blobName, string blobContainerName)
        {
            try
            {
                logger.LogDebug(
                    "Deserializing dealer package from storage. Blob Name: {name}, Container: {container}.",
                    blobName, blobContainerName);

                var dealerPackageJson = await GetPackageFromBlobStorage(blobName, blobContainerName);
                // Expects a JSON array, the same shape GenerateDealerPackageJsonToStream writes
                // with Newtonsoft.
                var dealerPackage = System.Text.Json.JsonSerializer.Deserialize<JsonDealerPackage[]>(dealerPackageJson);

                if (dealerPackage is not null)
                {
                    await packageImporterService.ImportDealerPackage(dealerPackage[0]);
                    await blobStorageService.DeleteBlobAsync(blobName, blobContainerName);
                }
                else
                {
                    // A JSON literal null deserializes to null, which is treated as an error.
                    throw new InvalidOperationException(
                        "Deserialized package cannot be null. Operation cannot continue.");
                }

                logger.LogInformation(
                    "Deserialized dealer package from storage. Blob Name: {name}, Container: {container}.", blobName,
                    blobContainerName);
            }
            catch (Exception e)
            {
                logger.LogError(e,
                    "Exception thrown when deserializing dealer package from blob storage. Blob Name: {name}, Container: {container}",
                    blobName, blobContainerName);
                // A bare throw keeps the original stack trace after logging the blob coordinates.
                throw;
            }
        }

        /// <summary>
        /// Returns null when the package has no versions, or when its default record points at a
        /// version FindByIdNoJson does not find. When versions exist but no default record does, it
        /// creates one for the first version in the repository's order and returns that as the
        /// default. Listing therefore writes a default record the first time.
        /// </summary>
        public async Task<DealerPackageVersionResponse?> GetVersions(Guid packageId)
        {
            var versions = await dealerPackageVersionRepository.GetVersionsFromDealerPackage(packageId);

            DealerPackageVersionNoJson dealerPackageVersion;

            if (versions.Count > 0)
            {
                var defaultVersion = await defaultVersionRepository.FindByDealerPackageId(packageId);
                var defaultVersionId = defaultVersion?.Version;
                if (defaultVersionId is not null)
                {
                    dealerPackageVersion = await dealerPackageVersionRepository.FindByIdNoJson(defaultVersionId.Value);

                    if (dealerPackageVersion is null) return null;

                    return new DealerPackageVersionResponse(versions, dealerPackageVersion);
                }

                // The new record is saved first, then given its version and updated, so it is
                // written twice.
                var defaultVersionNew = new DefaultVersion(packageId);
                var versionWithoutJson = versions.First();
                var defaultVersionSaved =
                    await defaultVersionRepository.Save(defaultVersionNew);
                defaultVersionSaved.ChangeDefaultVersion(versionWithoutJson);
                await defaultVersionRepository.Update(defaultVersionSaved);
                dealerPackageVersion = versionWithoutJson;
                return new DealerPackageVersionResponse(versions, dealerPackageVersion);
            }

            return null;
        }

        /// <summary>
        /// Returns null when the version id is unknown, and throws InvalidVersionForDealerPackage
        /// when the version belongs to another package. A missing default record is created and
        /// saved first, then the record is updated to point at the version.
        /// </summary>
        public async Task<DefaultVersion> MakeDefaultVersion(Guid id, Guid versionId)
        {
            var version = await dealerPackageVersionRepository.FindByIdNoJson(versionId);

            if (version is null)
            {
                return null;
            }

            if (version.DealerPackageId != id)
            {
                throw new InvalidVersionForDealerPackage($"Version {versionId} does not belong to Package {id}");
            }

            var result = await defaultVersionRepository.FindByDealerPackageId(id);

            if (result is null)
            {
                result = new DefaultVersion(id);
                await defaultVersionRepository.Save(result);
            }

            result.ChangeDefaultVersion(version);

            return await defaultVersionRepository.Update(result);
        }

        public StreamableDisposible GetDealerPackageJson(Guid versionId)
        {
            var version = dealerPackageVersionRepository.GetJsonByVersionId(versionId);
            return version;
        }

        /// <summary>
        /// Serves the JSON of the package's default version. Returns null when the name is unknown
        /// or the package has no default record.
        /// </summary>
        public async Task<StreamableDisposible?> GetJsonByDealerPackageName(string name)
        {
            var dealerPackage = await dealerPackageRepository.GetDealerPackageByName(name);
            if (dealerPackage is null) return null;
            var defaultVersion = await defaultVersionRepository.FindByDealerPackageId(dealerPackage.Id);
            var version = defaultVersion is null ? null : dealerPackageVersionRepository.GetJsonByVersionId(defaultVersion.Version);
            return version;
        }

        /// <summary>
        /// Renames shade aliases of one collection alias from a CSV. Only aliases that belong to
        /// collectionAliasId and whose id appears in the CSV are changed; CSV rows for other ids
        /// are ignored. Each match gets its shade property type attached, so the returned details
        /// can include it, and then takes its name from the row's alias column. The result lists
        /// only updates; the created and deleted lists are empty.
        /// </summary>
        public async Task<ShadePropertiesCreateUpdateDeleteResult?> ImportShadeAliasesFromCsv(Guid dealerPackageId, Guid collectionAliasId, string csv)
        {
            // ToDictionary throws ArgumentException when the CSV repeats an id.
            var candidates = ParseShadeCsv(csv)
                .ToDictionary(candidate => candidate.Id, candidate => candidate);

            var shadePropertyTypes = await shadePropertyTypeService.GetAllShadePropertyTypes();

            var shadeAliases = (await shadeAliasService.GetShadeAliasesByCollectionAliasId(collectionAliasId))
                .Select(shadeAlias => shadeAlias.Id)
                .Where(shadeAliasId => candidates.ContainsKey(shadeAliasId))
                .ToList();

            var shadeAliasesToUpdate = (await shadeAliasService.FindByIds(shadeAliases))
                .Select(shadeAlias =>
                {
                    // Attaches the type object whose Id equals ShadePropertyTypeId, or null when
                    // none matches.
                    shadeAlias.ShadePropertyType = shadePropertyTypes.FirstOrDefault(shadeProp => shadeProp.Id == shadeAlias.ShadePropertyTypeId);
                    return shadeAlias;
                })
                .Select(shadeAlias => UpdateShadeAlias(shadeAlias, candidates[shadeAlias.Id]))
                .ToList();
            
            var savedShadeAliasesToUpdate = await shadeAliasService.Update(shadeAliasesToUpdate);
            var shadeAliasDetailsUpdated = await ShadeAliasesToDetail(savedShadeAliasesToUpdate);

            return new ShadePropertiesCreateUpdateDeleteResult(
                new List<ShadeAliasDetail>(),
                shadeAliasDetailsUpdated,
                new List<ShadeAliasDetail>());
        }

        /// <summary>
        /// Returns null for an unknown id. Otherwise the detail is built from the updated package
        /// the repository returns.
        /// </summary>
        public async Task<DealerPackageDetail?> RenameDealerPackage(Guid id, string name)
        {
            var dealerPackage = await dealerPackageRepository.FindById(id);
            if (dealerPackage is null) return null;
            dealerPackage.Name = name;

            var updatedPackage = await dealerPackageRepository.Update(dealerPackage);
            var detail = await GetDealerPackageDetailFromDealerPackage(updatedPackage);
            return detail;
        }

        public async Task<DealerPackageVersion> DeleteVersion(Guid dealerPackageId, Guid versionId)
        {
            // Built from the two ids with empty text fields; its Id is what the default check
            // below compares.
            var toDeleteVersion = new DealerPackageVersion(versionId, dealerPackageId, "", "", "");

            var defaultVersion = await defaultVersionRepository.FindByDealerPackageId(dealerPackageId);

            // Deleting the current default is refused, which keeps the default record from
            // pointing at a removed version.
            if (defaultVersion != null && defaultVersion.Version == toDeleteVersion.Id)
            {
                throw new InvalidVersionForDealerPackage($"version {versionId} is assigned as the default version. Default versions cannot be deleted");
            }


            var deletedVersion = await dealerPackageVersionRepository.Delete(toDeleteVersion);
            return deletedVersion;
        }

        /// <summary>
        /// Checks that the version exists and belongs to packageId before asking for a secret URL,
        /// then prefixes the result with json/. Example: a secret value s becomes the link json/s.
        /// </summary>
        public async Task<OneTimeLink> CreateSecretForVersion(Guid packageId, Guid versionId)
        {
            var version = await dealerPackageVersionRepository.FindByIdNoJson(versionId);

            if (version is null)
                throw new InvalidVersionForDealerPackage($"could not find version for versionId = {versionId}");

            if (version.DealerPackageId != packageId)
                throw new InvalidVersionForDealerPackage($"version {versionId} does not belong to {packageId}");

            var generateSecretUrl = await secretService.GenerateSecretUrl(versionId);
            var oneTimeLink = new OneTimeLink(string.Format("json/{0}", generateSecretUrl));
            return oneTimeLink;
        }

        /// <summary>
        /// The secret is generated from the package id directly and prefixed with
        /// csv/package/shades/, giving csv/package/shades/s for a secret value s.
        /// </summary>
        public async Task<OneTimeLink> CreateSecretForDealerPackage(Guid packageId)
        {
            var linkToDownloadShadesFile = await secretService.GenerateSecretUrl(packageId);
            var oneTimeLink = new OneTimeLink(string.Format("csv/package/shades/{0}", linkToDownloadShadesFile));
            return oneTimeLink;
        }

        /// <summary>
        /// Collects the ids of all collection aliases of the package and returns their shades
        /// through GetAllShadesPerCollections.
        /// </summary>
        public async Task<IList<CollectionAliasWithShades>> GetAllShadesPerPackage(Guid dealerPackageId)
        {
            var collectionAliases = await collectionAliasService.GetByDealerPackage(dealerPackageId);
            return await GetAllShadesPerCollections(collectionAliases.Select(ca => ca.Id).ToList());
        }

        /// <summary>
        /// Fetches the aliases and their shades, groups the shades by CollectionId and pairs each
        /// alias with the group for its CollectionId. Aliases with no shades are left out of the
        /// result. Because of the ! on CollectionId, a shade without one would make .Value throw
        /// during grouping.
        /// </summary>
        public async Task<IList<CollectionAliasWithShades>> GetAllShadesPerCollections(List<Guid> collectionAliasIds)
        {
            var collectionsAliases = await collectionAliasService.GetByIds(collectionAliasIds);
            var result = await shadeAliasService.GetShadesPerCollections(collectionAliasIds);
            var shades = result.GroupBy(shade => shade.CollectionId!.Value)
                               .ToDictionary(acc => acc.Key, acc => acc.ToList());

            // The Where guards the Select: shades[ca.CollectionId] would throw
            // KeyNotFoundException for an alias with no group.
            var collectionsAliasesWithShades = collectionsAliases
                                                .Where(ca => shades.Select(shade => shade.Key)
                                                .Contains(ca.CollectionId))
                                                .Select(ca => ca.ToAliasWithShades(shades[ca.CollectionId]))
                                                .ToList();

            return collectionsAliasesWithShades;
        }

        /// <summary>
        /// The third argument links the new collection aliases to a product;
        /// AddProductsToDealerPackage passes a product alias id here.
        /// </summary>
        public async Task<IList<CollectionAlias>> AddCollectionToDealerPackage(Guid dealerPackageId, List<Guid> collectionId, Guid productId)
        {
            var collectionAliases = await collectionAliasService.CreateCollectionAliases(dealerPackageId, collectionId, productId);
            return collectionAliases;
        }

        public async Task<IList<DealerPackage>> GetAllDealerPackages()
        {
            return await dealerPackageRepository.GetAll();
        }

        /// <summary>
        /// Loads the shade aliases of the collection alias, creating them first if needed. It keeps
        /// only those whose ColorId is the target of one of the product's color assignments.
        /// </summary>
        public async Task<IList<ShadeAliasDetail>> GetShadeAliasByCollectionAliasAndProduct(Guid collectionAliasId,
            Guid productId)
        {
            var allShadeAliases = await shadeAliasService.RetrieveAndCreateShadeAliasIfNeededForCollections(collectionAliasId);

            var allColorAssignments =
                await colorAssignmentService.GetAllAssignmentsPerProducts(new List<Guid> { productId });

            var colorsAssigned = allColorAssignments.Select(ca => ca.TargetColorId);


            return allShadeAliases.Where(sa => colorsAssigned.Contains(sa.ColorId)).ToList();
        }

        public async Task<DealerPackageDetail?> GetDealerPackageDetail(Guid packageId)
        {
            var dealerPackage = await dealerPackageRepository.FindById(packageId);

            if (dealerPackage is null) return null;

            return await GetDealerPackageDetailFromDealerPackage(dealerPackage);
        }

        public async Task<ProductAlias> RenameProduct(Guid id, string name)
        {
            return await productAliasService.UpdateProduct(id, name);
        }

        /// <summary>
        /// Removes the product alias and its dependants in order: can aliases, then collection
        /// aliases, then the alias itself. DeletePackage calls this once per product alias.
        /// </summary>
        public async Task<ProductAlias> DeleteProductAlias(Guid id)
        {
            var canAliases = await canAliasService.GetCanAliasesByProduct(new List<Guid> { id });
            foreach (var canAlias in canAliases)
            {
                await canAliasService.DeleteCanAlias(canAlias.Id);
            }

            var collectionAliases = await collectionAliasService.GetCollectionAliasesByProduct(new List<Guid> { id });
            foreach (var collectionAlias in collectionAliases)
            {
                await collectionAliasService.DeleteCollectionAlias(collectionAlias.Id);
            }

            return await productAliasService.RemoveProductAlias(id);
        }

        public async Task<CollectionAlias> RenameCollection(Guid id, string name)
        {
            return await collectionAliasService.UpdateCollection(id, name);
        }

        public async Task<CollectionAlias> DeleteCollection(Guid id)
        {
            return await collectionAliasService.DeleteCollectionAlias(id);
        }

        public async Task<SingleShadeAlias> RenameSingleShade(Guid id, string name)
        {
            return await singleShadeAliasService.RenameSingleShadeAlias(id, name);
        }

        public async Task<SingleShadeAlias> DeleteSingleShade(Guid id)
        {
            return await singleShadeAliasService.DeleteSingleShadeAlias(id);
        }

        /// <summary>
        /// ValidateCansInProduct splits the requested cans into accepted and rejected, and a null
        /// result throws CanCandidatesNotFoundException. Only accepted cans become can aliases;
        /// rejected ones are returned alongside them.
        /// </summary>
        public async Task<CanAliasCreationResult?> AddCanToProduct(Guid dealerPackageId, Guid productAliasId,
            List<Guid> cans)
        {
            var canCandidates = await productAliasService.ValidateCansInProduct(productAliasId, cans);

            if (canCandidates is null) throw new CanCandidatesNotFoundException();

            var canAliases = await canAliasService.CreateCanAlias(dealerPackageId, productAliasId,
                canCandidates.AcceptedCans);
            return new CanAliasCreationResult(canAliases, canCandidates.RejectedCans);
        }

        public async Task<CanAlias> RenameCan(Guid id, string name)
        {
            return await canAliasService.UpdateCan(id, name);
        }

        public async Task<CanAlias> DeleteCan(Guid id)
        {
            return await canAliasService.DeleteCanAlias(id);
        }

        /// <summary>
        /// Deletes in dependency order: each product alias with its cans and collections, every
        /// version, the default record, then the package itself. Returns null when the package does
        /// not exist.
        /// </summary>
        public async Task<DealerPackage?> DeletePackage(Guid id)
        {
            var package = await dealerPackageRepository.FindById(id);

            if (package is null) return null;

            var productAliases = await productAliasService.GetProductAliasesByDealerPackage(id);

            foreach (var productAlias in productAliases)
            {
                await DeleteProductAlias(productAlias.Id);
            }

            var versions = await dealerPackageVersionRepository.FindIdsByDealerPackageId(id);

            foreach (var version in versions)
            {
                await dealerPackageVersionRepository.Delete(version);
            }

            var defaultVersion = await defaultVersionRepository.FindIdByDealerPackageId(id);
            
            if (defaultVersion != Guid.Empty)
            {
                await defaultVersionRepository.Delete(defaultVersion);
            }

            var deleted = await dealerPackageRepository.Delete(package);
            return deleted;
        }

        /// <summary>
        /// Applies a batch of shade property edits to one collection alias. An entry with no
        /// ShadeAliasId means create, an id with a non-empty value means rename, and an id with an
        /// empty value means delete. Creates are added, then updates saved, then deletions removed,
        /// and details for all three are built afterwards from the in-memory lists. Returns null
        /// when the collection alias does not exist.
        /// </summary>
        public async Task<ShadePropertiesCreateUpdateDeleteResult?> CreateAndUpdateAndDeleteShadeProperties(
            Guid collectionAliasId,
            ShadePropertyValuesUpdateDto shadePropertyTypeDto)
        {
            var collectionAlias = await collectionAliasService.FindById(collectionAliasId);
            if (collectionAlias is null) return null;

            // All three lists are gathered before any write, so the classification sees the stored
            // state from before this call.
            var shadeAliasesToUpdate = await ShadeAliasesFromDtoToUpdate(shadePropertyTypeDto);
            var shadeAliasesToDelete = await ShadeAliasesFromDtoToDelete(shadePropertyTypeDto);
            var shadeAliasesToCreate = await ShadeAliasesFromDtoToCreate(collectionAlias.Id, shadePropertyTypeDto);

            await shadeAliasService.Add(shadeAliasesToCreate);
            await shadeAliasService.Update(shadeAliasesToUpdate);
            await shadeAliasService.Remove(shadeAliasesToDelete);

            var shadeAliasDetailsCreated = await ShadeAliasesToDetail(shadeAliasesToCreate);
            var shadeAliasDetailsUpdated = await ShadeAliasesToDetail(shadeAliasesToUpdate);
            var shadeAliasDetailsDeleted = await ShadeAliasesToDetail(shadeAliasesToDelete);

            return new ShadePropertiesCreateUpdateDeleteResult(shadeAliasDetailsCreated, shadeAliasDetailsUpdated,
                shadeAliasDetailsDeleted);
        }

        public void ResetCache()
        {
            // Empties the export cache held by this instance.
            apiDataCache.Reset();
        }

        /// <summary>
        /// Writes the package as [ { Id, Name, Version, Description, ... } ], and the exporter
        /// fills in the rest of the object from the product aliases and single shade aliases.
        /// Neither writer closes outputStream, so the caller can rewind and read it. Progress 2 is
        /// reported before the data is loaded.
        /// </summary>
        private async Task GenerateDealerPackageJsonToStream(Stream outputStream, string version, string description, DealerPackage dealerPackage,
            IApiExporterStrategy apiExporterStrategy, CancellationToken cancellationToken = default)
        {
            // The StreamWriter is disposed asynchronously; the Json writer is disposed
            // synchronously once its contents have been flushed.
            await using var sw = new StreamWriter(outputStream, System.Text.Encoding.UTF8, bufferSize: 81920, leaveOpen: true);
            // CloseOutput = false keeps the JsonTextWriter from closing sw, and leaveOpen on sw in
            // turn leaves outputStream open.
            using (var writer = new JsonTextWriter(sw) { CloseOutput = false })
            {
                await writer.WriteStartArrayAsync(cancellationToken);
                await writer.WriteStartObjectAsync(cancellationToken);

                await writer.WritePropertyNameAsync("Id", cancellationToken);
                await writer.WriteValueAsync(dealerPackage.Id, cancellationToken);

                await writer.WritePropertyNameAsync("Name", cancellationToken);
                await writer.WriteValueAsync(dealerPackage.Name, cancellationToken);

                await writer.WritePropertyNameAsync("Version", cancellationToken);
                await writer.WriteValueAsync(version, cancellationToken);

                await writer.WritePropertyNameAsync("Description", cancellationToken);
                await writer.WriteValueAsync(description, cancellationToken);

                // Loading package data
                await progressReporter.ReportProgressAsync(dealerPackage.Id, 2, "Loading package data...", cancellationToken);

                var productAliases = await productAliasService.GetProductAliasesByDealerPackage(dealerPackage.Id);
                var singleShadeAliases = await singleShadeAliasService.GetSingleShadeAliasesForDealerPackage(dealerPackage.Id);

                // Loading collections
                var collectionAliases = await collectionAliasService.GetByDealerPackage(dealerPackage.Id);
                // Every shade id inside the collections this package already has aliases for.
                var shadeIdsInCollections = (await collectionService.GetCollectionsByIds(
                        collectionAliases.Select(c => c.CollectionId).ToList()))
                    .SelectMany(c => c.ShadeIds)
                    .ToList();

                // Single shades that already sit in an aliased collection are dropped, so they are
                // not passed again as single shades. Example: for single shades S1 and S2, where
                // S1 lies in an aliased collection, only S2 is passed.
                var singleShadeSingleShadeAliases = new List<SingleShadeAliasDetail>();
                foreach (var singleShadeAlias in singleShadeAliases.Where(singleShadeAlias =>
                             !shadeIdsInCollections.Contains(singleShadeAlias.ShadeId)))
                {
                    singleShadeSingleShadeAliases.Add(singleShadeAlias);
                }

                // Export with progress reporting
                await apiExporterStrategy.ExportDealerPackage(apiDataCache, writer,
                    productAliases, singleShadeSingleShadeAliases,
                    new PublishProgressContext(progressReporter, dealerPackage.Id, cancellationToken),
                    cancellationToken);

                // Closes the object and array opened at the top. Both flushes push buffered text
                // into outputStream before the caller reads it.
                await writer.WriteEndObjectAsync(cancellationToken);
                await writer.WriteEndArrayAsync(cancellationToken);
                await writer.FlushAsync(cancellationToken);
                await sw.FlushAsync(cancellationToken);
            }
        }

        private static MemoryStream CreateTempStream()
        {
            return new MemoryStream();
        }


        /// <summary>
        /// Only the name changes; the candidate's code and note are not applied here.
        /// </summary>
        private ShadeAlias UpdateShadeAlias(ShadeAlias shadeAlias, ShadeRenameCandidate candidate)
        {
            shadeAlias.Name = candidate.NewAlias;
            return shadeAlias;
        }

        /// <summary>
        /// Splits on CRLF, CR or LF, then on semicolons. Rows with fewer than two fields, an empty
        /// first field or the exact header ID are skipped. Every other row needs a parsable Guid in
        /// field 0, or Guid.Parse throws FormatException. Example: a row of a Guid, Blue and B7
        /// gives alias Blue, code B7 and an empty note; a fourth field would become the note.
        /// </summary>
        private static List<ShadeRenameCandidate> ParseShadeCsv(string csv)
        {
            return Regex.Split(csv, "\r\n|\r|\n")
                .Select(line => line.Split(";"))
                .Where(line => line.Length >= 2)
                .Where(line => line[0] != "ID" && line[0] != string.Empty)
                .Select(line =>
                {
                    var id = Guid.Parse(line[0]);
                    var alias = line[1];
                    var code = line.Length == 2 ? "" : line[2];
                    var note = line.Length <= 3 ? "" : line[3];
                    return new ShadeRenameCandidate(id, alias, code, note);
                })
                .ToList();
        }

        /// <summary>
        /// Builds the detail view. Each product alias gets its collection aliases, each with an
        /// empty shade list, and its can aliases, both grouped by ProductAliasId. Products without
        /// any keep their lists as loaded, and the product objects are modified in place. Single
        /// shade aliases are passed alongside.
        /// </summary>
        private async Task<DealerPackageDetail> GetDealerPackageDetailFromDealerPackage(DealerPackage dealerPackage)
        {
            var packageId = dealerPackage.Id;
            var collectionAliases = await collectionAliasService.GetByDealerPackage(packageId);
            var productAliases = await productAliasService.GetProductAliasesByDealerPackage(packageId);

            var singleShadeAliases = await singleShadeAliasService.GetSingleShadeAliasesForDealerPackage(packageId);

            var collectionAliasesGroupPerProduct = collectionAliases.GroupBy(col => col.ProductAliasId)
                .ToDictionary(col => col.Key, col => col.ToList());

            var canAliases = await canAliasService.GetCanAliasesByDealerPackage(packageId);

            var canAliasesGroupPerProduct = canAliases.GroupBy(can => can.ProductAliasId)
                .ToDictionary(can => can.Key, can => can.ToList());

            var products = productAliases
                .Select(product =>
                {
                    if (collectionAliasesGroupPerProduct.TryGetValue(product.Id, out var value))
                    {
                        var collectionWithRecipes = value.Select(alias => alias.ToWithShades(new List<ShadeAliasDetail>())).ToList();
                        product.CollectionAliasList = collectionWithRecipes;
                    }

                    if (canAliasesGroupPerProduct.TryGetValue(product.Id, out var value1))
                    {
                        product.CanAliasList = value1;
                    }

                    return product;
                }).ToList();

            var detail = dealerPackage.ToDetail(products, singleShadeAliases);
            return detail;
        }


        /// <summary>
        /// Picks entries with a shade alias id and a non-empty value, then loads those aliases.
        /// Each name is set from the first entry whose ShadeAliasId string equals the alias
        /// Id.ToString(), the lowercase hyphenated form, so differently formatted ids do not match.
        /// </summary>
        private async Task<IList<ShadeAlias>> ShadeAliasesFromDtoToUpdate(ShadePropertyValuesUpdateDto shadePropUpdateDto)
        {
            var shadeAliasIdsWithNewAliases = shadePropUpdateDto.ShadeProperties
                .Where(shadeProperty => !string.IsNullOrEmpty(shadeProperty.ShadeAliasId))
                .Where(dto => !string.IsNullOrEmpty(dto.ShadePropertyValue))
                .Select(shadeProperty => Guid.Parse(shadeProperty.ShadeAliasId)).ToList();

            var allShadeAliases = await shadeAliasService.FindByIds(shadeAliasIdsWithNewAliases);

            foreach (var shadeAlias in allShadeAliases)
            {
                var newAlias = shadePropUpdateDto.ShadeProperties
                    .Where(dto => dto.ShadeAliasId == shadeAlias.Id.ToString())
                    .Select(dto => dto.ShadePropertyValue)
                    .FirstOrDefault();

                if (newAlias is not null)
                {
                    shadeAlias.Name = newAlias;
                }
            }

            return allShadeAliases;
        }

        /// <summary>
        /// Entries with an id but an empty value mark aliases for deletion; the aliases are loaded
        /// so they can be removed and reported.
        /// </summary>
        private async Task<IList<ShadeAlias>> ShadeAliasesFromDtoToDelete(ShadePropertyValuesUpdateDto shadePropUpdateDto)
        {
            var linkedCollectionAliasIdsWithDeletedAliases = shadePropUpdateDto.ShadeProperties
                .Where(shadeProperty => !string.IsNullOrEmpty(shadeProperty.ShadeAliasId))
                .Where(dto => string.IsNullOrEmpty(dto.ShadePropertyValue))
                .Select(dto => Guid.Parse(dto.ShadeAliasId)).ToList();

            var allShadeAliases = await shadeAliasService.FindByIds(linkedCollectionAliasIdsWithDeletedAliases);

            return allShadeAliases;
        }

        /// <summary>
        /// Entries without a shade alias id become new aliases with a sequential Guid, the entry's
        /// value as name, and parsed color and property type ids; Guid.Parse throws on malformed
        /// ids. The matching property type object is attached for the returned details.
        /// </summary>
        private async Task<List<ShadeAlias>> ShadeAliasesFromDtoToCreate(Guid collectionAliasId,
            ShadePropertyValuesUpdateDto shadePropUpdateDto)
        {
            var allShadePropertyTypes = await shadePropertyTypeService.GetAllShadePropertyTypes();

            return shadePropUpdateDto.ShadeProperties
                .Where(dto => string.IsNullOrEmpty(dto.ShadeAliasId))
                .Select(dto => new ShadeAlias(SequentialGuidCreatorStatic.NewGuid(), dto.ShadePropertyValue,
                    Guid.Parse(dto.ShadeColorId), collectionAliasId, Guid.Parse(dto.ShadePropertyTypeId))
                {
                    ShadePropertyType = allShadePropertyTypes.FirstOrDefault(shp =>
                        shp.Id.ToString() == dto.ShadePropertyTypeId)
                }).ToList();
        }


        /// <summary>
        /// Builds details by color. Shades for the aliases' colors are loaded, each shade is paired
        /// with its color and turned into a ShadeRgbDto, and First throws if a color is missing.
        /// Each alias then takes the first DTO with its ColorId, or null if there is none.
        /// </summary>
        private async Task<List<ShadeAliasDetail>> ShadeAliasesToDetail(IList<ShadeAlias> shadeAliasesToCreate)
        {
            var shades = await shadeService.GetAllShadesByColorIds(shadeAliasesToCreate
                .Select(shadeAlias => shadeAlias.ColorId).ToList());

            var colors = await colorService.FindColorsByIds(shades.Select(shade => shade.ColorId).ToList());

            var shadeRgbDtos = new List<ShadeRgbDto>();
            foreach (var shade in shades)
            {
                var color = (Selratia.ColorHub.Dtos.ColorDto)colors.First(c => c.Id == shade.ColorId);
                var shadeRgbDto = await shadeService.ToShadeWithColorAsync(shade, color);
                shadeRgbDtos.Add(shadeRgbDto);
            }

            return shadeAliasesToCreate.Select(shadeAlias => shadeAlias.ToDetail(shadeRgbDtos.FirstOrDefault(dto => dto.ColorId == shadeAlias.ColorId), shadeAlias.ShadePropertyType)).ToList();
        }

        /// <summary>
        /// Utility method that saves a package to a Azure Blob folder.
        /// </summary>
        /// <param name="dealerPackage">Dealer package currently being published.</param>
        /// <param name="version">Version of the package being published.</param>
        /// <param name="description">Description for the version.</param>
        /// <param name="packageJson">Dealer package stringified JSON (UTF-8 expected).</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns></returns>
        private async Task<(string blobName, string blobContainerName)> SavePackageToBlobStorage(DealerPackage dealerPackage, string version,
            string description, string packageJson, CancellationToken ct)
        {
            // Stores a compressed copy of a JSON string under a fresh random Guid name in the
            // packages container. The compressed stream is disposed whether the upload succeeds or
            // throws.
            var blobContainerName = blobStorageService.GetContainerNameFromKey(PackagesContainerKey);
            var blobName = Guid.NewGuid().ToString();
            var packageStream = await CompressionUtil.CompressToStreamAsync(packageJson);

            try
            {
                await blobStorageService.SaveBlobAsync(blobName, blobContainerName, packageStream, ct);
                return (blobName, blobContainerName);
            }
            finally
            {
                packageStream?.Dispose();
            }
        }

        /// <summary>
        /// Compresses jsonStream into a new memory stream and uploads it under a fresh Guid name;
        /// the caller rewinds jsonStream first. The name and container are returned so the caller
        /// can delete the blob or send them to a tenant.
        /// </summary>
        private async Task<(string blobName, string blobContainerName)> SavePackageToBlobStorageFromStream(DealerPackage dealerPackage, string version,
            string description, Stream jsonStream, CancellationToken ct)
        {
            var blobContainerName = blobStorageService.GetContainerNameFromKey(PackagesContainerKey);
            var blobName = Guid.NewGuid().ToString();

            // Compress the JSON stream to a new memory stream
            await using var compressedStream = CreateTempStream();
            await CompressionUtil.CompressStreamToStreamAsync(jsonStream, compressedStream);
            // Rewound so the upload reads the compressed content from the start.
            compressedStream.Position = 0;

            await blobStorageService.SaveBlobAsync(blobName, blobContainerName, compressedStream, ct);
            return (blobName, blobContainerName);
        }

        /// <summary>
        /// Downloads the blob and decompresses it with CompressionUtil into the JSON text that the
        /// import deserializes.
        /// </summary>
        private async Task<string> GetPackageFromBlobStorage(string blobName, string containerName)
        {
            var packageStream = await blobStorageService.DownloadBlobAsync(blobName, containerName);

            return await CompressionUtil.DecompressAsync(packageStream);
        }

        /// <summary>
        /// Sets the default only when the package has none; an existing default is never replaced
        /// here.
        /// </summary>
        private async Task SaveDefaultVersion(Guid packageId, DealerPackageVersion saved)
        {
            var defaultVersion = await defaultVersionRepository.FindByDealerPackageId(packageId);
            if (defaultVersion is null)
            {
                defaultVersion = new DefaultVersion(packageId);
                defaultVersion.ChangeDefaultVersion(saved);
                await defaultVersionRepository.Save(defaultVersion);
            }
        }

        /// <summary>
        /// Sends the blob location and version details to one tenant. The creation date is local
        /// server time from DateTime.Now, and tenantId is passed again as the second argument of
        /// SendMessageAsync.
        /// </summary>
        private async Task PublishBlobDetailsToTenant(string tenantId, string blobName, string blobContainerName,
            string packageName, string packageVersion, string versionDescription, CancellationToken ct)
        {
            var message = new PackagePublishedMessage
            {
                ToTenantId = tenantId,
                PackageName = packageName,
                PackageVersion = packageVersion,
                PackageVersionDescription = versionDescription,
                PackageCreationDate = DateTime.Now,
                BlobName = blobName,
                BlobContainerName = blobContainerName
            };

            await messagePublisherService.SendMessageAsync(message, tenantId, ct);
        }
    }
}
