/*
 * Serves filtered reads of Translation records to authenticated callers. A POST to api/Translation
 * returns the matching records, and a POST to api/Translation/PostCount returns how many match.
 * Both actions pass the same filter type straight to the translation repository.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/[controller]")]
	public class TranslationController : ControllerBase<Translation>
	{
		/// <summary>
		/// The same object the constructor hands to the base class, kept as ITranslationRepository
		/// so that the filter-based calls below are available.
		/// </summary>
		private readonly ITranslationRepository repository;

		public TranslationController(ITranslationRepository repository) : base(repository) =>
			this.repository = repository;

		[HttpPost]
		public async Task<IEnumerable<Translation>> Post([FromBody] TranslationFilterSet filter,
			CancellationToken cancellationToken)
		{
			// A using declaration disposes at the end of the method, so this context stays open
			// until the awaited query has finished.
			using var x = new LoadSaveHandlersDisabledContext();
			return await repository.GetByFilterAsync(filter, cancellationToken);
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] TranslationFilterSet filter, CancellationToken cancellationToken)
		{
			using var x = new LoadSaveHandlersDisabledContext();
			return await repository.CountAsync(filter, cancellationToken);
		}
	}
}
