/*
 * Looks up color assignments, each tying a product and target color to a recipe, through the base
 * repository's Dbset(). Each method runs one query filtered by product, target color, recipe or a
 * mix, with list and set arguments turned into Contains filters. GetRecipeIds builds on
 * GetColorAssignments to map colors to recipes, and SearchByFilter is the only read that disables
 * change tracking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
namespace Selratia.ColorHub.Infrastructure.Repositories;

public class ColorAssignmentRepository : BaseRepository<ColorAssignment>, IColorAssignmentRepository
{
    public ColorAssignmentRepository(
        IDbContextProvider<PosDbContext> contextProvider, ILogger<BaseRepository<ColorAssignment>> logger) :
        base(contextProvider, () => contextProvider.GetDbContext().ColorAssignments, logger)
    {
    }

    /// <summary>
    /// Uses FirstOrDefaultAsync, so a duplicate id returns one row instead of throwing; no match
    /// gives null.
    /// </summary>
    public override async Task<ColorAssignment?> FindById(Guid id)
    {
        return await Dbset().Where(assignment => assignment.Id == id).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Colors without an assignment are left out of the map. Example: colorIds [c1, c2, c3] with
    /// rows (p, c1, r1) and (p, c2, r2) gives {c1: r1, c2: r2}. ToDictionary throws if the product
    /// has two rows for the same target color.
    /// </summary>
    public async Task<IDictionary<Guid, Guid>> GetRecipeIds(Guid productId, IList<Guid> colorIds)
    {
        return (await GetColorAssignments(productId, colorIds)).ToDictionary(colorAssignment => colorAssignment.TargetColorId, colorAssignment => colorAssignment.RecipeId);
    }

    /// <summary>
    /// Null when the product has no assignment for that color.
    /// </summary>
    public async Task<ColorAssignment> GetColorAssignment(Guid productId, Guid colorId)
    {
        return await Dbset().FirstOrDefaultAsync(colorAssignment => colorAssignment.ProductId == productId && colorAssignment.TargetColorId == colorId);
    }

    public async Task<IList<ColorAssignment>> GetColorAssignmentsByColorIds(IList<Guid> colorIds)
    {
        return await Dbset().Where(colorAssignment => colorIds.Contains(colorAssignment.TargetColorId)).ToListAsync();
    }

    public async Task<IList<ColorAssignment>> GetColorAssignments(Guid productId, IList<Guid> colorIds)
    {
        return await Dbset().Where(colorAssignment => colorAssignment.ProductId == productId && colorIds.Contains(colorAssignment.TargetColorId))
            .ToListAsync();
    }

    /// <summary>
    /// Same filter as GetColorAssignmentsByColorIds; an empty list matches no rows.
    /// </summary>
    public async Task<IList<ColorAssignment>> GetColorAssignments(IList<Guid> colorIds)
    {
        return await Dbset().Where(colorAssignment => colorIds.Contains(colorAssignment.TargetColorId))
            .ToListAsync();
    }

    public async Task<IList<ColorAssignment>> GetAllAssignmentsPerProducts(List<Guid> productsId)
    {
        return await Dbset().Where(assignment => productsId.Contains(assignment.ProductId)).ToListAsync();
    }

    /// <summary>
    /// Checks existence in the database without loading any assignment.
    /// </summary>
    public async Task<bool> ProductHasColorAssignments(Guid productId)
    {
        return await Dbset().AnyAsync(assignment => assignment.ProductId == productId);
    }

    public async Task<IList<ColorAssignment>> GetAllAssignmentsPerRecipes(ISet<Guid> recipesIds)
    {
        return await Dbset().Where(assignment => recipesIds.Contains(assignment.RecipeId)).ToListAsync();
    }

    public async Task<IList<ColorAssignment>> GetAllAssignmentsForRecipe(Guid recipeId)
    {
        return await Dbset().Where(assignment => assignment.RecipeId == recipeId).ToListAsync();
    }

    /// <summary>
    /// Returns the first row for the color and recipe pair, or null.
    /// </summary>
    public async Task<ColorAssignment?> GetColorAssignmentByColorIdAndRecipeId(Guid colorId, Guid recipeId)
    {
        return await Dbset().FirstOrDefaultAsync(a => a.TargetColorId == colorId && a.RecipeId == recipeId);
    }

    public async Task<IList<ColorAssignment>?> SearchByFilter(ColorAssignmentSearchFilter colorAssignmentSearchFilter)
    {
        // A null RecipeIds becomes an empty array, so the search returns an empty list rather than
        // every assignment.
        var recipeIds = colorAssignmentSearchFilter.RecipeIds ?? Array.Empty<Guid>();
        // AsNoTracking means changes made to the returned assignments are not picked up by this
        // context's SaveChanges.
        return await Dbset().AsNoTracking().Where(a => recipeIds.Contains(a.RecipeId)).ToListAsync();
    }
}
