/*
 * Returns ingredient aliases for product aliases and, for the list overload, first creates any
 * that are missing. That overload loads the product aliases, then their products, then the
 * existing ingredient aliases. For each product alias it works out which of its product's
 * ingredients still lack an alias, bulk saves new ones, and returns the existing aliases followed
 * by the saved ones. The single-id overload only reads from the repository and creates nothing.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class IngredientAliasService : IIngredientAliasService
{
    private readonly IIngredientAliasRepository ingredientAliasRepository;
    private readonly IProductAliasService productAliasService;
    private readonly IProductService productService;

    public IngredientAliasService(
        IIngredientAliasRepository ingredientAliasRepository,
        IProductService productService,
        IProductAliasService productAliasService)
    {
        this.ingredientAliasRepository = ingredientAliasRepository;
        this.productService = productService;
        this.productAliasService = productAliasService;
    }

    public async Task<IList<IngredientAlias>> GetIngredientAliasesByProduct(Guid productAliasId)
    {
        return await ingredientAliasRepository.GetIngredientAliasesByProduct(productAliasId);
    }

    /// <summary>
    /// Unlike the single-id overload, this one writes to the store: missing aliases are persisted
    /// before the list is returned.
    /// </summary>
    public async Task<IList<IngredientAlias>> GetIngredientAliasesByProduct(IList<Guid> productAliasIds)
    {
        return await GetDefaultIngredientAliases(productAliasIds);
    }

    private async Task<IList<IngredientAlias>> GetDefaultIngredientAliases(IList<Guid> productAliasIds)
    {
        return await CheckAndCreateDefaultIngredientAliases(productAliasIds);
    }

    private async Task<IList<IngredientAlias>> CheckAndCreateDefaultIngredientAliases(IList<Guid> productAliasIds)
    {
        var productAliases = await productAliasService.GetProductAliasesById(productAliasIds);
        // Products are looked up by the product ids the aliases point to, not by the alias ids.
        var products = await productService.GetProductsById(productAliases.Select(pa => pa.ProductId).ToList());

        // Keyed by product id so each product alias can reach its product's ingredients directly.
        var productsDict = products.ToDictionary(p => p.Product.Id);
        var ingredientAliases = await ingredientAliasRepository.GetIngredientAliasesByProductAliases(productAliasIds);

        var aliasToInsert = GetAliasToInsert(productAliases, productsDict, ingredientAliases);

        var newIngredientAliases = await ingredientAliasRepository.BulkSave(aliasToInsert);

        // Existing aliases come first, then the ones BulkSave returned; when nothing was missing,
        // the second part is whatever BulkSave returns for an empty list.
        return ingredientAliases.Concat(newIngredientAliases).ToList();
    }

    private List<IngredientAlias> GetAliasToInsert(
        IList<ProductAlias>? productAliases,
        Dictionary<Guid, ProductDetails> productsDict,
        IList<IngredientAlias> ingredientAliases)
    {
        var aliasToInsert = new List<IngredientAlias>();

        foreach (var productAlias in productAliases)
        {
            // The indexer throws KeyNotFoundException when an alias's product was not loaded, and
            // ToDictionary throws when a product lists the same ingredient id twice.
            var ingredients = productsDict[productAlias.ProductId].Ingredients.ToDictionary(i => i.Id);
            // The exclusion uses ingredient ids from the fetched aliases of this product alias only,
            // so each product alias gets its own alias per ingredient.
            var ingredientsNotAliased = ingredients.Keys.Except(ingredientAliases
                .Where(alias => alias.ProductAliasId == productAlias.Id)
                .Select(alias => alias.IngredientId));
            // Example: the product has ingredients A, B and C, and this product alias already has
            // an alias for B, so new aliases are built for A and C. Each takes the ingredient's
            // name as its initial text.
            var ingredientAliasesToCreate = ingredientsNotAliased.Select(id => ingredients[id])
                .Select(ingredient => new IngredientAlias(ingredient.Name, ingredient.Id, productAlias.Id))
                .ToList();

            aliasToInsert.AddRange(ingredientAliasesToCreate);
        }

        return aliasToInsert;
    }
}
