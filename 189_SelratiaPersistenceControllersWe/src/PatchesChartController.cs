/*
 * Answers PatchesChartFilterSet queries over PatchesChart entities for authenticated callers: POST
 * api/PatchesChart lists the matches and POST api/PatchesChart/PostCount counts them. Each action
 * forwards the filter and the cancellation token to the repository while a
 * LoadSaveHandlersDisabledContext is open.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/[controller]")]
	public class PatchesChartController : ControllerBase<PatchesChart>
	{
		/// <summary>
		/// This is the same object the base class receives as its repository, held here as
		/// IPatchesChartRepository for the filtered calls.
		/// </summary>
		private readonly IPatchesChartRepository patchesChartRepository;

		public PatchesChartController(IPatchesChartRepository repository) : base(repository)
		{
			patchesChartRepository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<PatchesChart>> Post([FromBody] PatchesChartFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await patchesChartRepository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] PatchesChartFilterSet filter, CancellationToken cancellationToken)
		{
			// If the task were returned without an await, the using block would end and dispose
			// the context before the count ran.
			using (new LoadSaveHandlersDisabledContext())
			{
				return await patchesChartRepository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
