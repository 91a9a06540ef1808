/*
 * Answers ProductionDataFilterSet queries over ProductionData for authenticated callers: POST
 * api/ProductionData returns the matching records as an IList and POST
 * api/ProductionData/PostCount returns their count. Both run inside a
 * LoadSaveHandlersDisabledContext with the request's cancellation token.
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
	[Authorize]
	[Route("api/[controller]")]
	public class ProductionDataController : ControllerBase<ProductionData>
	{
		/// <summary>
		/// Holds the same repository the base receives, under the type that offers the filter-set
		/// methods.
		/// </summary>
		private readonly IProductionDataRepository repository;

		public ProductionDataController(IProductionDataRepository repository) : base(repository)
		{
			this.repository = repository;
		}

		[HttpPost]
		public async Task<IList<ProductionData>> Post([FromBody] ProductionDataFilterSet filter, CancellationToken cancellationToken)
		{
			// The context is disposed after the awaited read completes, not when the task is first
			// handed back.
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] ProductionDataFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
