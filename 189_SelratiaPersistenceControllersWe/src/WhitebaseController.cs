/*
 * Serves filtered reads of Whitebase records to authenticated callers. A POST to api/Whitebase
 * returns the records that match a SampleFilterSet, and a POST to api/Whitebase/PostCount returns
 * how many match. Each action forwards to the Whitebase repository inside a
 * LoadSaveHandlersDisabledContext.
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
	public class WhitebaseController : ControllerBase<Whitebase>
	{
		/// <summary>
		/// The constructor argument is also handed to the base class. It is kept here with its
		/// interface type so the filter calls can be made.
		/// </summary>
		private readonly IWhitebaseRepository whitebaseRepository;

		public WhitebaseController(IWhitebaseRepository repository) : base(repository) =>
			whitebaseRepository = repository;

		[HttpPost]
		public async Task<IEnumerable<Whitebase>> Post([FromBody] SampleFilterSet filter,
			CancellationToken cancellationToken)
		{
			// The context is disposed at the end of the method, so it stays open across the
			// awaited query.
			using var x = new LoadSaveHandlersDisabledContext();
			return await whitebaseRepository.GetByFilterAsync(filter, cancellationToken);
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync(SampleFilterSet filter, CancellationToken cancellationToken)
		{
			// The count is held inside the same kind of context as Post.
			using var x = new LoadSaveHandlersDisabledContext();
			return await whitebaseRepository.CountAsync(filter, cancellationToken);
		}
	}
}
