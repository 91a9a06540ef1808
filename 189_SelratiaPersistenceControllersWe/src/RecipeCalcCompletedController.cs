/*
 * Answers ColibriTaskEventFilterSet queries over RecipeCalcCompleted entities for authenticated
 * callers: POST api/RecipeCalcCompleted returns the matching entries and POST
 * api/RecipeCalcCompleted/PostCount returns their count. The filter and the request's cancellation
 * token go to the repository inside a LoadSaveHandlersDisabledContext, which each action disposes
 * only after the awaited call.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/[controller]")]
	public class RecipeCalcCompletedController : ControllerBase<RecipeCalcCompleted>
	{
		/// <summary>
		/// The base gets this same instance; the field keeps its specific interface.
		/// </summary>
		private readonly IRecipeCalcCompletedRepository recipeCalcCompletedRepository;

		public RecipeCalcCompletedController(IRecipeCalcCompletedRepository repository) : base(repository)
		{
			recipeCalcCompletedRepository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<RecipeCalcCompleted>> Post([FromBody] ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await recipeCalcCompletedRepository.GetByFilterAsync(filterSet, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] ColibriTaskEventFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await recipeCalcCompletedRepository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
