/*
 * Answers ColibriTaskFilterSet queries over RecipeCalculationTask entities for authenticated
 * callers: POST api/RecipeCalculationTask returns the matching tasks and POST
 * api/RecipeCalculationTask/PostCount returns how many match. Both actions await the repository
 * inside a LoadSaveHandlersDisabledContext.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Route("api/[controller]")]
	[Authorize]
	public class RecipeCalculationTaskController : ControllerBase<RecipeCalculationTask>
	{
		/// <summary>
		/// The base class receives this same instance; it is typed here for the filter calls.
		/// </summary>
		private readonly IRecipeCalculationTaskRepository recipeCalculationTaskRepository;

		public RecipeCalculationTaskController(IRecipeCalculationTaskRepository repository) : base(repository)
		{
			recipeCalculationTaskRepository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<RecipeCalculationTask>> Post([FromBody] ColibriTaskFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await recipeCalculationTaskRepository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] ColibriTaskFilterSet filter, CancellationToken cancellationToken)
		{
			// Returning the task without an await would close this scope before the count ran.
			using (new LoadSaveHandlersDisabledContext())
			{
				return await recipeCalculationTaskRepository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
