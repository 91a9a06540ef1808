/*
 * Answers ResultFilterSet queries over Recipe entities for authenticated callers: POST api/Recipe
 * returns the matches as an IList and POST api/Recipe/PostCount returns their count. Each call is
 * awaited inside a LoadSaveHandlersDisabledContext with the request's cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Route("api/[controller]")]
	[Authorize]
	public class RecipeController : ControllerBase<Recipe>
	{
		/// <summary>
		/// The same instance goes to the base; this field keeps IRecipeRepository for the filter
		/// overloads.
		/// </summary>
		private readonly IRecipeRepository recipeRepository;

		public RecipeController(IRecipeRepository repository) : base(repository)
		{
			recipeRepository = repository;
		}

		[HttpPost]
		public async Task<IList<Recipe>> Post([FromBody] ResultFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await recipeRepository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] ResultFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await recipeRepository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
