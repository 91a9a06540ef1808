/*
 * Passes each ingredient operation straight to the ingredient repository with no logic of its own.
 * Reads by id or SKU, bulk creation, bulk update, clean-up and the SKU check behave as the
 * repository implements them.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class IngredientService : IIngredientService
{
    private readonly IIngredientRepository ingredientRepository;

    public IngredientService(IIngredientRepository ingredientRepository)
    {
        this.ingredientRepository = ingredientRepository;
    }

    public async Task<IList<Ingredient>> GetAllIngredients()
    {
        return await ingredientRepository.GetAll();
    }

    public async Task<IList<Ingredient>> GetIngredients(IList<Guid> ids)
    {
        return await ingredientRepository.FindByIds(ids);
    }

    /// <summary>
    /// Creation goes through the repository's BulkSafeSave, while changes to existing rows go
    /// through BulkUpdate.
    /// </summary>
    public async Task<IList<Ingredient>> CreateIngredients(IList<Ingredient> ingredients)
    {
        return await ingredientRepository.BulkSafeSave(ingredients);
    }

    public async Task<IList<Ingredient>> UpdateIngredients(IList<Ingredient> ingredients)
    {
        return await ingredientRepository.BulkUpdate(ingredients);
    }

    public async Task CleanUpNonRelatedIngredients()
    {
        await ingredientRepository.CleanUpNonRelatedIngredients();
    }

    /// <summary>
    /// Returns the repository's task without awaiting it, unlike the methods above, so any
    /// exception appears only when the caller awaits.
    /// </summary>
    public Task<IList<Ingredient>> GetIngredientsBySku(IReadOnlyCollection<string> ingredientSkus)
    {
        return ingredientRepository.FindBySkus(ingredientSkus);
    }

    public Task<IList<string>> ExistsBySkus(IEnumerable<string> skus)
    {
        return ingredientRepository.ExistBySkus(skus);
    }
}
