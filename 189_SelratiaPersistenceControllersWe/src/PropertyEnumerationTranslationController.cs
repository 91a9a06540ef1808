/*
 * Answers PropertyEnumerationTranslationFilterSet queries over PropertyEnumerationTranslation
 * entities for authenticated callers: POST api/PropertyEnumerationTranslation returns the matches
 * and its PostCount route returns how many match. Both actions open a
 * LoadSaveHandlersDisabledContext, then await the repository with the request's cancellation token
 * before the scope closes.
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
	public class PropertyEnumerationTranslationController : ControllerBase<PropertyEnumerationTranslation>
	{
		/// <summary>
		/// This is the same instance the base constructor receives, kept here under its specific
		/// interface type.
		/// </summary>
		private readonly IPropertyEnumerationTranslationRepository repository;

		public PropertyEnumerationTranslationController(IPropertyEnumerationTranslationRepository repository) : base(repository)
		{
			this.repository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<PropertyEnumerationTranslation>> Post([FromBody] PropertyEnumerationTranslationFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] PropertyEnumerationTranslationFilterSet filter, CancellationToken cancellationToken)
		{
			// Awaiting inside the block keeps the context alive until the count is known.
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
