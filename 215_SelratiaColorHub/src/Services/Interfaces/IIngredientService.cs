namespace Selratia.ColorHub.Services.Interfaces;

using Domain.IngredientAggregate;

/// <summary>
/// The ingredient service interface
/// </summary>
public interface IIngredientService
{
    /// <summary>
    /// Gets all the existing <see cref="Ingredient"/>
    /// </summary>
    /// <returns>A list of <see cref="Ingredient"/></returns>
    Task<IList<Ingredient>> GetAllIngredients();

    /// <summary>
    /// Gets multiple <see cref="Ingredient"/>
    /// </summary>
    /// <param name="ids">The ids of the <see cref="Ingredient"/> to find</param>
    /// <returns>A list of <see cref="Ingredient"/></returns>
    Task<IList<Ingredient>> GetIngredients(IList<Guid> ids);

    /// <summary>
    /// Creates one or many <see cref="Ingredient"/> 
    /// </summary>
    /// <param name="ingredients">The list of <see cref="Ingredient"/> to create</param>
    /// <returns>A list of created <see cref="Ingredient"/></returns>
    Task<IList<Ingredient>> CreateIngredients(IList<Ingredient> ingredients);

    /// <summary>
    /// Updates one or many <see cref="Ingredient"/>
    /// </summary>
    /// <param name="ingredients">The list of <see cref="Ingredient"/> to update</param>
    /// <returns>The updated <see cref="Ingredient"/></returns>
    Task<IList<Ingredient>> UpdateIngredients(IList<Ingredient> ingredients);

    /// <summary>
    /// Removes all no longer associated <see cref="Ingredient"/>
    /// </summary>
    Task CleanUpNonRelatedIngredients();

    /// <summary>
    /// Gets the list of <see cref="Ingredient"/> matching the provided SKU list.
    /// </summary>
    /// <param name="ingredientSkus">The SKU list.</param>
    /// <returns>The matching <see cref="Ingredient"/>.</returns>
    Task<IList<Ingredient>> GetIngredientsBySku(IReadOnlyCollection<string> ingredientSkus);

    /// <summary>
    /// Retrieves all existing SKUs from a list of SKUs.
    /// </summary>
    /// <param name="skus">The collection of SKUs to check.</param>
    /// <returns>
    /// A list of SKUs that already exist in the locale.
    /// </returns>
    Task<IList<string>> ExistsBySkus(IEnumerable<string> skus);
}
