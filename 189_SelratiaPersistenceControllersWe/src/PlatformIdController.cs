/*
 * Answers GET platformid with a 200 OK whose body is the platform id from the injected
 * IColibriPlatformProvider; the class carries no Authorize attribute of its own.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
	[Route("platformid")]
	public class PlatformIdController : ControllerBase
	{
		private IColibriPlatformProvider colibriPlatformProvider;

		public PlatformIdController(IColibriPlatformProvider colibriPlatformProvider)
		{
			this.colibriPlatformProvider = colibriPlatformProvider;
		}

		[HttpGet]
		public IActionResult Get()
		{
			return Ok(colibriPlatformProvider.GetPlatformId());
		}
	}
}
