/*
 * Returns the PropertyEnumerationUserGroup entities that match a
 * PropertyEnumerationUserGroupFilterSet to authenticated callers of POST
 * api/PropertyEnumerationUserGroup; this controller declares no count route of its own. The
 * repository query runs inside a LoadSaveHandlersDisabledContext and is awaited before the scope
 * ends.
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
	public class PropertyEnumerationUserGroupController : ControllerBase<PropertyEnumerationUserGroup>
	{
		/// <summary>
		/// Also handed to the base class; kept typed for GetByFilterAsync.
		/// </summary>
		private readonly IPropertyEnumerationUserGroupRepository repository;

		public PropertyEnumerationUserGroupController(IPropertyEnumerationUserGroupRepository repository) : base(repository)
		{
			this.repository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<PropertyEnumerationUserGroup>> Post([FromBody] PropertyEnumerationUserGroupFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.GetByFilterAsync(filter, cancellationToken);
			}
		}
	}
}
