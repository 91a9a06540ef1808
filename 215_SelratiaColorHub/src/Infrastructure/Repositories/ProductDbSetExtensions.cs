using Selratia.ColorHub.Domain.ProductAggregate;
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Infrastructure.Repositories;
/// <summary>
/// Extension methods for <see cref="DbSet{Product}"/>
/// </summary>
public static class ProductDbSetExtensions
{
    /// <summary>
    /// Standard includes for Product
    /// </summary>
    public static IQueryable<Product> WithDefaultIncludes(this DbSet<Product> dbSet)
    {
        // Loads only the direct ingredient links, not the Ingredient entity behind each link;
        // callers that need it include the deeper path themselves.
        return dbSet
            .Include("InternalIngredients");
    }
}
