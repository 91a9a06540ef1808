/*
 * Serves downloadable files whose route ids are secret ids. Each action sets the platform from the
 * route, resolves the secret to an alias id through the secret service, and then fetches content
 * for that alias. The JSON action streams a dealer package and answers 404 when the service
 * returns no stream. The CSV action builds a timestamped filename from the collection alias name
 * and returns the shade CSV as UTF-8 with a byte order mark.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Asp.Versioning;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Responses;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Utils;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api")]
public class LinksController : ControllerBase
{
	private readonly ICollectionAliasService                  collectionAliasService;
	private readonly IDealerPackageService                    dealerPackageService;
	private readonly IColibriPlatformProvider platformProvider;
	private readonly ISecretService                           secretService;
	private readonly IShadeService                            shadeService;

	public LinksController(IColibriPlatformProvider platformProvider, IDealerPackageService dealerPackageService, IShadeService shadeService,
		ISecretService secretService, ICollectionAliasService collectionAliasService)
	{
		this.platformProvider       = platformProvider;
		this.dealerPackageService   = dealerPackageService;
		this.shadeService           = shadeService;
		this.secretService          = secretService;
		this.collectionAliasService = collectionAliasService;
	}


	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	[HttpGet("{platform}/json/{secretId}")]
	public async Task<IActionResult> GetDealerPackageJson(string platform, string secretId)
	{
		this.platformProvider.SetPlatformId(platform);

		// Guid.Parse throws FormatException on a secretId that isn't a GUID; the resolved alias
		// id, not the secret, names the downloaded file.
		Guid dealerPackageAliasId = await this.secretService.RetrieveSecretUrl(Guid.Parse(secretId));


		this.Response.Headers.Append(HeaderNames.ContentDisposition, $"attachment; filename=\"package-{dealerPackageAliasId}.json\"");

		StreamableDisposible dealerPackageStream =
			this.dealerPackageService.GetDealerPackageJson(dealerPackageAliasId);

		if (dealerPackageStream is null)
			return this.NotFound();

		// The stream is handed to the result instead of being disposed here, because it must stay
		// open until the response body has been written.
		DisposingFileStreamResult file = new(dealerPackageStream, "application/json");

		return file;
	}

	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	[HttpGet("{platform}/csv/collection/shades/{id}")]
	public async Task<FileContentResult> GetCollectionShadesCsv(string platform, string id)
	{
		this.platformProvider.SetPlatformId(platform);
		
		Guid collectionAliasId = await this.secretService.RetrieveSecretUrl(Guid.Parse(id));
		
		string name = await this.collectionAliasService.GetName(collectionAliasId);
		DateTime now = DateTime.UtcNow;

		// The timestamp is UTC: a two-digit day, the full month name in the current culture, a
		// four-digit year, and hour and minute joined by a hyphen.
		string filename = $"{name}_{now:dd_MMMM_yyyy_HH-mm}-shades.csv";

		string csvBytes = await this.shadeService.GetShadeAliasCsv(collectionAliasId);

		byte[] content = Encoding.UTF8.GetBytes(csvBytes);
		byte[] bom = Encoding.UTF8.GetPreamble();
		
		// Prepending the three-byte UTF-8 preamble lets readers of the CSV detect its encoding,
		// which matters for non-ASCII names.
		byte[] ct = bom.Concat(content).ToArray();

		return File(ct, "text/csv", filename);
	}
}
