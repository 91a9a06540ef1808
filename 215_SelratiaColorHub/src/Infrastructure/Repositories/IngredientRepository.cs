/*
 * Reads and deletes Ingredient rows through Entity Framework Core. It deletes ingredients that no
 * product uses, looks up ingredients or their SKUs from a set of SKUs, and maps products to
 * ingredients chosen by source id. Each method gets the DbContext from the provider when it is
 * called.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class IngredientRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<BaseRepository<Ingredient>> logger)
    : BaseSourceIdRepository<Ingredient>(contextProvider, () => contextProvider.GetDbContext().Ingredients, logger),
        IIngredientRepository
{
    /// <summary>
    /// Keeps the constructor parameter as a field so the methods can reach the full context, not
    /// only the Ingredients set given to the base.
    /// </summary>
    private readonly IDbContextProvider<PosDbContext> contextProvider = contextProvider;

    public async Task CleanUpNonRelatedIngredients()
    {
        // ExecuteDeleteAsync deletes the rows in the database in one statement, without loading or
        // tracking them.
        var count = await contextProvider.GetDbContext().Ingredients.Where(ingredient => ingredient.ProductIngredients!.Count == 0)
                                         .ExecuteDeleteAsync();
    }

    public async Task<IList<Ingredient>> FindBySkus(IReadOnlyCollection<string> skus)
    {
        return await contextProvider.GetDbContext()
                                    .Ingredients
                                    .Where(ingredient => ingredient.Sku != null && skus.Contains(ingredient.Sku))
                                    .ToListAsync();
    }

    /// <summary>
    /// Returns only the SKUs that are already stored. For example, given {A, B} with only A stored,
    /// the result is ["A"].
    /// </summary>
    public async Task<IList<string>> ExistBySkus(IEnumerable<string> skus)
    {
        return await contextProvider.GetDbContext()
                                    .Ingredients
                                    .Select(i => i.Sku)
                                    .Where(sku => sku != null && skus.Contains(sku))
                                    .ToListAsync();
    }

    public async Task<Dictionary<Guid, List<Guid>>> FindProductsForIngredientsBySourceId(IEnumerable<Guid> ingredientSourceIds)
    {
        var iq = Dbset().Where(i => ingredientSourceIds.Contains(i.SourceId));
        var pi = contextProvider.GetDbContext().Set<ProductIngredient>();

        // The join pairs each selected ingredient with its link rows, then groups by product. For
        // example, ingredient X linked to P1 and P2 gives {P1: [X], P2: [X]}.
        return await iq.Join(pi, i => i.Id, p => p.IngredientId, (ingredient, productIngredient) => new { IngredientId = ingredient.Id, productIngredient.ProductId })
               .GroupBy(p => p.ProductId, p => p.IngredientId)
               .ToDictionaryAsync(p => p.Key, p => p.ToList());
    }
}
