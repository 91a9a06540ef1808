/*
 * Answers PriceListFilterSet queries over PriceList entities for authenticated callers: POST
 * api/PriceList returns the matches and POST api/PriceList/PostCount returns their count. Unlike
 * the neighbouring controllers, it opens no LoadSaveHandlersDisabledContext, so both repository
 * calls run without that scope.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/[controller]")]
	public class PriceListController : ControllerBase<PriceList>
	{
		private readonly IPriceListRepository priceListRepository;

		public PriceListController(IPriceListRepository repository) : base(repository)
		{
			priceListRepository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<PriceList>> Post([FromBody] PriceListFilterSet filter, CancellationToken cancellationToken)
		{
			return await priceListRepository.GetByFilterAsync(filter, cancellationToken);
		}

		[HttpPost("PostCount")]
		public Task<int> PostCount([FromBody] PriceListFilterSet filter, CancellationToken cancellationToken)
		{
			// This method is not async and returns the repository's task as it is; it needs no
			// await because no scope has to stay open around the call.
			return priceListRepository.CountAsync(filter, cancellationToken);
		}
	}
}
