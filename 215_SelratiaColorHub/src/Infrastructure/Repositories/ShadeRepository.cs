/*
 * Reads shades from the EF Core database context for lookup, paging, search and duplicate checks.
 * Most methods start from the inherited Dbset() over the Shades set, and many add the
 * CustomProperties and Tolerances navigations. Queries that also need colors, collections, color
 * assignments or brands join the context's other sets through ContextProvider. The paged methods
 * share one pattern: filter, count all matches, order, and then skip and take. That way the total
 * describes the whole result rather than the page. Two lookups run static compiled queries that
 * are built once and reused with fresh parameters on each call.
 */
using System.Linq;
using System.Linq.Expressions;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Utils;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

/// <summary>
/// Passes the Shades set accessor to BaseRepository, so every Dbset() call in this class queries
/// shades from the current context. The compiled-query fields are static and shared by all
/// instances; the context and the ID or name collection are supplied on each call.
/// </summary>
public class ShadeRepository(
    IDbContextProvider<PosDbContext> contextProvider,
    ILogger<BaseRepository<Shade>>? logger)
    : BaseRepository<Shade>(contextProvider, () => contextProvider.GetDbContext().Shades, logger), IShadeRepository
{
    /// <summary>
    /// Delegate representing a compiled asynchronous query that retrieves shades from the database based on the source IDs of their colors.
    /// </summary>
    /// <remarks>
    /// This variable is a read-only field of a delegate that asynchronously iterates over a collection of shades.
    /// The delegate is optimized for performance using EF Core compiled queries.
    /// It requires an instance of <see cref="PosDbContext"/> and a collection of source IDs (<see cref="IEnumerable{T}"/> of <see cref="Guid"/>)
    /// to execute the query and return the matching shades.
    /// The result is an <see cref="IAsyncEnumerable{T}"/> of the filtered <see cref="Shade"/> objects.
    /// </remarks>
    private static readonly Func<PosDbContext, IEnumerable<Guid>, IAsyncEnumerable<Shade>>
        ShadesBySourceId = EF.CompileAsyncQuery(
            (PosDbContext ctx, IEnumerable<Guid> shadeSourceIds) =>
                ctx.Shades
                    .Join(
                        ctx.Colors,
                        s => s.ColorId,
                        c => c.Id,
                        (shade, color) => new { Shade = shade, Color = color })
                    .Where(shadeColor => shadeSourceIds.Contains(shadeColor.Color.SourceId))
                    .Select(shadeColor => shadeColor.Shade));

    /// <summary>
    /// Represents a compiled asynchronous query used to retrieve a collection of <see cref="Shade"/> entities
    /// from the database based on their associated names.
    /// </summary>
    private static readonly Func<PosDbContext, IEnumerable<string>, IAsyncEnumerable<Shade>>
           ShadesByName = EF.CompileAsyncQuery(
               (PosDbContext ctx, IEnumerable<string> shadeNames) =>
                   ctx.Shades.Where(shade => shadeNames.Contains(shade.Name)));

    /// <summary>
    /// Overrides the base lookup so that the returned shade arrives with its CustomProperties and
    /// Tolerances already loaded, and returns null when no shade has the id.
    /// </summary>
    public override async Task<Shade?> FindById(Guid id) => await Dbset()
        .Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
        .FirstOrDefaultAsync(shade => shade.Id == id);


    /// <summary>
    /// Returns every shade of one collection, with its custom properties and tolerances, in no
    /// guaranteed order.
    /// </summary>
    public async Task<IList<Shade>> GetAllShadesByCollection(Guid collectionId) => await Dbset()
        .Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
        .Where(shade => shade.CollectionId == collectionId).ToListAsync();

    /// <summary>
    /// Serves infinite scroll: cursor is an offset and not a key, and a null cursor or limit leaves
    /// that bound off.
    /// </summary>
    public async Task<InfiniteScrollPaginationResultDto<Shade>> GetAllShadesInCollectionsPaginated(
        int? cursor,
        int? limit,
        string searchTerm,
        string? sortBy,
        string? sortOrder)
    {
        IQueryable<Shade> query = Dbset()
            .Include(shade => shade.CustomProperties)
            .AsNoTracking()
            .Include(shade => shade.Tolerances);

        // Only shades that belong to some collection are listed, so a shade whose CollectionId is
        // null never appears here.
        query = query.Where(shade => shade.CollectionId != null);

        if (!string.IsNullOrWhiteSpace(searchTerm))
        {
            var loweredSearchTerm = searchTerm.ToLowerInvariant();
            // The search joins Collection so that a term can match the shade name, its SKU or its
            // collection's name. Both sides are lowercased, so the term "RED" matches a shade
            // named "Deep Red" or a collection named "Reds".
            query = from shade in query
                    join collection in ContextProvider.GetDbContext().Collection
                        on shade.CollectionId equals collection.Id
                    where shade.Name.ToLower().Contains(loweredSearchTerm) ||
                          shade.Sku.ToLower().Contains(loweredSearchTerm) ||
                          collection.Name.ToLower().Contains(loweredSearchTerm)
                    select shade;
        }

        // A null sortBy yields null here and falls through to the else branch. The value
        // "collection" in any letter case sorts by collection name.
        if (sortBy?.ToLowerInvariant() == "collection")
        {
            query = ApplyCollectionSorting(query, sortOrder);
        }
        else
        {
            // An empty or whitespace sortBy orders by Name; otherwise ApplyShadeOrdering maps the
            // field and direction.
            query = string.IsNullOrWhiteSpace(sortBy)
                ? query.OrderBy(shade => shade.Name)
                : ApplyShadeOrdering(query, sortBy, sortOrder);
        }

        // Counted after filtering but before Skip and Take, so the total covers all matches. With
        // 45 matches, cursor 20 and limit 10, the result holds items 21 to 30 and a total of 45.
        var totalCount = await query.CountAsync();

        if (cursor != null)
        {
            query = query.Skip(cursor.Value);
        }

        if (limit != null)
        {
            query = query.Take(limit.Value);
        }

        var shades = await query.AsNoTracking().ToListAsync();

        return new InfiniteScrollPaginationResultDto<Shade>(shades, totalCount);
    }

    /// <summary>
    /// Returns one color id per shade of the collection, ordered by shade name, so a color shared
    /// by two shades appears twice.
    /// </summary>
    public async Task<IList<Guid>> GetAllShadeColorIdsByCollection(Guid collectionId) =>
        await Dbset().Where(shade => shade.CollectionId == collectionId).OrderBy(shade => shade.Name)
            .Select(s => s.ColorId).ToListAsync();

    /// <summary>
    /// Like the collection lookup, but it selects shades linked to one brand item.
    /// </summary>
    public async Task<IList<Shade>> GetAllShadesByBrandItem(Guid brandItemId) => await Dbset()
        .Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
        .Where(shade => shade.BrandItemId == brandItemId).ToListAsync();

    public async Task<bool> HasDuplicateShadeNames(Guid collectionId)
    {
        // Groups the collection's shades by Name and reports true as soon as any name occurs more
        // than once.
        return await Dbset().Where(shade => shade.CollectionId == collectionId)
            .GroupBy(shade => shade.Name)
            .AnyAsync(g => g.Count() > 1);
    }

    /// <summary>
    /// Get paginated duplicate shades by name in a collection.
    /// </summary>
    /// <param name="collectionId">The collection ID to filter by.</param>
    public async Task<(IList<Shade> Results, int TotalCount)> GetDuplicateShadeNamesByCollectionPaginated(
        Guid collectionId,
        PaginationFilteringDto pageFilteringDto)
    {
        // First finds the names that occur more than once in the collection, and then fetches
        // every shade that carries one of those names.
        var duplicateNames = await Dbset()
            .Where(shade => shade.CollectionId == collectionId)
            .GroupBy(shade => shade.Name)
            .Where(g => g.Count() > 1)
            .Select(g => g.Key)
            .ToListAsync();

        // Returns early with an empty list and a zero total, which saves the second query when
        // there are no duplicates.
        if (!duplicateNames.Any())
            return ([], 0);

        var query = Dbset().Where(
            shade => shade.CollectionId == collectionId && duplicateNames.Contains(shade.Name));

        // The search term is lowercased on both sides and matched as a substring of the name or
        // the SKU.
        if (!string.IsNullOrWhiteSpace(pageFilteringDto.SearchTerm))
        {
            var lowered = pageFilteringDto.SearchTerm.ToLowerInvariant();
            query = query.Where(shade =>
                shade.Name.ToLower().Contains(lowered) ||
                shade.Sku.ToLower().Contains(lowered));
        }

        var totalCount = await query.CountAsync();

        // Sorts descending only when SortOrder is exactly "descend"; this comparison is
        // case-sensitive, unlike the lowercased check in ApplyShadeOrdering.
        query = string.IsNullOrWhiteSpace(pageFilteringDto.SortField)
            ? query.OrderBy(shade => shade.Name)
            : query.CustomOrderBy(pageFilteringDto.SortField, pageFilteringDto.SortOrder == "descend");

        // Paging applies only when both Page and PageSize are positive; otherwise every matching
        // shade is returned. Page 3 with PageSize 20 skips 40 and takes 20.
        if (pageFilteringDto.Page > 0 && pageFilteringDto.PageSize > 0)
        {
            query = query.Skip((pageFilteringDto.Page - 1) * pageFilteringDto.PageSize)
                .Take(pageFilteringDto.PageSize);
        }

        var shades = await query.ToListAsync();

        return (shades, totalCount);
    }

    /// <summary>
    /// Finds shades in the target collection whose ColorId appears in the given list, which tells
    /// the caller which source colors the target already holds.
    /// </summary>
    public async Task<IList<Shade>> GetAlreadyExistingShadesFromCollection(Guid targetCollectionId,
        IList<Guid> sourceCollectionShadeColorIds) => await Dbset()
        .Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
        .Where(s => s.CollectionId == targetCollectionId && sourceCollectionShadeColorIds.Contains(s.ColorId))
        .ToListAsync();


    public async Task<IList<Shade>> GetShadesByCollectionPaginated(Guid collectionId, int page, int pageSize)
    {
        // Page is 1-based: page 1 with pageSize 25 skips 0 and takes 25. No ordering is applied
        // before Skip.
        return await Dbset()
            .Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
            .Where(shade => shade.CollectionId == collectionId)
            .Skip((page - 1) * pageSize)
            .Take(pageSize)
            .ToListAsync();
    }

    /// <summary>
    /// Get paginated shades by collection ID with search term within shades with color in context of shade sample.
    /// </summary>
    public async Task<(IList<Shade> shades, int totalCount)> GetShadesByCollectionAndSearchTerm(
        Guid collectionId,
        PaginationFilteringDto pageFilteringDto)
    {
        // Step 1: build the SearchTerm-filtered shade queryable (no Take/ToListAsync yet)
        var context = ContextProvider.GetDbContext();
        // The queries below join against Colors and ColorAssignments on this same context
        // instance.
        var colors = context.Colors;
        // SearchTerm is lowercased here and then matched as a substring of the lowercased shade
        // name or SKU.
        var loweredSearchTerm = pageFilteringDto.SearchTerm.ToLowerInvariant();

        var shadeQuery = Dbset()
            .Include(shade => shade.CustomProperties)
            .Include(shade => shade.Tolerances)
            .Where(shade => shade.CollectionId == collectionId
                            && (shade.Name.ToLower().Contains(loweredSearchTerm)
                                || shade.Sku.ToLower().Contains(loweredSearchTerm)));

        // Step 2: join with colors
        var combined = shadeQuery
            .Join(
                colors,
                s => s.ColorId,
                c => c.Id,
                (shade, color) => new { Shade = shade, Color = color });

        // Optional ProductId filter
        if (Guid.TryParse(pageFilteringDto.ProductId, out var productId))
        {
            // When ProductId parses as a Guid, only shades whose color is not already the target
            // of an assignment for that product are kept. A ProductId that is not a valid Guid
            // leaves this filter off.
            combined = combined
                .Where(shadeColor =>
                    !context.ColorAssignments
                        .Any(ca => ca.TargetColorId == shadeColor.Shade.ColorId &&
                                   ca.ProductId == productId)
                );
        }

        // Optional CIEL filter
        if (pageFilteringDto.CielMin != null)
        {
            // Each bound is its own Any over the color's coordinates, so a minimum and a maximum
            // can be met by different coordinates. Coordinates with L 20 and L 80 pass CielMin 50
            // together with CielMax 60.
            combined = combined
                .Where(x => x.Color.Coordinates.Any(c => c.Ciel >= pageFilteringDto.CielMin));
        }

        if (pageFilteringDto.CielMax != null)
        {
            combined = combined
                .Where(x => x.Color.Coordinates.Any(c => c.Ciel <= pageFilteringDto.CielMax));
        }

        // Optional CIEA filter
        if (pageFilteringDto.CieaMin != null)
        {
            combined = combined
                .Where(x => x.Color.Coordinates.Any(c => c.Ciea >= pageFilteringDto.CieaMin));
        }

        if (pageFilteringDto.CieaMax != null)
        {
            combined = combined
                .Where(x => x.Color.Coordinates.Any(c => c.Ciea <= pageFilteringDto.CieaMax));
        }

        // Optional CIEB filter
        if (pageFilteringDto.CiebMin != null)
        {
            combined = combined
                .Where(x => x.Color.Coordinates.Any(c => c.Cieb >= pageFilteringDto.CiebMin));
        }

        if (pageFilteringDto.CiebMax != null)
        {
            combined = combined
                .Where(x => x.Color.Coordinates.Any(c => c.Cieb <= pageFilteringDto.CiebMax));
        }

        // The total is taken after every filter and before ordering and paging, so it counts all
        // matching shade-color pairs.
        var totalCount = await combined.CountAsync();

        // Step 3: project only what you need for ordering/pagination
        var projected = combined
            .Select(s => new
            {
                Shade = s,
                s.Shade.Name,
                s.Shade.Sku,
                L = s.Color.Coordinates.First().Ciel,
                A = s.Color.Coordinates.First().Ciea,
                B = s.Color.Coordinates.First().Cieb,
                C = s.Color.Coordinates.First().C,
                H = s.Color.Coordinates.First().H
            }).CustomOrderBy(pageFilteringDto.SortField, pageFilteringDto.SortOrder == "descend");


        // The projection exposes Name, Sku and the L, A, B, C and H values of the color's first
        // coordinate as members of each row, and these rows are what CustomOrderBy orders using
        // SortField. Then s.Shade.Shade unwraps the shade-color pair back to the shade for the
        // page.
        var pageSample = await projected
            .Select(s => s.Shade.Shade)
            .Skip((pageFilteringDto.Page - 1) * pageFilteringDto.PageSize)
            .Take(pageFilteringDto.PageSize)
            .ToListAsync();

        return (pageSample, totalCount);
    }

    private IQueryable<Shade> ApplyShadeOrdering(
        IQueryable<Shade> query,
        string? sortBy,
        string? sortOrder)
    {
        // The direction check lowercases sortOrder, so "Descend" and "DESCEND" also sort
        // descending.
        var isDescending = sortOrder?.ToLowerInvariant() == "descend";
        // Only "name" and "sku" are recognised, in any case. Any other field falls back to
        // ascending Name and ignores sortOrder.
        var orderedQuery = sortBy.ToLowerInvariant() switch
        {
            "name" => isDescending
                ? query.OrderByDescending(shade => shade.Name)
                : query.OrderBy(shade => shade.Name),

            "sku" => isDescending
                ? query.OrderByDescending(shade => shade.Sku)
                : query.OrderBy(shade => shade.Sku),

            _ => query.OrderBy(shade => shade.Name)
        };
        return orderedQuery;
    }


    /// <summary>
    /// Get paginated shades by collection and brandItem IDs with search term within shades with color in context of shade sample.
    /// </summary>
    public async Task<IList<ShadeWithCollectionBrandDetails>> GetAllShadesByFilter(
        AllShadePaginationFilteringDto pageFiltering)
    {
        // Loads every shade with its properties and tolerances into memory without tracking, and
        // then loads the top-level brands. The joins that follow run in memory, not in the
        // database.
        var shades = await Dbset()
            .Include(shade => shade.CustomProperties)
            .Include(shade => shade.Tolerances)
            .AsNoTracking()
            .ToListAsync();

        var brands = await ContextProvider.GetDbContext().Brands
            .Where(brand => brand.ParentBrandId == null)
            .DefaultBrandIncludes()
            .AsNoTracking()
            .ToListAsync();

        // Shades whose BrandItemId matches no brand item are left out of the result, because this is an
        // inner join.
        var shadesWithCollectionBrandDetails = shades
            .Join(
                brands.SelectMany(brand => brand.BrandItems.Concat(brand.SubBrands.SelectMany(subBrand => subBrand.BrandItems)),
                    (brand, brandItem) => (Brand: brand, BrandItemId: (Guid?)brandItem.Id)),
                s => s.BrandItemId,
                brandOfItem => brandOfItem.BrandItemId,
                (s, brandOfItem) =>
                {
                    // A join match means BrandItemId equals a real brand item id, so the value
                    // exists here. GetBrandItemDetails resolves the brand, sub-brand and item
                    // names for that id.
                    var details = brandOfItem.Brand.GetBrandItemDetails(s.BrandItemId!.Value);
                    return new ShadeWithCollectionBrandDetails(s, details.brandName, details.subBrandName,
                        details.brandItemName, details.BrandItemCustomProperties);
                }).ToList();

        // Joins the loaded shades to their detail entries by shade id, and sets Suppliers from the
        // "Suppliers" custom property. The text is split on commas and leading spaces are trimmed,
        // so "A, B" becomes ["A", "B"]; a missing property or value gives an empty list.
        var shadesWithSuppliers = shades.Join(shadesWithCollectionBrandDetails, shade => shade.Id, sample => sample.ShadeId, (shade, sample) =>
        {
            sample.Suppliers = shade.CustomProperties.FirstOrDefault(x => x.PropertyTypeId == "Suppliers")?.Value?.Split(",")
                .Select(x => x.TrimStart()).ToList() ?? [];
            return sample;
        }).Where(shade => shade.CollectionId != null);

        // Entries whose CollectionId is null were dropped above; the rest are ordered by
        // CollectionId, highest first.
        return shadesWithSuppliers.OrderByDescending(x => x.CollectionId).ToList();
    }

    /// <summary>
    /// The default searchString is empty, and every string contains the empty string, so the call
    /// with no term counts all shades in the collection. Matching is a case-insensitive substring
    /// match on the name or the SKU.
    /// </summary>
    public async Task<int> GetTotalShadesCount(Guid collectionId, string searchString = "") =>
        await Dbset().Where(shade => shade.CollectionId == collectionId).
            Where(shade =>
            shade.CollectionId == collectionId &&
             (shade.Name.ToLower().Contains(searchString.ToLower()) || shade.Sku.ToLower().Contains(searchString.ToLower()))).CountAsync();

    /// <summary>
    /// Joins each shade to its collection only in order to sort by collection name, and then
    /// projects back to the shade. Being an inner join, it drops any shade whose CollectionId
    /// matches no collection.
    /// </summary>
    private IQueryable<Shade> ApplyCollectionSorting(IQueryable<Shade> inputQuery, string? sortOrder)
    {
        var collectionDbSet = ContextProvider.GetDbContext().Collection;

        var queryWithJoinedCollection = inputQuery
            .Join(
                collectionDbSet,
                shade => shade.CollectionId,
                collection => collection.Id,
                (shade, collection) => new { Shade = shade, CollectionName = collection.Name });

        var orderedQuery = sortOrder?.ToLowerInvariant() == "descend"
            ? queryWithJoinedCollection.OrderByDescending(x => x.CollectionName)
            : queryWithJoinedCollection.OrderBy(x => x.CollectionName);

        var finalQuery = orderedQuery.Select(x => x.Shade);
        return finalQuery;
    }

    /// <summary>
    /// Returns the names of the collection's shades, duplicates included, in no guaranteed order.
    /// </summary>
    public async Task<IList<string>> GetAllShadeNamesByCollection(Guid collectionId) => await Dbset()
        .Where(shade => shade.CollectionId == collectionId)
        .Select(shade => shade.Name).ToListAsync();

    /// <summary>
    /// Returns every shade whose ColorId is in the list, with properties and tolerances; an empty
    /// list yields no shades.
    /// </summary>
    public async Task<IList<Shade>> GetAllShadesByColorIds(IList<Guid> colors) => await Dbset().Where(
            shade => colors.Contains(shade.ColorId))
        .Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
        .ToListAsync();

    public async Task<IList<Shade>> GetAllShadesByColorId(Guid colorId) => await Dbset().Where(
            shade => shade.ColorId == colorId)
        .Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
        .ToListAsync();

    /// <summary>
    /// Loads only Tolerances, not CustomProperties, unlike most lookups here.
    /// </summary>
    public async Task<IList<Shade>> FindByIds(IList<Guid> ids) => await Dbset().Where(s => ids.Contains(s.Id))
        .Include(s => s.Tolerances)
        .ToListAsync();

    public Task<IList<Shade>> SearchByFilter(ShadeSearchFilter shadeSearchFilter)
    {
        // Uses the primary-constructor parameters directly, not the base members.
        var dbContext = contextProvider.GetDbContext();

        // Missing filter lists become empty collections, so the Contains checks in the search
        // simply match nothing for them.
        var recipeIds = shadeSearchFilter.RecipeIds ?? [];
        var shadeSkus = shadeSearchFilter.ShadeSkus ?? [];
        var colorIds = shadeSearchFilter.ColorIds ?? [];
        var shadeName = shadeSearchFilter.ShadeName;
        var customPropertyValue = shadeSearchFilter.CustomPropertyValue;

        // Logs only how many recipe, color and SKU ids were given, not their values.
        logger.LogDebug("Search shades by '{recipeIds}' recipeIds and '{colorIds}' colorIds and '{shadeSkus}' shadeSkus.",
            recipeIds.Count, colorIds.Count, shadeSkus.Count);

        return SearchByAllFilters(dbContext, recipeIds, shadeSkus, colorIds, shadeName, customPropertyValue);
    }

    private static async Task<IList<Shade>> SearchByAllFilters(
        PosDbContext dbContext,
        IReadOnlyCollection<Guid> recipeIds,
        IReadOnlyCollection<string> shadeSkus,
        IReadOnlyCollection<Guid> colorIds,
        string? shadeName,
        string? customPropertyValue)
    {
        // First query: shades whose color is the target of an assignment for one of the recipe
        // ids. A shade is listed once for each such assignment.
        var shadeFromRecipes = (await dbContext.Shades
            .AsNoTracking()
            .Join(
                dbContext.ColorAssignments.AsNoTracking(),
                shade => shade.ColorId,
                assignment => assignment.TargetColorId,
                (shade, assignment) => new { Shade = shade, Assignment = assignment })
            .Where(shadeAssignment => recipeIds.Contains(shadeAssignment.Assignment.RecipeId))
            .Select(shadeAssignment => shadeAssignment.Shade)
            .Include(shade => shade.Tolerances)
            .ToListAsync());

        // Second query: shades matching any given SKU or color id, or whose name or a custom
        // property value contains the given text. The IsNullOrEmpty guards stop an empty text from
        // matching every shade, since every string contains the empty string.
        var shades = (await dbContext.Shades
            .AsNoTracking()
            .Where(shade =>
                    shadeSkus.Contains(shade.Sku) ||
                    colorIds.Contains(shade.ColorId) ||
                    (
                        !string.IsNullOrEmpty(shadeName) &&
                        shade.Name.Contains(shadeName)
                    ) ||
                    (
                        !string.IsNullOrEmpty(customPropertyValue) &&
                        shade.CustomProperties.Any(c => c.Value.Contains(customPropertyValue))
                    )
            )
            .Include(shade => shade.Tolerances)
            .ToListAsync());

        // Both lists are combined in memory, and Union drops entries that Shade's equality treats
        // as the same.
        return shadeFromRecipes.Union(shades).ToList();
    }

    public async Task<IList<Guid>> GetUsedColors(IEnumerable<Guid> colorIds) =>
        await Dbset().Where(s => colorIds.Contains(s.ColorId)).Select(s => s.ColorId).ToListAsync();

    /// <summary>
    /// Retrieves shades by the source IDs of their colors.
    /// </summary>
    /// <param name="shadeSourceIds">Collection of color source IDs</param>
    /// <returns>List of shades whose colors have the given source IDs</returns>
    public async Task<IList<Shade>> FindBySourceIds(IEnumerable<Guid> shadeSourceIds)
    {
        // Streams the compiled query's results and collects them into a list; the caller receives
        // the shades whose color has one of the given source ids.
        var shades = new List<Shade>();
        // The compiled query needs the context passed in explicitly, so it receives the
        // repository's current context here.
        var shadesCollection = ShadesBySourceId(ContextProvider.GetDbContext(), shadeSourceIds);

        await foreach (var shade in shadesCollection)
        {
            shades.Add(shade);
        }

        return shades;
    }

    public async Task<IList<Shade>> FindByNames(IEnumerable<string> shadeNames)
    {
        var shades = new List<Shade>();
        // Runs the compiled query, which matches shade names exactly against the given names, and
        // collects the results in the same way as FindBySourceIds.
        var shadesCollection = ShadesByName(ContextProvider.GetDbContext(), shadeNames);

        await foreach (var shade in shadesCollection)
        {
            shades.Add(shade);
        }

        return shades;
    }

    /// <summary>
    /// Returns shades of the collection whose color is the target of an assignment for the product,
    /// each paired with its color and coordinates. Because both joins are inner joins, a shade
    /// appears once for each matching assignment, and a shade with none is left out.
    /// </summary>
    public async Task<IList<ShadeWithColor>> GetAllShadesWithColorAssignments(
        Guid collectionId,
        Guid productId)
    {
        var context = ContextProvider.GetDbContext();
        var shadesDbSet = context.Shades;
        var colorAssignmentsDbSet = context.ColorAssignments;
        var colorsDbSet = context.Colors;

        var shadesWithColor = await shadesDbSet.Include(shade => shade.CustomProperties).Include(shade => shade.Tolerances)
            .Where(shade => shade.CollectionId == collectionId).Join(
                colorAssignmentsDbSet.Where(ca => ca.ProductId == productId),
                shade => shade.ColorId,
                colorAssignment => colorAssignment.TargetColorId,
                (shade, colorAssignment) => shade
            ).Join(
                colorsDbSet.Include(c => c.Coordinates),
                shade => shade.ColorId,
                color => color.Id,
                (shade, color) => new ShadeWithColor(shade, color)
            ).ToListAsync();

        return shadesWithColor;
    }

    /// <summary>
    /// A null CollectionId is mapped to Guid.Empty for the Contains check, so such shades match
    /// only when Guid.Empty is in the list.
    /// </summary>
    public async Task<List<Shade>> GetAllShadesByCollections(List<Guid> collectionIds)
    {
        return await Dbset()
            .Include(shade => shade.CustomProperties)
            .Include(shade => shade.Tolerances)
            .Where(shade => collectionIds.Contains(shade.CollectionId ?? Guid.Empty))
            .ToListAsync();
    }
}
