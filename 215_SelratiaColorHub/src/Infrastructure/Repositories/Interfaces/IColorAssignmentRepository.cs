/*
 * Declares color assignment queries beyond the base repository: lookups keyed by product, color,
 * shade and recipe ids, an existence check per product, and a search driven by a
 * ColorAssignmentSearchFilter.
 */
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.Search;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IColorAssignmentRepository : IBaseRepository<ColorAssignment>
{
    /// <summary>
    /// Returns a Guid-to-Guid dictionary rather than entities, built from one product id and a list
    /// of color ids.
    /// </summary>
    Task<IDictionary<Guid, Guid>> GetRecipeIds(Guid productId, IList<Guid> colorIds);
    Task<ColorAssignment> GetColorAssignment(Guid productId, Guid shadeId);
    Task<IList<ColorAssignment>> GetColorAssignmentsByColorIds(IList<Guid> colorIds);
    /// <summary>
    /// This overload narrows by a single product id, while the one below takes only the color ids.
    /// </summary>
    Task<IList<ColorAssignment>> GetColorAssignments(Guid productId, IList<Guid> colorIds);
    Task<IList<ColorAssignment>> GetColorAssignments(IList<Guid> colorIds);
    Task<IList<ColorAssignment>> GetAllAssignmentsPerProducts(List<Guid> productsId);
    Task<bool> ProductHasColorAssignments(Guid productId);
    Task<IList<ColorAssignment>> GetAllAssignmentsPerRecipes(ISet<Guid> recipesIds);
    Task<IList<ColorAssignment>> GetAllAssignmentsForRecipe(Guid recipeId);
    Task<ColorAssignment> GetColorAssignmentByColorIdAndRecipeId(Guid colorId, Guid recipeId);
    /// <summary>
    /// All filtering criteria arrive in one ColorAssignmentSearchFilter object instead of separate
    /// parameters.
    /// </summary>
    Task<IList<ColorAssignment>> SearchByFilter(ColorAssignmentSearchFilter colorAssignmentSearchFilter);
}
