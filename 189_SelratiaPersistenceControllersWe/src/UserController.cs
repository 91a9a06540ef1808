/*
 * Serves filtered reads of ColibriUser records to authenticated callers. A POST to api/User
 * returns the users that match a ColibriUserFilterSet, and a POST to api/User/PostCount returns
 * their count. Both actions run inside a LoadSaveHandlersDisabledContext.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Route("api/[controller]")]
	[Authorize]
	public class UserController : ControllerBase<ColibriUser>
	{
		/// <summary>
		/// The same object that is passed to the base class, kept as IUserRepository so that
		/// GetByFilterAsync can be called.
		/// </summary>
		private readonly IUserRepository repository;

		public UserController(IUserRepository repository) : base(repository) =>
			this.repository = repository;

		[HttpPost]
		public async Task<IEnumerable<ColibriUser>> Post([FromBody] ColibriUserFilterSet filter,
			CancellationToken cancellationToken)
		{
			// The context is disposed only when the method returns, so it covers the whole awaited
			// lookup.
			using var x = new LoadSaveHandlersDisabledContext();
			return await repository.GetByFilterAsync(filter, cancellationToken);
		}

		[HttpPost("PostCount")]
		public async Task<int> PostCountAsync([FromBody] ColibriUserFilterSet filter, CancellationToken cancellationToken)
		{
			using var x = new LoadSaveHandlersDisabledContext();
			return await Repository.CountAsync(filter, cancellationToken);
		}
	}
}
