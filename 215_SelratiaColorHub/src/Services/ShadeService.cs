/*
 * Application service for shades. It checks and stores shade renames, SKU changes, copies, clones
 * and deletions together with their colors, and turns shade entities into DTOs by joining each
 * shade's color (matched by ColorId), its collection name and its brand item details. Most read
 * paths follow the same route: a repository query, then ShadesToShadeRgbDto, which loads the
 * colors in one batch and drops shades whose color is missing (logged through
 * CheckForCorruptShades), then one ToShadeWithColorAsync call per shade, which does its own
 * collection and brand lookups. POS endpoints then pass the result to ShadesToPosShadeRgbDto with
 * mapped color DTOs. Deletion paths remove single shade aliases before shades, and
 * DeleteShadesAndUnusedColors also removes colors that no remaining shade uses.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.ColorHub.Utils;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Services
{
    /// <summary>
    /// Keeps no mutable state apart from the injected collaborators, so every operation works only
    /// through repository and service calls.
    /// </summary>
    public class ShadeService : IShadeService
    {
        private readonly ICollectionService collectionService;
        private readonly IColorRepository colorRepository;
        private readonly IColorService colorService;
        private readonly ILogger logger;
        private readonly ISecretService secretService;
        private readonly IShadeAliasRepository shadeAliasRepository;
        private readonly IShadeRepository shadeRepository;
        private readonly IPosSettingsService posSettingsService;
        private readonly IBrandRepository brandRepository;
        private readonly ISingleShadeAliasRepository singleShadeAliasRepository;

        /// <summary>
        /// All collaborators come in through the constructor; the typed ILogger&lt;ShadeService&gt;
        /// is stored as a plain ILogger.
        /// </summary>
        public ShadeService(IShadeRepository shadeRepository, IColorRepository colorRepository,
            ICollectionService collectionService, ILogger<ShadeService> logger,
            IShadeAliasRepository shadeAliasRepository, ISecretService secretService,
            IColorService colorService, IPosSettingsService posSettingsService, IBrandRepository brandRepository,
            ISingleShadeAliasRepository singleShadeAliasRepository)
        {
            this.shadeRepository = shadeRepository;
            this.colorRepository = colorRepository;
            this.collectionService = collectionService;
            this.logger = logger;
            this.shadeAliasRepository = shadeAliasRepository;
            this.secretService = secretService;
            this.colorService = colorService;
            this.posSettingsService = posSettingsService;
            this.brandRepository = brandRepository;
            this.singleShadeAliasRepository = singleShadeAliasRepository;
        }

        /// <summary>
        /// Checks run in a fixed order before anything is written: duplicate name, name length,
        /// then the collection, the shade and the shade's color must exist, then the shade must
        /// belong to the collection. Only after all of these pass is the name assigned and the
        /// shade saved. The returned DTO is built from the updated entity and the color loaded
        /// here.
        /// </summary>
        public async Task<ShadeRgbDto?> UpdateShade(Guid collectionId, Guid shadeId, string shadeName)
        {
            // Compares against every name already stored in the collection, so a match with any
            // existing shade, including this shade's current name, counts as a duplicate.
            var duplicateShades =
                await DuplicateNamesInCollection(collectionId, [shadeName]);
            if (duplicateShades.Any())
                throw new DuplicateShadeNamesInCollection(
                    "No duplicates allowed in collection: " + string.Join(", ", duplicateShades.ToArray()));
            // The length check runs after the duplicate check, so a name that is both a duplicate
            // and too long reports the duplicate error.
            if (!(IsShadeNameValid(shadeName)))
                throw new InvalidShadeName("No shade names longer than 50 allowed in collection: " + shadeName); 

            var collection = await collectionService.GetCollectionById(collectionId);
            if (collection == null)
                throw new CollectionsNotFoundException(new[] { collectionId });

            var shade = await shadeRepository.FindById(shadeId);
            if (shade == null)
                throw new ShadesNotFoundException(new[] { shadeId });
            
            var color = await colorRepository.FindById(shade.ColorId);
            if (color == null)
                throw new ColorsNotFoundException(new[] { shade.ColorId });

            // Membership is tested by color: the check passes when any shade listed in
            // collection.ShadeIds has the same ColorId as this shade, even if shadeId itself is
            // not in that list.
            if (!(await shadeRepository.FindByIds(collection.ShadeIds)).Select(s => s.ColorId).Contains(shade.ColorId))
                throw new CollectionDoesNotExistException($"Collection: [{collectionId}] does not have this shade [{shadeId}]");
     
            // The name is changed on the loaded entity and then written back with Update.
            shade.Name = shadeName;

            await shadeRepository.Update(shade);
            // The domain Color is passed where a Dtos.ColorDto is expected, which relies on an
            // implicit conversion (also used explicitly in ToShadesWithColorBatchAsync).
            var savedShade = await ToShadeWithColorAsync(shade, color);
            return savedShade;
        }


        /// <summary>
        /// Inserts only new rows. Colors and shades whose ids already exist are left as stored, not
        /// updated. The collection is taken from the first DTO alone, and colors are saved before
        /// shades so the new shades' ColorId values point at stored colors.
        /// </summary>
        public async Task SaveAllShadesAndColors(IList<ShadeRgbDto> shades)
        {
            // Only the first DTO's CollectionId is read; if it is null, the check below throws
            // CollectionDoesNotExistException.
            var collectionId = shades.FirstOrDefault().CollectionId;
            var colorsToPersist = shades.Select(s => s.Color.ToColor()).ToList();
            var shadesToPersist = shades.Select(s => s.ToShade(s)).ToList();

            if (collectionId == null || !await collectionService.CollectionExists(collectionId.Value))
                throw new CollectionDoesNotExistException($"Collection [{collectionId}] does not exist");

            var existingColors =
                await colorRepository.FindByIds(colorsToPersist.Select(p => p.Id).ToList());
            var existingShades =
                await shadeRepository.FindByIds(shadesToPersist.Select(s => s.Id).ToList());

            // Keeps only colors whose Id is not among the loaded ones. For example, with three
            // colors of which one already exists, two are passed to BulkSafeSave.
            var colorsWithoutExisting = colorsToPersist
                .Where(c => !existingColors.Select(ec => ec.Id).Contains(c.Id)).ToList();
            var shadesWithoutExisting = shadesToPersist
                .Where(s => !existingShades.Select(es => es.Id).Contains(s.Id)).ToList();

            // Colors are written first so that every shade saved on the next line has its color
            // already stored.
            await colorRepository.BulkSafeSave(colorsWithoutExisting);
            await shadeRepository.BulkSafeSave(shadesWithoutExisting);
        }

        /// <summary>
        /// Removes the shades and the single shade aliases that point at them. Aliases are deleted
        /// first so that no alias is left referring to a deleted shade. Colors are not touched
        /// here.
        /// </summary>
        public async Task DeleteShades(IList<Guid> shadesToDelete)
        {
            var loadedShadesToDelete = await shadeRepository.FindByIds(shadesToDelete);
            var singleShadeAliases = await singleShadeAliasRepository.GetSingleShadeAliasesByShadeIds(shadesToDelete);

            await singleShadeAliasRepository.BulkDelete(singleShadeAliases);
            await shadeRepository.BulkDelete(loadedShadesToDelete);
        }

        /// <summary>
        /// Runs the filter search, converts the hits to ShadeRgbDto (which drops shades with
        /// missing colors), then loads the colors again and maps them to the Abstractions ColorDto
        /// that the POS DTO carries.
        /// </summary>
        public async Task<IList<PosShadeDto>> FindShades(ShadeSearchFilter shadeSearchFilter)
        {
            var shades = await shadeRepository.SearchByFilter(shadeSearchFilter);
            var shadeRgbDtos = await ShadesToShadeRgbDto(shades);
            var colors = (await colorRepository.FindByIds(shades.Select(i => i.ColorId).ToList()))
                .Select(i => ColorMapper.Map(i)).ToList();
            // Every shade reaching this call has a color, because ShadesToShadeRgbDto removed
            // those without one, so the color lookup inside ShadesToPosShadeRgbDto finds an entry.
            return ShadesToPosShadeRgbDto(shadeRgbDtos, colors);
        }

        /// <summary>
        /// Copies every shade that uses one of the given colors into the target collection. Only
        /// the dictionary's Guid values (color ids) are used. Order: confirm the collection exists,
        /// confirm all colors exist, copy, drop copies the collection already has, save the rest
        /// and register them on the collection. It returns DTOs for all copies.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> CopyShadesToCollection(Guid collectionId,
            IDictionary<string, Guid> shades, CancellationToken ct)
        {
            if (!await collectionService.CollectionExists(collectionId))
            {
                // The exception is created first so that the same instance is logged and then
                // thrown.
                var exception = new CollectionDoesNotExistException($"Collection [{collectionId}] does not exist");
                logger.Log(LogLevel.Error, exception, "The following collectionId was not found in the database: ");
                throw exception;
            }

            // Distinct makes a color listed under several keys be queried once; the string keys
            // are not read.
            var colorIds = shades.Values.Distinct().ToList();
            // Throws ColorsNotFoundException before anything is written if any requested color id
            // has no stored color.
            var colorsList = await FindAllColorsByColorId(colorIds, ct);
            // Used later to attach a color to each copy; the lookup relies on each copy's ColorId
            // being one of colorIds, all of which were confirmed to exist above.
            var colors = colorsList.ToDictionary(color => color.Id, color => color);
            var existingShades = await shadeRepository.GetAllShadesByColorIds(colorIds);
            // Presized to the number of source shades, since there is exactly one copy for each.
            var newShadesList = new List<Shade>(existingShades.Count);

            // The loop variable holds a source shade despite its name; CopyForCollection produces
            // the copy bound to collectionId.
            foreach (var color in existingShades)
            {
                newShadesList.Add(color.CopyForCollection(collectionId));
            }

            var existingCollectionShades = await shadeRepository.GetAllShadesByCollection(collectionId);

            // Except uses Shade equality to decide which copies the target collection already has;
            // only the remainder is saved and added to the collection.
            var shadesToAdd = newShadesList.Except(existingCollectionShades).ToList();
            
            await shadeRepository.BulkSave(shadesToAdd);
            // The collection receives only the newly saved shades, so it is not given entries for
            // copies it already holds.
            await collectionService.UpdateCollection(collectionId, shadesToAdd);

            var shadeRgbDtos = new List<ShadeRgbDto>();
            // Builds DTOs from newShadesList, so the result also covers copies removed by the
            // Except above, which were not saved.
            foreach (var prop in newShadesList)
            {
                var shadeWithColor = await ToShadeWithColorAsync(prop, colors[prop.ColorId]);
                shadeRgbDtos.Add(shadeWithColor);
            }

            return shadeRgbDtos;
        }

        /// <summary>
        /// Cursor-based paging is left entirely to the repository; the summary conversion only
        /// looks up collection names.
        /// </summary>
        public async Task<InfiniteScrollPaginationResultDto<ShadeRgbSummaryDto>>
            GetAllShadesInCollectionsPaginated(
                InfiniteScrollPaginationFilteringDto dto)
        {
            var result = await shadeRepository.GetAllShadesInCollectionsPaginated(
                dto.Cursor, dto.Limit, dto.SearchTerm, dto.SortBy, dto.SortOrder);
            // TotalCount comes straight from the repository, so it still counts shades that the
            // conversion drops for a missing color.
            return new(await ShadesToShadeRgbSummaryDto(result.Items), result.TotalCount);
        }

        /// <summary>
        /// Deletes the shades and then every color they referenced. Unlike
        /// DeleteShadesAndUnusedColors, it does not consult GetUsedColors and does not remove
        /// single shade aliases.
        /// </summary>
        public async Task DeleteShadesAndColors(IEnumerable<Guid> shadeIds)
        {
            var existingShades = await shadeRepository.FindByIds(shadeIds.ToList());
            await shadeRepository.BulkDelete(existingShades);
            // Color ids are taken from the shades that were found, so ids with no stored shade
            // contribute no color.
            var colorIds = existingShades.Select(s => s.ColorId);
            var colors = await colorRepository.FindByIds(colorIds);
            await colorRepository.BulkDelete(colors);
        }

        /// <summary>
        /// Saves colors before shades so that the shades' ColorId references exist once the shades
        /// are stored.
        /// </summary>
        public async Task SaveShadesAndColors(IList<Shade> shades, IList<Color> colors)
        {
            await colorRepository.BulkSave(colors);
            await shadeRepository.BulkSave(shades);
        }

        /// <summary>
        /// Loads every needed color in one query, optionally for a given illuminant/observer, then
        /// builds one DTO per shade. Shades whose color is missing are logged and left out, and the
        /// output keeps the input order. For example, with three shades where one color is missing,
        /// two DTOs come back and one error line is logged. Each remaining shade still triggers its
        /// own collection and brand lookups inside ToShadeWithColorAsync.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> ShadesToShadeRgbDto(IList<Shade> shades,
            IlluminantObserverEnum? illuminantObserver = null)
        {
            var colors = await colorRepository.FindByIds(shades.Select(shade => shade.ColorId)
                .ToList(), illuminantObserver);
            // Keyed by color Id so the per-shade lookup below is a dictionary hit; it is only safe
            // after corrupt shades are removed.
            var colorDict = colors.ToDictionary(color => color.Id, color => color);

            var corruptShades = CheckForCorruptShades(shades, colorDict);

            // CheckForCorruptShades returns the same instances taken from shades, so Except
            // removes exactly those.
            var filteredShades = shades.Except(corruptShades).ToList();

            var shadeRgbDtos = new List<ShadeRgbDto>();
            foreach (var shade in filteredShades)
            {
                var shadeWithColor = await ToShadeWithColorAsync(shade, colorDict[shade.ColorId]);
                shadeRgbDtos.Add(shadeWithColor);
            }

            return shadeRgbDtos;
        }

        /// <summary>
        /// Same filtering as ShadesToShadeRgbDto, but builds the lighter summary DTO, which needs
        /// only the collection name and no brand lookup.
        /// </summary>
        private async Task<IList<ShadeRgbSummaryDto>> ShadesToShadeRgbSummaryDto(IList<Shade> shades,
            IlluminantObserverEnum? illuminantObserver = null)
        {
            var colors = await colorRepository.FindByIds(shades.Select(shade => shade.ColorId)
                .ToList(), illuminantObserver);
            var colorDict = colors.ToDictionary(color => color.Id, color => color);

            var corruptShades = CheckForCorruptShades(shades, colorDict);

            var filteredShades = shades.Except(corruptShades).ToList();

            var shadeRgbDtos = new List<ShadeRgbSummaryDto>();
            foreach (var shade in filteredShades)
            {
                var shadeWithColor = await ToShadeWithColorSummaryAsync(shade, colorDict[shade.ColorId]);
                shadeRgbDtos.Add(shadeWithColor);
            }

            return shadeRgbDtos;
        }

        /// <summary>
        /// Overload for rows that already carry collection and brand names, so no further lookups
        /// are made per shade and the synchronous ToShadeWithColor is used.
        /// </summary>
        private async Task<IList<ShadeRgbDto>> ShadesToShadeRgbDto(
            IList<ShadeWithCollectionBrandDetails> shadesDetails,
            IlluminantObserverEnum? illuminantObserver = null)
        {
            var colorsespecial = shadesDetails.Select(i => i.Shade.ColorId).ToList();
            var colors = await colorRepository.FindByIds(colorsespecial, illuminantObserver);
            var colorDict = colors.ToDictionary(color => color.Id, color => color);
            var shades = shadesDetails.Select(i => i.Shade);

            var corruptShades = CheckForCorruptShades(shades, colorDict);

            // Filtering goes by shade Id through a HashSet because the list holds wrapper rows,
            // not the Shade instances CheckForCorruptShades returned.
            var corruptShadeIds = corruptShades.Select(cs => cs.Id).ToHashSet();

            var filteredShadesDetails = shadesDetails
                .Where(sd => !corruptShadeIds.Contains(sd.Shade.Id)).ToList();

            var shadeRgbDtos = new List<ShadeRgbDto>(filteredShadesDetails.Count);
            foreach (var shadeDetail in filteredShadesDetails)
            {
                var shadeWithColor = ToShadeWithColor(shadeDetail, colorDict[shadeDetail.Shade.ColorId]);
                shadeRgbDtos.Add(shadeWithColor);
            }

            return shadeRgbDtos;
        }


        /// <summary>
        /// Joins each ShadeRgbDto with its Abstractions ColorDto by ColorId. Every shade's ColorId
        /// must be present in colors, or the dictionary indexer throws KeyNotFoundException. The
        /// colors must also have distinct ids, or ToDictionary throws; GetShades and
        /// GetAllShadesByCollectionName pass colors loaded from a deduplicated id set.
        /// </summary>
        public IList<PosShadeDto> ShadesToPosShadeRgbDto(IList<ShadeRgbDto> shades,
            IList<Selratia.ColorHub.Abstractions.Dtos.ColorDto> colors)
        {
            var posShadeRgbDtos = new List<PosShadeDto>();
            var colorsById = colors.ToDictionary(i => i.Id, j => j);
            foreach (var shade in shades)
            {
                var color = colorsById[shade.ColorId];
                // Only the preview RGB triple is copied into the POS form of the color.
                var previewColor = new PosRgbDto(shade.Color.PreviewRgb.R, shade.Color.PreviewRgb.G,
                    shade.Color.PreviewRgb.B);
                var posRgb = new PosShadeDto(shade.Id, shade.Name, previewColor, shade.Sku, shade.ColorId,
                    shade.ModificationDate, shade.Description, shade.CustomProperties.ToList(), shade.CollectionId,
                    shade.BrandItemId,
                    color, shade.SourceId, shade.Tolerances, shade.OffsetL, shade.OffsetA, shade.OffsetB,
                    shade.OffsetGloss);
                posShadeRgbDtos.Add(posRgb);
            }

            return posShadeRgbDtos;
        }

        /// <summary>
        /// Sets the SKU without any uniqueness check, saves it, then rebuilds the POS DTO from the
        /// entity returned by Update. The shade's color must exist twice over: once for the
        /// ShadeRgbDto conversion and once for the ColorDto that the POS DTO carries.
        /// </summary>
        public async Task<PosShadeDto> UpdateShade(Guid shadeId, string newSku)
        {
            var shade = await shadeRepository.FindById(shadeId);
            if (shade == null)
                throw new ShadesNotFoundException(new[] { shadeId });

            shade.Sku = newSku;
            var savedShade = await shadeRepository.Update(shade);

            var savedShadeAsRgbDto = await ShadesToShadeRgbDto(savedShade);
            // ShadeRgbDto is a value type here, wrapped in Nullable. An empty conversion result,
            // which happens when the shade's color is missing, becomes null and ends in this
            // generic exception after the SKU was already saved.
            if (!savedShadeAsRgbDto.HasValue)
                throw new Exception("Saving of changed shade failed.");

            var color = await colorRepository.FindById(savedShadeAsRgbDto.Value.ColorId);
            if (color == null)
                throw new ColorsNotFoundException(new[] { savedShadeAsRgbDto.Value.ColorId });

            return ShadesToPosShadeRgbDto(savedShadeAsRgbDto.Value, ColorMapper.Map(color));
        }

        /// <summary>
        /// Returns null rather than throwing in three cases: no shade, no color during conversion,
        /// or no color on the second lookup.
        /// </summary>
        public async Task<PosShadeDto?> GetShadeById(Guid shadeId)
        {
            var shade = await shadeRepository.FindById(shadeId);
            if (shade == null)
                return null;
            var shadeAsRgbDto = await ShadesToShadeRgbDto(shade);
            if (!shadeAsRgbDto.HasValue)
                return null;

            var color = await colorRepository.FindById(shade.ColorId);
            if (color == null)
                return null;

            return ShadesToPosShadeRgbDto(shadeAsRgbDto.Value, ColorMapper.Map(color));
        }

        /// <summary>
        /// Shades that are not found, or whose color is missing, are simply absent from the result.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> GetShadesByIds(IList<Guid> shadeIds)
        {
            var shades = await shadeRepository.FindByIds(shadeIds);
            return await ShadesToShadeRgbDto(shades);
        }


        /// <summary>
        /// Goes through GetShades, so the result is in POS form with the mapped colors attached.
        /// </summary>
        public async Task<IList<PosShadeDto>> GetShadeBySourceId(IEnumerable<Guid> shadeSourceIds)
        {
            var shades = await shadeRepository.FindBySourceIds(shadeSourceIds);
            return await GetShades(shades);
        }

        public async Task<IList<PosShadeDto>> GetShadesByName(IEnumerable<string> names)
        {
            var shades = await shadeRepository.FindByNames(names);
            return await GetShades(shades);
        }

        /// <summary>
        /// Returns every shade the repository associates with the collection, in ShadeRgbDto form.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> GetAllShadesByCollectionId(Guid collectionId)
        {
            var shades = await shadeRepository.GetAllShadesByCollection(collectionId);
            return await ShadesToShadeRgbDto(shades);
        }

        /// <summary>
        /// Passes straight through to the repository's check for the collection.
        /// </summary>
        public async Task<bool> HasDuplicateShadeNames(Guid collectionId)
        {
            return await shadeRepository.HasDuplicateShadeNames(collectionId);
        }

        /// <summary>
        /// Replaces the literal "undefined" in sort field and order with the defaults "Name" and
        /// "descend". This changes the caller's DTO object in place. The total count is the
        /// repository's count, taken before corrupt shades are filtered out.
        /// </summary>
        public async Task<(IList<ShadeRgbDto> Shades, int TotalCount)> GetDuplicateShadeNamesByCollectionPaginated(
            Guid collectionId, PaginationFilteringDto pageFilteringDto)
        {
            pageFilteringDto.SortField = NormalizeParameter(pageFilteringDto.SortField, "Name");
            pageFilteringDto.SortOrder = NormalizeParameter(pageFilteringDto.SortOrder, "descend");

            var (shades, totalShades) =
                await shadeRepository.GetDuplicateShadeNamesByCollectionPaginated(collectionId, pageFilteringDto);

            var rgbDto = await ShadesToShadeRgbDto(shades.ToList());
            return (rgbDto, totalShades);
        }

        /// <summary>
        /// Treats parentId first as a brand item id and returns that item's shades. If the brand
        /// lookup throws BrandItemNotFoundException, the same id is tried as a collection id. Any
        /// other exception propagates.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> GetAllShadesByParentId(Guid parentId)
        {
            try
            {
                var brandItem = await brandRepository.GetBrandItem(parentId);
                var shades = await shadeRepository.FindByIds(brandItem.ShadeIds);
                return await ShadesToShadeRgbDto(shades);
            }
            catch (BrandItemNotFoundException)
            {
                //Ignore exception
            }

            // Reached only when the brand item lookup failed with BrandItemNotFoundException.
            return await GetAllShadesByCollectionId(parentId);
        }

        /// <summary>
        /// Looks the collection up by name and returns its shades in POS form; a missing collection
        /// yields an empty list.
        /// </summary>
        public async Task<IList<PosShadeDto>> GetAllShadesByCollectionName(string collectionName)
        {
            var collection = await collectionService.GetCollectionByName(collectionName);
            Check.NullCheck(collection, nameof(collection), nameof(GetAllShadesByCollectionName));

            if (collection is null)
                return new List<PosShadeDto>();

            var shades = await shadeRepository.GetAllShadesByCollection(collection.Id);
            var shadeRgbDtos = await ShadesToShadeRgbDto(shades);
            // The HashSet removes repeated color ids, so the color list handed to
            // ShadesToPosShadeRgbDto has one entry per id, as its ToDictionary requires.
            var colorIds = new HashSet<Guid>(shades.Select(i => i.ColorId));
            var allColorsById = (await colorRepository.FindByIds(colorIds.ToList())).Select(i => ColorMapper.Map(i))
                .ToArray();
            return ShadesToPosShadeRgbDto(shadeRgbDtos, allColorsById);
        }

        /// <summary>
        /// Returns one page of the source collection together with the color ids from that page
        /// that some shade in the target collection already uses, so the caller can mark shades
        /// that are already present.
        /// </summary>
        public async Task<CollectionShadePaginationDto<ShadeRgbDto>> GetShadesAvailableForTransfer(
            Guid sourceCollectionId, Guid targetCollectionId, PaginationFilteringDto pageFilteringDto)
        {
            var paginatedShades =
                await GetShadesByCollectionAndSearchTermPaginated(sourceCollectionId, pageFilteringDto);

            // Only colors on the current page are checked against the target, which keeps the
            // query to at most PageSize ids.
            var colorIds = paginatedShades.shades.Select(s => s.ColorId).Distinct().ToList();
            var collection = await collectionService.GetCollectionById(targetCollectionId);

            // The list holds color ids, not shade ids; GetAlreadyExistingShadesFromCollection
            // projects to ColorId.
            var alreadyExistingShades = await GetAlreadyExistingShadesFromCollection(targetCollectionId, colorIds);

            return new CollectionShadePaginationDto<ShadeRgbDto>(
                pageFilteringDto.Page,
                pageFilteringDto.PageSize,
                paginatedShades.totalCount,
                paginatedShades.shades,
                alreadyExistingShades);
        }

        /// <summary>
        /// Paging happens in the repository; the page may come back shorter than pageSize if some
        /// shades lack a color.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> GetShadesByCollectionPaginated(
            Guid collectionId, int page, int pageSize)
        {
            var paginatedShades = await shadeRepository.GetShadesByCollectionPaginated(collectionId, page, pageSize);
            return await ShadesToShadeRgbDto(paginatedShades);
        }

        /// <summary>
        /// Normalizes the sort parameters in place, asks the repository for one page plus the
        /// total, and converts the page; the total is not reduced for dropped shades.
        /// </summary>
        public async Task<(IList<ShadeRgbDto> shades, int totalCount)> GetShadesByCollectionAndSearchTermPaginated(
            Guid collectionId, PaginationFilteringDto pageFilteringDto)
        {
            pageFilteringDto.SortField = NormalizeParameter(pageFilteringDto.SortField, "Name");
            pageFilteringDto.SortOrder = NormalizeParameter(pageFilteringDto.SortOrder, "descend");

            var (shades, totalShades) =
                await shadeRepository.GetShadesByCollectionAndSearchTerm(collectionId, pageFilteringDto);
            var rgbDtos = await ShadesToShadeRgbDto(shades.ToList());

            return (rgbDtos, totalShades);
        }

        /// <summary>
        /// Only the exact string "undefined" is replaced. For example, "undefined" becomes "Name"
        /// for the sort field, while null, "" or "Undefined" are returned unchanged.
        /// </summary>
        private string NormalizeParameter(string parameterValue, string defaultValue)
        {
            return parameterValue == "undefined" ? defaultValue : parameterValue;
        }

        /// <summary>
        /// Like GetShadesByCollectionAndSearchTermPaginated, but the colors are loaded for the
        /// illuminant/observer currently set as default in the POS settings.
        /// </summary>
        private async Task<(IList<ShadeRgbDto> shades, int totalCount)> GetShadesWithFilteringCore(
            Guid collectionId, PaginationFilteringDto pageFiltering)
        {
            pageFiltering.SortField = NormalizeParameter(pageFiltering.SortField, "Name");
            pageFiltering.SortOrder = NormalizeParameter(pageFiltering.SortOrder, "descend");

            var defaultIllObs = await posSettingsService.GetDefaultIlluminantObserver();
            var shades = await shadeRepository.GetShadesByCollectionAndSearchTerm(collectionId, pageFiltering);

            var shadeRgbDtos = await ShadesToShadeRgbDto(shades.shades.ToList(), defaultIllObs);
            return (shadeRgbDtos, shades.totalCount);
        }

        /// <summary>
        /// The repository returns the whole filtered set; conversion, sorting and paging then
        /// happen in memory. The total is counted after shades with missing colors have been
        /// dropped. Any SortOrder other than "descend" sorts ascending.
        /// </summary>
        public async Task<(IList<ShadeRgbDto> shades, int totalCount)> GetAllShadesWithFiltering(
            AllShadePaginationFilteringDto pageFiltering)
        {
            pageFiltering.SortField = NormalizeParameter(pageFiltering.SortField, "Name");
            pageFiltering.SortOrder = NormalizeParameter(pageFiltering.SortOrder, "descend");
            
            var defaultIllObs = await posSettingsService.GetDefaultIlluminantObserver();
            var shadesWithDetails = await shadeRepository.GetAllShadesByFilter(pageFiltering);

            var shadeRgbDtos =
                await ShadesToShadeRgbDto(shadesWithDetails, defaultIllObs);
            var totalShades = shadeRgbDtos.Count();
            // Page is 1-based. For example, Page 3 with PageSize 20 skips 40 items and takes the
            // next 20, and Page 1 skips none.
            var paginated = shadeRgbDtos.CustomOrderBy(pageFiltering.SortField,
                    pageFiltering.SortOrder == "descend" ? SortOrder.Descending : SortOrder.Ascending)
                .Skip((pageFiltering.Page - 1) * pageFiltering.PageSize)
                .Take(pageFiltering.PageSize)
                .ToList();

            return (paginated, totalShades);
        }

        /// <summary>
        /// Thin wrapper that exposes GetShadesWithFilteringCore.
        /// </summary>
        public async Task<(IList<ShadeRgbDto> shades, int totalCount)> GetShadesByCollectionWithFiltering(
            Guid collectionId, PaginationFilteringDto pageFiltering)
        {
            return await GetShadesWithFilteringCore(collectionId, pageFiltering);
        }

        /// <summary>
        /// Returns the ColorId of each target-collection shade the repository matches against the
        /// given color ids; repeats are kept if several shades share a color.
        /// </summary>
        public async Task<IList<Guid>> GetAlreadyExistingShadesFromCollection(Guid targetCollectionId,
            IList<Guid> sourceCollectionShadeColorIds)
        {
            var shadesFromCollection = await shadeRepository.GetAlreadyExistingShadesFromCollection(targetCollectionId,
                sourceCollectionShadeColorIds);

            return shadesFromCollection.Select(s => s.ColorId).ToList();
        }

        /// <summary>
        /// The default empty search string is passed through unchanged, so the repository decides
        /// what an empty search means.
        /// </summary>
        public async Task<int> GetTotalShadesCount(Guid collectionId, string searchString = "")
        {
            return await shadeRepository.GetTotalShadesCount(collectionId, searchString);
        }

        /// <summary>
        /// The same conversion as the public ShadesToShadeRgbDto without an illuminant/observer:
        /// one color query, corrupt shades logged and dropped, then one ToShadeWithColorAsync per
        /// shade.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> GetAllShadesFromList(IList<Shade> shades)
        {
            var allColors = await colorRepository.FindByIds(shades.Select(shade => shade.ColorId)
                .ToList());
            var colorDict = allColors.ToDictionary(color => color.Id, color => color);

            var corruptShades = CheckForCorruptShades(shades, colorDict);

            var filteredShades = shades.Except(corruptShades).ToList();


            var shadeRgbDtos = new List<ShadeRgbDto>();
            foreach (var shade in filteredShades)
            {
                var shadeWithColor =
                    await ToShadeWithColorAsync(shade, colorDict[shade.ColorId]);
                shadeRgbDtos.Add(shadeWithColor);
            }

            return shadeRgbDtos;
        }

        /// <summary>
        /// The repository returns shade and color pairs, so no separate color query is needed.
        /// Conversion goes through the batched builder, which fetches collection and brand names
        /// once for all shades instead of once per shade.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> GetAllShadesWithColorAssignments(
            Guid collectionId, Guid productId)
        {
            var shadeWithColors = await shadeRepository.GetAllShadesWithColorAssignments(collectionId, productId);
            var shades = shadeWithColors.Select(swc => swc.Shade).ToList();

            var colors = new Dictionary<Guid, Color>();
            foreach (var swc in shadeWithColors)
            {
                // TryAdd keeps the first color seen for a ColorId; later pairs with the same
                // ColorId are ignored.
                colors.TryAdd(swc.Shade.ColorId, swc.Color);
            }

            return await ToShadesWithColorBatchAsync(shades, colors);
        }

        /// <summary>
        /// Renames and deletes shades of one collection in a single call. An id that appears in
        /// both inputs is only deleted. Colors are loaded before any change so that deleted shades
        /// can still be turned into DTOs. After both steps the collection's shade list is rewritten
        /// if it no longer matches. The UpdatedShades value becomes the ActionResult through an
        /// implicit conversion.
        /// </summary>
        public async Task<ActionResult<UpdatedShades>> UpdateShadesInCollection(Guid collectionId,
            IDictionary<Guid, string> newNamesDictionary, IList<Guid> toDelete)
        {
            var collection = await collectionService.GetCollectionById(collectionId);
            if (collection == null)
                throw new CollectionDoesNotExistException($"Collection {collectionId} does not exist");

            var updatedShades = new List<Shade>();
            // For example, rename keys {A, B} and delete {B, C} give toRenameIds [A] and idList
            // [A, B, C].
            var toRenameIds = newNamesDictionary.Keys.Except(toDelete).ToList();
            var idList = toRenameIds.Concat(toDelete).ToList();

            var shades = await shadeRepository.FindByIds(idList);
            var colorIds = shades.Select(shade => shade.ColorId).ToList();
            var colors = await colorRepository.FindByIds(colorIds);
            // Built before the deletion below, which may remove colors that are no longer used, so
            // the DTO loops afterwards can still find them.
            var colorDict = colors.ToDictionary(color => color.Id, color => color);
            if (toRenameIds.Count > 0)
            {
                // RenameShades throws on any duplicate name before saving anything, which stops
                // the whole update before the delete step runs.
                updatedShades.AddRange(await RenameShades(collectionId, newNamesDictionary, toRenameIds));
            }

            var deletedShades = new List<Shade>();
            // Only ids that were actually loaded are deleted; unknown ids in toDelete are skipped
            // without error.
            var shadesToDelete = shades.Where(i => toDelete.Contains(i.Id)).ToList();

            if (shadesToDelete.Count > 0)
            {
                deletedShades.AddRange(await DeleteShadesAndUnusedColors(shadesToDelete));
            }

            // Runs after both renames and deletions so the consistency check sees the final state
            // of the collection.
            await UpdateCollectionColorIds(collection);

            var updatedShadeRgbDtos = new List<ShadeRgbDto>();
            var deletedShadeRgbDtos = new List<ShadeRgbDto>();

            foreach (var shade in updatedShades)
            {
                // Renamed shades come from BulkUpdate; their ColorId was loaded above, so
                // colorDict holds it.
                var shadeWithColor = await ToShadeWithColorAsync(shade, colorDict[shade.ColorId]);
                updatedShadeRgbDtos.Add(shadeWithColor);
            }

            foreach (var shade in deletedShades)
            {
                var shadeWithColor = await ToShadeWithColorAsync(shade, colorDict[shade.ColorId]);
                deletedShadeRgbDtos.Add(shadeWithColor);
            }

            return new UpdatedShades(updatedShadeRgbDtos, deletedShadeRgbDtos);

        }

        /// <summary>
        /// Returns entities, not DTOs; this wraps the repository query directly.
        /// </summary>
        public async Task<IList<Shade>> GetAllShadesByColorIds(IList<Guid> colors)
        {
            var allShades = await shadeRepository.GetAllShadesByColorIds(colors);

            return allShades;
        }
        
        /// <summary>
        /// Saves independent copies of the given shades into a collection. Every requested id must
        /// be found and every found shade's color must exist; otherwise the missing ids are logged
        /// and thrown before anything is written. DTOs are built from the entities BulkSave
        /// returns. No call to collectionService.UpdateCollection is made here.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> CloneShades(IList<Guid> shadeToCloneId,
           Guid collectionId, CancellationToken ct)
        {
            if (!await collectionService.CollectionExists(collectionId))
            {
                var exception =
                    new CollectionDoesNotExistException($"Collection [{collectionId}] does not exist");
                logger.Log(LogLevel.Error, exception, "The collection id {CollectionId} was not found on the database",
                    collectionId);

                throw exception;
            }

            var shades = await shadeRepository.FindByIds(shadeToCloneId);

            // A count mismatch means some requested ids were not found; the exception lists
            // exactly those ids.
            if (shades.Count != shadeToCloneId.Count)
            {
                var foundShadeIds = shades.SelectIds().ToHashSet();
                var exception =
                    new ShadesNotFoundException(shadeToCloneId.Where(s => !foundShadeIds.Contains(s)));
                logger.LogError(exception, "{Message}", exception.Message);
                throw exception;
            }
            
            var colors = await colorRepository.FindByIds(shades.Select(s => s.ColorId).ToList());
            // Keyed by color Id with the Color entity as value; it is reused below to attach a
            // color to each saved clone.
            var colorsDict = colors.ToDictionary(c => c.Id);

            // Fails when any shade's colour is missing from the loaded colours. The
            // exception lists shades whose colour is not in the loaded set.
            if (shades.Any(s => !colorsDict.ContainsKey(s.ColorId)))
            {
                var exception =
                    new ColorsNotFoundException(shades.Where(s => !colorsDict.ContainsKey(s.ColorId)).Select(s => s.Id));
                logger.LogError(exception, "{Message}", exception.Message);
                throw exception;
            }

            // CloneForCollection creates each copy bound to collectionId; BulkSave returns the
            // stored copies used for the DTOs.
            var shadesCopies = await shadeRepository.BulkSave(shades.Select(s => s.CloneForCollection(collectionId)).ToList());

            var shadeRgbDtos = new List<ShadeRgbDto>();
            foreach (var prop in shadesCopies)
            {
                var shadeWithColor = await ToShadeWithColorAsync(prop, colorsDict[prop.ColorId]);
                shadeRgbDtos.Add(shadeWithColor);
            }

            return shadeRgbDtos;
        }

        /// <summary>
        /// Deletes every shade of the collection with its aliases, plus any of their colors that no
        /// other shade still uses, and returns the deleted shades. The collection record itself is
        /// left as is.
        /// </summary>
        public async Task<IList<Shade>> RemoveShadesByCollectionId(Guid collectionId)
        {
            var shades = await shadeRepository.GetAllShadesByCollection(collectionId);
            return await DeleteShadesAndUnusedColors(shades);
        }

        /// <summary>
        /// Builds a semicolon-separated text with the header
        /// "ID;ShadeName;ShadePropertyType;ShadeAlias" and one line per alias, joined with "\n" and
        /// without a trailing newline. With no aliases only the header is returned. For example,
        /// one alias gives the header, a newline, then "{aliasId};{shadeName};{key};{aliasName}".
        /// </summary>
        public async Task<string> GetShadeAliasCsv(Guid collectionAliasId)
        {
            var shadeAliasWithShades = await shadeAliasRepository.AssignedShadeAliasWithShades([collectionAliasId]);
            return shadeAliasWithShades.Select(e => $"{e.Alias.Id};{e.Shade.Name};{e.ShadePropertyType.Key};{e.Alias.Name}").Aggregate("ID;ShadeName;ShadePropertyType;ShadeAlias", (existing, newLine) => existing + "\n" + newLine);
        }

        /// <summary>
        /// The generated key is placed in a relative path; the returned link carries no host part.
        /// </summary>
        public async Task<OneTimeLink> CreateSecretForCollection(Guid collectionAliasId)
        {
            var new_container_key = await secretService.GenerateSecretUrl(collectionAliasId);
            return new OneTimeLink($"csv/collection/shades/{new_container_key}");
        }

        /// <summary>
        /// Strict less-than: a 49-character name passes, a 50-character name fails.
        /// </summary>
        private bool IsShadeNameValid(string standardName)
        {
            //Azure Container Shade Name column though its max is 50, if there is a longer name, Azure API returns a simmilar message: Specification header value '{"name":"getResults?.length < 50","entryErrors":[]}
            return standardName.Length < 50;
        }

        /// <summary>
        /// Returns the requested names that already exist in the collection, using exact,
        /// case-sensitive string comparison. Intersect reports each name once. An empty collection
        /// or an empty request gives an empty list.
        /// </summary>
        private async Task<IList<string>> DuplicateNamesInCollection(Guid collectionId,
            IList<string> shadeNames)
        {
            var shades = await shadeRepository.GetAllShadeNamesByCollection(collectionId);
            return shades.Any() && shadeNames.Any() ? shades.Intersect(shadeNames).ToList() : new List<string>();
        }

        /// <summary>
        /// Loads all requested colors and throws ColorsNotFoundException listing every id that was
        /// not found, so callers can assume each requested id has a color. The token is accepted
        /// but not passed to the repository.
        /// </summary>
        private async Task<IList<Color>> FindAllColorsByColorId(IList<Guid> colorIds, CancellationToken ct)
        {
            var allColors = await colorRepository.FindByIds(colorIds);

            // Verify that all colors were found
            var loadedColorIds = allColors.Select(color => color.Id).ToList();
            var missingColorIds = colorIds.Except(loadedColorIds).ToList();

            if (missingColorIds.Count > 0)
            {
                throw new ColorsNotFoundException(missingColorIds);
            }

            return allColors;
        }

        /// <summary>
        /// Wraps one shade in an array; the result is null when the shade was dropped because its
        /// color is missing.
        /// </summary>
        private async Task<ShadeRgbDto?> ShadesToShadeRgbDto(Shade shade)
        {
            var shadeRgbDtos = await ShadesToShadeRgbDto(new[] { shade });
            return shadeRgbDtos.SingleOrDefault();
        }

        /// <summary>
        /// Single-item form of the list overload; the list overload's key lookup succeeds because
        /// the color passed in is the only entry.
        /// </summary>
        public PosShadeDto? ShadesToPosShadeRgbDto(ShadeRgbDto shade, Selratia.ColorHub.Abstractions.Dtos.ColorDto color)
        {
            var posShadeDtos = ShadesToPosShadeRgbDto(new[] { shade }, new[] { color });
            return posShadeDtos.SingleOrDefault();
        }

        /// <summary>
        /// Shared by the source-id and name lookups: converts the shades, loads their distinct
        /// colors, and joins both into POS DTOs.
        /// </summary>
        private async Task<IList<PosShadeDto>> GetShades(IList<Shade> shades)
        {
            var shadesAsRgbDto = await ShadesToShadeRgbDto(shades);
            var colorIds = new HashSet<Guid>(shades.Select(i => i.ColorId));
            var colors = (await colorRepository.FindByIds(colorIds.ToList())).Select(i => ColorMapper.Map(i))
                .ToList();
            return ShadesToPosShadeRgbDto(shadesAsRgbDto, colors);
        }

        /// <summary>
        /// Finds shades whose ColorId has no entry in colorDict and logs all of them in one error
        /// line. For example, two such shades produce "Corrupt shade: s1, color: c1; Corrupt shade:
        /// s2, color: c2". It returns the same shade instances so callers can remove them with
        /// Except.
        /// </summary>
        private IList<Shade> CheckForCorruptShades(IEnumerable<Shade> shades,
            IDictionary<Guid, Color> colorDict)
        {
            var corruptShades = shades.Where(shade => !colorDict.ContainsKey(shade.ColorId)).ToList();

            if (!corruptShades.Any())
            {
                return new List<Shade>();
            }

            var errorMessage = string.Join("; ",
                corruptShades.Select(s => $"Corrupt shade: {s.Id}, color: {s.ColorId}"));

            logger.LogError("{Message}", errorMessage);

            return corruptShades;
        }
        
        /// <summary>
        /// Order matters. Aliases go first so none point at a deleted shade. Shades go next, so
        /// that GetUsedColors, asked afterwards, no longer counts them. Colors that end up unused
        /// are then removed with their assignments. For example, if the deleted shades used colors
        /// X and Y and another shade still uses Y, only X is deleted.
        /// </summary>
        private async Task<IList<Shade>> DeleteShadesAndUnusedColors(IList<Shade> shadesToDelete)
        {
            var shadeIdsToDelete = shadesToDelete.Select(s => s.Id).ToList();
            var singleShadeAliases = await singleShadeAliasRepository.GetSingleShadeAliasesByShadeIds(shadeIdsToDelete);

            await singleShadeAliasRepository.BulkDelete(singleShadeAliases);

            var deletedShades = await shadeRepository.BulkDelete(shadesToDelete);

            // Colors come from the shades BulkDelete reports as deleted; a color shared by several
            // of them appears several times, and Except below reduces them to one entry.
            var colorIds = deletedShades.Select(s => s.ColorId).ToList();
            var colorsInUse = await shadeRepository.GetUsedColors(colorIds);            

            var colorsNotInUse = colorIds.Except(colorsInUse).ToList();
            if (colorsNotInUse.Count > 0)
            {
                await colorService.DeleteColorsAndAttachedAssignments(colorsNotInUse);
            }


            return deletedShades;
        }

        /// <summary>
        /// Rewrites the collection's stored shade list from the shades that actually belong to it,
        /// but only when the consistency check fails.
        /// </summary>
        private async Task UpdateCollectionColorIds(Collection collection)
        {
            var (isConsistent, shadesInCollection) = await IsCollectionDataConsistent(collection);
            if (!isConsistent)
            {
                await collectionService.UpdateCollection(collection.Id, collection.Name, shadesInCollection);
            }
        }

        /// <summary>
        /// Compares two sets of color ids: those of the shades listed in collection.ShadeIds and
        /// those of the shades the repository finds for the collection. The data counts as
        /// consistent when every listed color also occurs among the actual shades; extra actual
        /// colors do not matter. For example, listed {X, Y} against actual {X} leaves Y over, so
        /// the result is inconsistent.
        /// </summary>
        private async Task<(bool isConsistent, IList<Shade> shadesInCollection)> IsCollectionDataConsistent(
            Collection collection)
        {
            var shadesInCollection = await shadeRepository.GetAllShadesByCollection(collection.Id);
            var colorIdsInCollection = shadesInCollection.Select(shade => shade.ColorId).ToList();
            var shadesInColorIdCollection = await shadeRepository.FindByIds(collection.ShadeIds.ToList());
            var colorIdsInColorIdCollection = shadesInColorIdCollection.Select(s => s.ColorId).ToList();
            bool isConsistent = colorIdsInColorIdCollection.Except(colorIdsInCollection).ToList().Count == 0;
            return (isConsistent, shadesInCollection);
        }

        /// <summary>
        /// Rejects the whole rename if two requested names are equal or any requested name already
        /// exists in the collection, including the shades' own current names. Only ids in
        /// toRenameIds are loaded and changed, and they are written in one BulkUpdate whose result
        /// is returned.
        /// </summary>
        private async Task<IList<Shade>> RenameShades(Guid collectionId, IDictionary<Guid, string> toRename, IList<Guid> toRenameIds)
        {
            // Finds names requested more than once. For example, {A: "Red", B: "Red", C: "Blue"}
            // gives ["Red"].
            var duplicateNames = toRename.Select(i => i.Value)
                .GroupBy(x => x)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key).ToList();

            var duplicateShades =
                await DuplicateNamesInCollection(collectionId, toRename.Values.ToList());
            if (duplicateShades.Any() || duplicateNames.Any())
                throw new DuplicateShadeNamesInCollection(
                    "No duplicates allowed in collection: " + string.Join(", ",
                        duplicateShades.Concat(duplicateNames).ToArray()));
            // Ids in toRename that are also being deleted are not in toRenameIds, so they are not
            // loaded or renamed.
            var shadesToUpdate = (await shadeRepository.FindByIds(toRenameIds))
                .Select(shade =>
                {
                    if (toRename.ContainsKey(shade.Id))
                    {
                        shade.Name = toRename[shade.Id];
                    }

                    return shade;
                })
                .ToList();

            return await shadeRepository.BulkUpdate(shadesToUpdate);
        }

        /// <summary>
        /// Recalculates the stored coordinates of every color used by any shade for the given
        /// illuminant/observer. A color that throws is logged and skipped, so one failure does not
        /// stop the rest. Only colors whose recalculation returns true are written, in a single
        /// BulkUpdate.
        /// </summary>
        public async Task RecalculateShadesForIlluminantObserver(IlluminantObserverEnum illuminantObserver)
        {
            var allShades = await shadeRepository.GetAll();
            var colorIds = allShades.Select(shade => shade.ColorId).ToList();
            var colors = await colorRepository.FindByIds(colorIds);
            var updatedColors = new List<Color>();
            foreach (var color in colors)
            {
                try
                {
                    var recalculate = color.RecalculateForIlluminantObserver(illuminantObserver);
                    if (recalculate)
                    {
                        updatedColors.Add(color);
                    }
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Error recalculating color coordinates for color '{colorId}'.", color.Id);
                }
            }

            await colorRepository.BulkUpdate(updatedColors);
        }

        /// <summary>
        /// Builds the full DTO for one shade. Each call makes one collection query and, if the
        /// shade has a brand item, one brand query. A failing brand lookup is not caught here and
        /// propagates to the caller. The shade's own custom properties and the brand item's custom
        /// properties go into separate DTO fields.
        /// </summary>
        public async Task<ShadeRgbDto> ToShadeWithColorAsync(Shade shade, Selratia.ColorHub.Dtos.ColorDto color)
        {
            // Tolerances the mapper turns into null are dropped instead of appearing as null
            // entries.
            var toleranceDtos = shade.Tolerances
                .Select(ShadeToleranceMapper.ToShadeToleranceDto)
                .Where(dto => dto != null)
                .ToList();

            var collectionName = await GetCollectionNameAsync(shade.CollectionId);

            var (brandItemName, brandName, subBrandName, brandItemCustomProperties) =
                await GetBrandItemDetailsAsync(shade.BrandItemId);

            // Stays empty when the shade has no brand item or the brand returns no custom property
            // list.
            List<CustomPropertyDto> customPropertyDtos = new List<CustomPropertyDto>();
            if (brandItemCustomProperties != null)
            {
                customPropertyDtos = brandItemCustomProperties
                    .Select(CustomPropertyMapper.ToCustomPropertyDto)
                    .ToList();
            }

            return new ShadeRgbDto(
                shade.Id,
                shade.Name,
                shade.ColorId,
                shade.CollectionId,
                shade.BrandItemId,
                shade.Status,
                color.Components,
                color.PreviewRgb,
                color,
                shade.Sku,
                shade.Description,
                shade.CustomProperties.Select(CustomPropertyMapper.ToCustomPropertyDto).ToArray(), shade.ModificationDate,
                color.SourceId,
                toleranceDtos,
                shade.OffsetL,
                shade.OffsetA,
                shade.OffsetB,
                shade.OffsetGloss,
                collectionName,
                brandItemName,
                subBrandName,
                brandName,
                customPropertyDtos);
        }
        
        /// <summary>
        /// Batched counterpart of ToShadeWithColorAsync for many shades: collection names come from
        /// one query, brand details from one query with a per-item fallback, and then DTOs are
        /// built from those caches. A shade without a color in colorsById is logged and skipped, so
        /// the result can be shorter than the input.
        /// </summary>
        public async Task<IList<ShadeRgbDto>> ToShadesWithColorBatchAsync(
            IList<Shade> shades, 
            IDictionary<Guid, Color> colorsById)
        {
            if (shades.Count == 0)
                return new List<ShadeRgbDto>();
            
            // Phase 1: Batch fetch collection names
            var collectionIds = shades
                .Where(s => s.CollectionId.HasValue)
                .Select(s => s.CollectionId!.Value)
                .Distinct()
                .ToList();
            
            // Collections the service does not return are simply missing here, and their shades
            // get a null collection name.
            var collectionNames = new Dictionary<Guid, string>();
            if (collectionIds.Count > 0)
            {
                var collections = await collectionService.GetCollectionsByIds(collectionIds);
                foreach (var collection in collections)
                {
                    collectionNames[collection.Id] = collection.Name;
                }
            }
            
            // Phase 2: Fetch brands by brand item IDs with fallback to individual calls
            var brandDetailsCache = new Dictionary<Guid, (string? brandItemName, string? brandName, string? subBrandName, List<BrandItemCustomProperty>? customProperties)>();
            // Distinct so each brand item is resolved once, however many shades share it.
            var uniqueBrandItemIds = shades
                .Where(s => s.BrandItemId.HasValue)
                .Select(s => s.BrandItemId!.Value)
                .Distinct()
                .ToList();
            
            if (uniqueBrandItemIds.Count > 0)
            {
                try
                {
                    // Try batch fetch first
                    var brands = await brandRepository.GetBrandsByBrandItems(uniqueBrandItemIds);
                    
                    // Build cache from brand domain objects by getting brand item details
                    foreach (var brandItemId in uniqueBrandItemIds)
                    {
                        // For each brand item, brands are tried in order until one returns a
                        // non-null item name; items found in no brand are left out of the cache,
                        // so their shades get null brand fields.
                        foreach (var brand in brands)
                        {
                            var details = brand.GetBrandItemDetails(brandItemId);
                            if (details.brandItemName != null) // Found the brand item in this brand
                            {
                                brandDetailsCache[brandItemId] = details;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Fallback to individual calls if the batch fetch fails
                    logger.LogWarning(ex, "Batch brand fetch failed, falling back to individual lookups");
                    // Any exception in the batch path, including one thrown by
                    // GetBrandItemDetails, leads here, and the cache may already hold entries from
                    // the batch pass; the per-item results overwrite those entries. An item whose
                    // own lookup also fails stays uncached.
                    foreach (var brandItemId in uniqueBrandItemIds)
                    {
                        try
                        {
                            var brand = await brandRepository.GetBrandByBrandItem(brandItemId);
                            brandDetailsCache[brandItemId] = brand.GetBrandItemDetails(brandItemId);
                        }
                        catch (Exception)
                        {
                            // Skip if individual lookup also fails
                        }
                    }
                }
            }

            // Phase 3: Build DTOs using cached data
            var result = new List<ShadeRgbDto>(shades.Count);
            foreach (var shade in shades)
            {
                // Checked per shade, not through CheckForCorruptShades, so each missing color gets
                // its own log entry.
                if (!colorsById.TryGetValue(shade.ColorId, out var color))
                {
                    logger.LogError("Corrupt shade: {ShadeId}, missing color: {ColorId}", shade.Id, shade.ColorId);
                    continue;
                }
                // Converts the domain color to the DTO type once; SourceId below is still read
                // from the domain color.
                Selratia.ColorHub.Dtos.ColorDto colorDto = color;
                
                var toleranceDtos = shade.Tolerances
                    .Select(ShadeToleranceMapper.ToShadeToleranceDto)
                    .Where(dto => dto != null)
                    .ToList();
                
                // A collection id with no fetched name resolves to null through GetValueOrDefault.
                string? collectionName = shade.CollectionId.HasValue 
                    ? collectionNames.GetValueOrDefault(shade.CollectionId.Value) 
                    : null;
                
                string? brandItemName = null;
                string? subBrandName = null;
                string? brandName = null;
                List<BrandItemCustomProperty>? brandItemCustomPropertiesRaw = null;
                
                // Deconstructs the cached tuple in its stored order: item name, brand name,
                // sub-brand name, properties.
                if (shade.BrandItemId.HasValue && brandDetailsCache.TryGetValue(shade.BrandItemId.Value, out var cached))
                {
                    (brandItemName, brandName, subBrandName, brandItemCustomPropertiesRaw) = cached;
                }
                
                // A missing property list becomes an empty list, so the DTO never receives null
                // for the brand item properties.
                var customPropertyDtos = brandItemCustomPropertiesRaw?
                    .Select(CustomPropertyMapper.ToCustomPropertyDto)
                    .ToList() ?? [];
                
                result.Add(new ShadeRgbDto(
                    shade.Id,
                    shade.Name,
                    shade.ColorId,
                    shade.CollectionId,
                    shade.BrandItemId,
                    shade.Status,
                    colorDto.Components,
                    colorDto.PreviewRgb,
                    colorDto,
                    shade.Sku,
                    shade.Description,
                    shade.CustomProperties.Select(CustomPropertyMapper.ToCustomPropertyDto).ToArray(),
                    shade.ModificationDate,
                    color.SourceId,
                    toleranceDtos,
                    shade.OffsetL,
                    shade.OffsetA,
                    shade.OffsetB,
                    shade.OffsetGloss,
                    collectionName,
                    brandItemName,
                    subBrandName,
                    brandName,
                    customPropertyDtos));
            }
            return result;
        }

        /// <summary>
        /// Looks up only the collection name. There is no brand lookup or tolerance mapping, and
        /// the finished object is wrapped in a completed task.
        /// </summary>
        public async Task<ShadeRgbSummaryDto> ToShadeWithColorSummaryAsync(Shade shade, Selratia.ColorHub.Dtos.ColorDto color)
        {
            var collectionName = await GetCollectionNameAsync(shade.CollectionId);

            return await Task.FromResult<ShadeRgbSummaryDto>(new ShadeRgbSummaryDto(
                shade.Id,
                shade.ColorId,
                shade.CollectionId,
                color.PreviewRgb,
                shade.Name,
                shade.Sku,
                collectionName,
                color.SpectralData));
        }

        /// <summary>
        /// Synchronous because the collection and brand names arrive already joined in
        /// shadeDetails; a null brand property list becomes an empty collection.
        /// </summary>
        public ShadeRgbDto ToShadeWithColor(ShadeWithCollectionBrandDetails shadeDetails, Selratia.ColorHub.Dtos.ColorDto color)
        {
            var toleranceDtos = shadeDetails.Shade.Tolerances
                .Select(ShadeToleranceMapper.ToShadeToleranceDto)
                .Where(dto => dto != null)
                .ToList();
            return new ShadeRgbDto(
                shadeDetails.Shade.Id,
                shadeDetails.Shade.Name,
                shadeDetails.Shade.ColorId,
                shadeDetails.Shade.CollectionId,
                shadeDetails.Shade.BrandItemId,
                shadeDetails.Shade.Status,
                color.Components,
                color.PreviewRgb,
                color,
                shadeDetails.Shade.Sku,
                shadeDetails.Shade.Description,
                shadeDetails.Shade.CustomProperties.Select(CustomPropertyMapper.ToCustomPropertyDto).ToArray(),
                shadeDetails.Shade.ModificationDate,
                color.SourceId,
                toleranceDtos,
                shadeDetails.Shade.OffsetL,
                shadeDetails.Shade.OffsetA,
                shadeDetails.Shade.OffsetB,
                shadeDetails.Shade.OffsetGloss,
                shadeDetails.CollectionName,
                shadeDetails.BrandItemName,
                shadeDetails.SubBrandName,
                shadeDetails.BrandName,
                shadeDetails.BrandItemCustomProperties == null
                    ? []
                    : [.. shadeDetails.BrandItemCustomProperties.Select(CustomPropertyMapper.ToCustomPropertyDto)]);
        }


        /// <summary>
        /// Returns the raw rows; GetAllShadesWithFiltering converts and pages them in memory.
        /// </summary>
        public async Task<IList<ShadeWithCollectionBrandDetails>> GetAllShadesByFilter(AllShadePaginationFilteringDto filter)
        {
            return await shadeRepository.GetAllShadesByFilter(filter);
        }

        /// <summary>
        /// Returns null for a missing id and also when the collection service returns no
        /// collection.
        /// </summary>
        private async Task<string?> GetCollectionNameAsync(Guid? collectionId)
        {
            if (!collectionId.HasValue)
                return null;

            var collection = await collectionService.GetCollectionById(collectionId.Value);
            return collection?.Name;
        }

        /// <summary>
        /// With no brand item, all four values are null and no query is made; otherwise one brand
        /// query is issued and its details for this item are returned.
        /// </summary>
        private async Task<(string? brandItemName, string? brandName, string? subBrandName, List<BrandItemCustomProperty>? customProperties)>
            GetBrandItemDetailsAsync(Guid? brandItemId)
        {
            if (!brandItemId.HasValue)
                return (null, null, null, null);

            var brand = await brandRepository.GetBrandByBrandItem(brandItemId.Value);
            return brand.GetBrandItemDetails(brandItemId.Value);
        }
    }
}
