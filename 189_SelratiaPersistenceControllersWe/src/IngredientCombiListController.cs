/*
 * Serves IngredientCombiList queries over HTTP under api/IngredientCombiList, with both actions
 * taking an IngredientCombiListFilterSet from the request body. The constructor hands one
 * repository to the generic base class and keeps it as a typed IIngredientCombiListRepository for
 * the filtered list and count queries. Each action awaits its query inside a
 * LoadSaveHandlersDisabledContext scope that closes only after the result has arrived. The list
 * endpoint and the count endpoint share a filter type, so a client can page or size results with
 * one filter.
 */
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles requesting IngredientCombiLists
/// </summary>
[Route("api/[controller]")]
[Authorize]
public class IngredientCombiListController : ControllerBase<IngredientCombiList>
{
    /// <summary> Private member for <see cref="IIngredientCombiListRepository"/> ingredientCombiListRepository.</summary> 
    private readonly IIngredientCombiListRepository ingredientCombiListRepository;

    /// <summary>
    /// Initializes a new instance of <see cref="IngredientCombiListController"/>.
    /// </summary>
    /// <param name="repository"><see cref="IIngredientCombiListRepository"/></param>
    public IngredientCombiListController(IIngredientCombiListRepository repository) 
        : base(repository)
        => ingredientCombiListRepository = repository;

    /// <summary>
    /// Requests all supported ingredientCombiLists by filter (if any) via 
    /// <see cref="IIngredientCombiListRepository">ingredientCombiList repository</see> 
    /// </summary>
    /// <param name="filter">the <see cref="IngredientCombiListFilterSet">IngredientCombiListFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="IngredientCombiList">supported ingredientCombiLists</see></returns>
    [HttpPost]
    public async Task<IEnumerable<IngredientCombiList>> Post([FromBody] IngredientCombiListFilterSet filter, CancellationToken cancellationToken)
    {
        // The await stays inside the using block, so the scope is still open while the repository
        // runs and is disposed only afterwards.
        using (new LoadSaveHandlersDisabledContext())
        {
            // The sequence from GetByFilterAsync is returned unchanged, so the filter's meaning,
            // including an empty filter, is set by the repository.
            return await ingredientCombiListRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// Requests count of ingredientCombiList by filter if any via 
    /// <see cref="IIngredientCombiListRepository">ingredientCombiList repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="IngredientCombiListFilterSet">IngredientCombiListFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="int">count of ingredientCombiList</see></returns>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] IngredientCombiListFilterSet filter, CancellationToken cancellationToken)
    {
        // The count runs under the same scope as the list query, so both endpoints see data loaded
        // under the same conditions.
        using (new LoadSaveHandlersDisabledContext())
        {
            // This takes the same IngredientCombiListFilterSet as Post, so a count and a list
            // requested with one filter describe the same set.
            return await ingredientCombiListRepository.CountAsync(filter, cancellationToken);
        }
    }
}
