/*
 * Reads and updates settings for the platform named in the route, setting it on the platform
 * provider before each service or facade call. Plain settings come from the settings service,
 * typed views come from the settings facade, and the geometry and illuminant-observer option lists
 * come from static constants. Updating any of the three illuminant-observer settings triggers
 * recalculation of recipes, shades and color assignments. The development flag is read from
 * configuration alone.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Asp.Versioning;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.Settings;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Facades;
using Selratia.ColorHub.Services.Interfaces;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using IlluminantObserverDto = Selratia.ColorHub.Dtos.IlluminantObserverDto;

namespace Selratia.ColorHub.Controllers.RestControllers;

/// <summary>
/// Body for the settings update: Id selects the setting, and Value is the new value as text.
/// </summary>
public class UpdateSettingDto
{
	public Guid Id { get; set; }
	public string Value { get; set; } = string.Empty;
}

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Produces("application/json")]
public class PosSettingsController : ControllerBase
{
	private readonly ILogger<PosSettingsController> logger;
	private readonly IColibriPlatformProvider platformProvider;
	private readonly IPosSettingsService posSettingsService;
	private readonly IRecipeService recipeService;
	private readonly IShadeService shadeService;
	private readonly IColorAssignmentService colorAssignmentService;
	private readonly SettingsFacade settingsFacade;
	private readonly IConfiguration configuration;

	public PosSettingsController(IPosSettingsService posSettingsService, IColibriPlatformProvider platformProvider,
		ILogger<PosSettingsController> logger,
		SettingsFacade settingsFacade, IRecipeService recipeService, IShadeService shadeService, IColorAssignmentService colorAssignmentService, IConfiguration configuration)
	{
		this.posSettingsService = posSettingsService;
		this.platformProvider = platformProvider;
		this.logger = logger;
		this.settingsFacade = settingsFacade;
		this.recipeService = recipeService;
		this.shadeService = shadeService;
		this.colorAssignmentService = colorAssignmentService;
		this.configuration = configuration;
	}
	
	[HttpGet("{platform}/settings")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	public async Task<IList<Setting>> GetAllSettings(string platform)
	{
		this.platformProvider.SetPlatformId(platform);
		
		IList<Setting> settings = await this.posSettingsService.GetAllOrCreateSettings();

		return settings;
	}

	[HttpPut("{platform}/settings")]
	[ProducesResponseType(200)]
	[ProducesResponseType(400)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	public async Task<ActionResult<Setting>> UpdateSetting(string platform, UpdateSettingDto dto)
	{
		this.platformProvider.SetPlatformId(platform);

		// A null result means no setting has that Id; the request then gets 400 with the id in the
		// message, and no recalculation runs.
		Setting setting = await this.posSettingsService.UpdateSetting(dto.Id, dto.Value);
		if (setting is null)
			return BadRequest($"settings with Id='{dto.Id}' not found");

		// Recalculation runs only for the default, index 1 and index 2 illuminant-observer ids;
		// any other setting returns right after the update.
		if (dto.Id == Constants.DefaultIlluminantObserverOid ||
		    dto.Id == Constants.Index1IlluminantObserverOid ||
		    dto.Id == Constants.Index2IlluminantObserverOid)
		{
			// All three values are reread after the awaited update instead of being taken from
			// dto.Value, because the assignment recalculation takes all three observers, not only
			// the one that changed.
			IlluminantObserverEnum defaultIlluminantObserver =
				await posSettingsService.GetDefaultIlluminantObserver();
			IlluminantObserverEnum index1IlluminantObserver = await posSettingsService.GetIndex1IlluminantObserver();
			IlluminantObserverEnum index2IlluminantObserver = await posSettingsService.GetIndex2IlluminantObserver();

			// Recipes and shades are recalculated for the default observer only. The three calls
			// run one after another, so an exception in one leaves the later ones unrun.
			await recipeService.RecalculateRecipesForIlluminantObserver(defaultIlluminantObserver);
			await shadeService.RecalculateShadesForIlluminantObserver(defaultIlluminantObserver);
			await colorAssignmentService.RecalculateAssignmentsForIlluminantObserver(defaultIlluminantObserver, index1IlluminantObserver, index2IlluminantObserver);
		}
		
		return setting;
	}
	
	[HttpGet("{platform}/settings/specularGeometryTypes")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	public Task<ActionResult<IList<SpecularGeometryTypeDto>>> GetAllMeasGeometryTypes(string platform)
	{
		this.platformProvider.SetPlatformId(platform);

		// The lists come from constants and don't depend on the platform; Task.FromResult wraps
		// them because the action has no awaited work.
		return Task.FromResult<ActionResult<IList<SpecularGeometryTypeDto>>>(Ok(Constants.SpecularGeometryTypes));
	}
	
	[HttpGet("{platform}/settings/illuminantObservers")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	public Task<ActionResult<IList<IlluminantObserverDto>>> GetAllIlluminantObservers(string platform)
	{
		this.platformProvider.SetPlatformId(platform);

		return Task.FromResult<ActionResult<IList<IlluminantObserverDto>>>(Ok(Constants.IlluminantObservers));
	}

	[HttpGet("{platform}/settings/types/{posSettingsDtoEnum}")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	public async Task<ActionResult<PosSettingsDto>> GetSettingByType(string platform, PosSettingsDtoEnum posSettingsDtoEnum, CancellationToken ct = default)
	{
		this.platformProvider.SetPlatformId(platform);
		
		// The enum is bound from the route segment, and the facade returns the value for that one
		// type.
		PosSettingsDto settings = await this.settingsFacade.GetSettingValue(posSettingsDtoEnum, ct);
		
		return settings;
	}

	[HttpGet("{platform}/settings/types")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "bff")]
	public async Task<ActionResult<IEnumerable<PosSettingsWithTypeDto>>> GetAllSettingsWithTypes(string platform, CancellationToken ct = default)
	{
		this.platformProvider.SetPlatformId(platform);
		
		IList<PosSettingsWithTypeDto> settings = await this.settingsFacade.GetAllSettingsWithType(ct);

		// An empty list is answered with 404 instead of an empty array.
		if (settings.Count == 0)
		{
			this.logger.LogDebug("Could not find settings by types");
			return this.NotFound();
		}

		return new ActionResult<IEnumerable<PosSettingsWithTypeDto>>(settings);
	}
	
	[HttpGet("{platform}/settings/development")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ApiExplorerSettings(GroupName = "bff")]
	public ActionResult<bool> GetDeveloperMode()
	{
		// GetValue<bool> yields false when the key is missing; no platform is set, since only
		// configuration is read.
		return this.configuration.GetValue<bool>("DeveloperSettings:DeveloperMode");
	}
}
