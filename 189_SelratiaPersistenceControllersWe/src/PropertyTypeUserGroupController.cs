/*
 * Returns the PropertyTypeUserGroup entities that match a PropertyTypeUserGroupFilterSet to
 * authenticated callers of POST api/PropertyTypeUserGroup; no count route is declared here. The
 * lookup is awaited inside a LoadSaveHandlersDisabledContext, so the scope stays open for the
 * whole query.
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
	public class PropertyTypeUserGroupController : ControllerBase<PropertyTypeUserGroup>
	{
		/// <summary>
		/// This is the same instance as the base class's repository, typed for the filter overload.
		/// </summary>
		private readonly IPropertyTypeUserGroupRepository repository;

		public PropertyTypeUserGroupController(IPropertyTypeUserGroupRepository repository) : base(repository)
		{
			this.repository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<PropertyTypeUserGroup>> Post([FromBody] PropertyTypeUserGroupFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await repository.GetByFilterAsync(filter, cancellationToken);
			}
		}
	}
}
