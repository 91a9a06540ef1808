/*
 * Serves Ingredient_UserGroup_Price records over HTTP under api/IngredientUserGroupPrice, as a
 * filtered list and a filtered count. Both actions read an IngredientUserGroupPriceFilterSet from
 * the request body. Each one wraps a single awaited IIngredientUserGroupPriceRepository call in a
 * LoadSaveHandlersDisabledContext that lasts until the result is back. The same repository
 * instance is given to the generic base class and kept in the field, so all actions of this
 * controller share one repository.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles requesting ingredientUserGroupPrices
/// </summary>
[Route("api/[controller]")]
[Authorize]
public class IngredientUserGroupPriceController : ControllerBase<Ingredient_UserGroup_Price>
{
    /// <summary> Private member for <see cref="IIngredientUserGroupPriceRepository"/>.</summary> 
    private readonly IIngredientUserGroupPriceRepository repository;

    /// <summary>
    /// Initializes a new instance of <see cref="IngredientUserGroupPriceController"/>.
    /// </summary>
    /// <param name="repository"><see cref="IIngredientUserGroupPriceRepository"/></param>
    public IngredientUserGroupPriceController(IIngredientUserGroupPriceRepository repository) 
        : base(repository) 
        => this.repository = repository;

    /// <summary>
    /// Requests all supported ingredientUserGroupPrices by filter (if any) 
    /// via <see cref="IIngredientUserGroupPriceRepository">ingredientUserGroupPrice repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="IngredientUserGroupPriceFilterSet">IngredientUserGroupPriceFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="Ingredient_UserGroup_Price">supported ingredientUserGroupPricess</see></returns>
    [HttpPost]
    public async Task<IEnumerable<Ingredient_UserGroup_Price>> Post([FromBody] IngredientUserGroupPriceFilterSet filter, CancellationToken cancellationToken)
    {
        // The scope is created before the query and is disposed only after the awaited result
        // returns, because the await sits inside the using block.
        using (new LoadSaveHandlersDisabledContext())
        {
            // The repository's enumerable is returned as is. No mapping or additional filtering
            // happens in the controller.
            return await repository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// Requests count of ingredientUserGroupPrices by filter if any via 
    /// <see cref="IIngredientUserGroupPriceRepository">ingredientUserGroupPrice repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="IngredientUserGroupPriceFilterSet">IngredientUserGroupPriceFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="int">count of ingredientUserGroupPrices</see></returns>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] IngredientUserGroupPriceFilterSet filter, CancellationToken cancellationToken)
    {
        // The count action opens its own scope, just as the list action does.
        using (new LoadSaveHandlersDisabledContext())
        {
            // This takes the same filter type as Post, so the count matches the number of items
            // Post would return for an identical filter.
            return await repository.CountAsync(filter, cancellationToken);
        }
    }
}
