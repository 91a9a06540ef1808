/*
 * Answers PropertyTypeFilterSet queries over PropertyType entities for authenticated callers: POST
 * api/PropertyType returns the matches and POST api/PropertyType/PostCount returns their count.
 * Each call goes to the repository with the request's cancellation token inside a
 * LoadSaveHandlersDisabledContext.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/[controller]")]
	public class PropertyTypeController : ControllerBase<PropertyType>
	{
		/// <summary>
		/// The base receives the same instance; this field keeps the PropertyType-specific
		/// interface.
		/// </summary>
		private readonly IPropertyTypeRepository repository;

		public PropertyTypeController(IPropertyTypeRepository repository) : base(repository)
		{
			this.repository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<PropertyType>> Post([FromBody] PropertyTypeFilterSet filter, CancellationToken cancellationToken)
		{
			// The using block ends only after the awaited query, so the context covers all of it.
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] PropertyTypeFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
