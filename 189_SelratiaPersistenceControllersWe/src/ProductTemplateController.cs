/*
 * Answers ProductTemplateFilterSet queries over ProductTemplate entities for authenticated
 * callers: POST api/ProductTemplate returns the matching templates as an IList and POST
 * api/ProductTemplate/PostCount returns how many match. Each repository call runs with the
 * request's cancellation token inside a LoadSaveHandlersDisabledContext, which is disposed once
 * the awaited call completes or throws.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Route("api/[controller]")]
	[Authorize]
	public class ProductTemplateController : ControllerBase<ProductTemplate>
	{
		/// <summary>
		/// The same instance is passed to the base constructor; this field keeps its specific
		/// interface.
		/// </summary>
		private readonly IProductTemplateRepository productTemplateRepository;

		public ProductTemplateController(IProductTemplateRepository repository) : base(repository)
		{
			productTemplateRepository = repository;
		}

		[HttpPost]
		public async Task<IList<ProductTemplate>> Post([FromBody] ProductTemplateFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await productTemplateRepository.GetByFilterAsync(filter, cancellationToken);
			}
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] ProductTemplateFilterSet filter, CancellationToken cancellationToken)
		{
			using (new LoadSaveHandlersDisabledContext())
			{
				return await productTemplateRepository.CountAsync(filter, cancellationToken);
			}
		}
	}
}
