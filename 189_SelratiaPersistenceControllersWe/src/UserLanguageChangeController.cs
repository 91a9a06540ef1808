/*
 * Lets an authenticated caller change a user's language. A POST to api/UserLanguageChange takes
 * the user id and language code from the body and passes them, with the request's cancellation
 * token, to the EF6 repository.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Tuples;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Authorize]
	[Route("api/UserLanguageChange")]
	public class UserLanguageChangeController : ControllerBase
	{
		private readonly UserLanguageChangeEf6Repository userLanguageChangeEf6Repository;

		public UserLanguageChangeController(UserLanguageChangeEf6Repository userLanguageChangeEf6Repository)
		{
			this.userLanguageChangeEf6Repository = userLanguageChangeEf6Repository;
		}

		/// <summary>
		/// The repository's task is returned without being awaited, so the request completes when
		/// the change completes, with no response body.
		/// </summary>
		[HttpPost]
		public Task Post([FromBody] UserLanguageChangeDto userLanguageChangeDto, CancellationToken ct) =>
			userLanguageChangeEf6Repository.ChangeLanguageAsync(userLanguageChangeDto.UserId,
				userLanguageChangeDto.LanguageCode, ct);
	}
}
