/*
 * Serves Property entities to authenticated callers at api/Property: a filtered list at the root,
 * a filtered count at PostCount and a folder lookup at PostGetByFolder. Every action calls the
 * repository inside a LoadSaveHandlersDisabledContext and awaits it there, so the scope covers the
 * whole call.
 */
using System;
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
	public class PropertyController : ControllerBase<Property>
	{
		/// <summary>
		/// The base gets the same instance; this typed field reaches the filter and folder methods.
		/// </summary>
		private readonly IPropertyRepository propertyRepository;

		public PropertyController(IPropertyRepository repository) : base(repository)
		{
			propertyRepository = repository;
		}

		[HttpPost]
		public async Task<IEnumerable<Property>> Post([FromBody] PropertyFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await propertyRepository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] PropertyFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await propertyRepository.CountAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostGetByFolder")]
		public async Task<IEnumerable<Property>> PostGetByFolder([FromBody] Tuple<Guid, bool> parameter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await propertyRepository.GetByFolderAsync(parameter.Item1, parameter.Item2, cancellationToken);
			}
		}
	}
}
