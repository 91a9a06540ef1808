/*
 * Answers SampleFilterSet queries over MasterStandard entities for authenticated callers: POST
 * api/MasterStandard returns the matching entities and POST api/MasterStandard/PostCount returns
 * how many match. Both actions pass the filter and the request's cancellation token to the
 * repository inside a LoadSaveHandlersDisabledContext scope.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/[controller]")]
	public class MasterStandardController : ControllerBase<MasterStandard>
	{
		/// <summary>
		/// The same instance goes to the base constructor; this typed copy gives access to the
		/// filter-set overloads.
		/// </summary>
		private readonly IMasterStandardRepository masterStandardRepository;

		public MasterStandardController(IMasterStandardRepository repository) : base(repository)
		{
			masterStandardRepository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<MasterStandard>> Post([FromBody] SampleFilterSet filter, CancellationToken cancellationToken)
		{
			// The await sits inside the using block, so the context is disposed only after the
			// query finishes or throws.
			using (new LoadSaveHandlersDisabledContext())
			{
				return await masterStandardRepository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] SampleFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await masterStandardRepository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
