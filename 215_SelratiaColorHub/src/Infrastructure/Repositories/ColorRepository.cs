/*
 * Serves Color data access on Entity Framework Core on top of a generic base repository, whose
 * Dbset delegate reads the Colors set from the provider's context. Lookups by id load each color's
 * Coordinates, and one overload keeps only the coordinates for a single illuminant-observer value.
 * Filter searches go down one of two paths: colors joined through color assignments to recipes, or
 * colors joined to shades. A filter that names both recipes and shades is rejected. Both search
 * paths run untracked and do not load Coordinates.
 */
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class ColorRepository : BaseSourceIdRepository<Color>, IColorRepository
{
    private readonly IDbContextProvider<PosDbContext> dbContextProvider;
    private readonly ILogger<BaseRepository<Color>> logger;


    public ColorRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<ColorRepository> logger) :
        base(contextProvider, () => contextProvider.GetDbContext().Colors, logger)
    {
        dbContextProvider = contextProvider;
        this.logger = logger;
    }

    public override async Task<int> DeleteAllAsync()
    {
        // Coordinates are loaded into the context with their colors before RemoveRange. The count
        // is taken before removal, so the result counts colors only, not coordinates.
        var ctx = Dbset();
        var all = await ctx
            .Include(e => e.Coordinates)
            .ToListAsync();

        var itemsDeleted = all.Count;

        ctx.RemoveRange(all);
        await ContextProvider.GetDbContext().SaveChangesAsync();

        return itemsDeleted;
    }

    public override async Task<Color?> FindById(Guid guid)
    {
        // Returns null when no color has this id.
        return await Dbset().Where(color => color.Id == guid).Include(color => color.Coordinates).FirstOrDefaultAsync();
    }

    public override async Task<IList<Color>> FindByIds(IEnumerable<Guid> guids)
    {
        // An empty id list yields an empty list, and repeated ids do not repeat results.
        return await Dbset().Where(color => guids.Contains(color.Id)).Include(color => color.Coordinates).ToListAsync();
    }

    public async Task<IList<Color>> FindByIds(IEnumerable<Guid> guids, IlluminantObserverEnum? illuminantObserver)
    {
        // With no observer given, every coordinate is loaded. With one given, the filtered Include
        // loads only the matching coordinates, and a color with none of them is still returned
        // with an empty Coordinates collection.
        if (!illuminantObserver.HasValue)
        {
            return await Dbset().Where(color => guids.Contains(color.Id)).Include(color => color.Coordinates)
                .ToListAsync();
        }

        return await Dbset()
            .Where(color => guids.Contains(color.Id))
            .Include(color => color.Coordinates.Where(c => c.IlluminantObserver == illuminantObserver))
            .ToListAsync();
    }

    public async Task<IList<Color>> SearchByFilter(ColorSearchFilter colorSearchFilter)
    {
        var recipeSkus = colorSearchFilter.RecipeSkus;
        var recipeIds = colorSearchFilter.RecipeIds;
        var shadeSkus = colorSearchFilter.ShadeSkus;
        var shadeIds = colorSearchFilter.ShadeIds;

        // Recipe and shade criteria cannot be mixed. For example, one recipe SKU plus one shade id
        // throws NotSupportedException.
        if (recipeIds.Count > 0 || recipeSkus.Count > 0)
        {
            if (shadeIds.Count > 0 || shadeSkus.Count > 0)
            {
                throw new NotSupportedException();
            }
        }

        // An empty filter returns an empty list rather than every color.
        if (recipeIds.Count == 0 && recipeSkus.Count == 0 && shadeIds.Count == 0 && shadeSkus.Count == 0)
        {
            logger.LogDebug("ColorSearchFilter was empty. No results");
            return new List<Color>();
        }


        if (recipeIds.Count > 0 || recipeSkus.Count > 0) return await FindColorsByRecipeIdsOrSkus(recipeSkus, recipeIds);


        return await FindColorsByShadeIdsOrSkus(shadeSkus, shadeIds);
    }


    public async Task<IList<ShadeWithColor>> GetColorsWithNamesByShadeIds(IList<Guid> shadeIds)
    {
        // This is an inner join on the shade's ColorId, giving one result per matching shade. Two
        // requested shades that share a color give two entries with the same color, and a shade
        // with no matching color is dropped.
        return await ContextProvider.GetDbContext().Shades.Where(s => shadeIds.Contains(s.Id))
            .Join(Dbset().Include(c => c.Coordinates), s => s.ColorId, pc => pc.Id, (s, pc) => new { Shade = s, Color = pc })
            .Select(sc => new ShadeWithColor(sc.Shade, sc.Color))
            .ToListAsync();
    }


    /// <summary>
    ///     Returns a list of Colors based on the provided Recipe identifiers.
    /// </summary>
    /// <param name="recipeSkus">A list of recipe stock keeping units (SKUs) used to filter the colors.</param>
    /// <param name="recipeIds">A list of recipe Guids used to filter the colors.</param>
    /// <returns>A list of Color objects that are associated with the specified recipes.</returns>
    private async Task<List<Color>> FindColorsByRecipeIdsOrSkus(IList<string> recipeSkus, IList<Guid> recipeIds)
    {
        var context = dbContextProvider.GetDbContext();
        // The chain is color, then assignment by TargetColorId, then recipe by RecipeId. A recipe
        // is kept if its SKU or its id is listed. A color is returned once per matching
        // assignment, so two assignments of one recipe that target the same color give that color
        // twice.
        var productColorAssignments = context.Colors.AsNoTracking()
            .Join(context.ColorAssignments.AsNoTracking(), color => color.Id,
                colorAssignment => colorAssignment.TargetColorId,
                (color, colorAssignment) => new { Color = color, ColorAssignment = colorAssignment });

        var recipes = context.Recipes.AsNoTracking();

        var recipeColors = await productColorAssignments.Join(recipes,
            productColorAssignment => productColorAssignment.ColorAssignment.RecipeId,
            recipe => recipe.Id,
            (productColorAssignment, recipe) => new
            {
                ProductColorAssignment = productColorAssignment,
                Recipe = recipe
            }
        ).Where(productColorAssignmentRecipe =>
            recipeSkus.Contains(productColorAssignmentRecipe.Recipe.Sku) ||
            recipeIds.Contains(productColorAssignmentRecipe.Recipe.Id)
        ).Select(productColorAssignmentRecipe => productColorAssignmentRecipe.ProductColorAssignment.Color)
            .ToListAsync();
        return recipeColors;
    }


    private async Task<List<Color>> FindColorsByShadeIdsOrSkus(IList<string> shadeSkus, IList<Guid> shadeIds)
    {
        logger.LogDebug("Search for colors");
        var context = dbContextProvider.GetDbContext();

        // Colors are kept when a joined shade matches by SKU or id, once per matching shade.
        return await context.Colors.AsNoTracking().Join(context.Shades.AsNoTracking(), c => c.Id, s => s.ColorId,
                (color, shade) => new { Color = color, Shade = shade })
            .Where(colorShades => shadeSkus.Contains(colorShades.Shade.Sku) || shadeIds.Contains(colorShades.Shade.Id))
            .Select(colorShades => colorShades.Color).ToListAsync();
    }
}
