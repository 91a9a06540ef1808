using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

namespace Selratia.ColorHub.Facades;

/// <summary>
/// Maps ColorHub POS settings between their enum values and the fixed Guids under which they are
/// stored.
/// </summary>
public class SettingsFacade
{
	private readonly IPosSettingsRepository posSettingsRepository;

	public SettingsFacade(IPosSettingsRepository posSettingsRepository)
	{
		this.posSettingsRepository = posSettingsRepository;
	}

	/// <summary>
	/// Gets the current value of the specified ColorHub POS setting from the database. If the setting is not found, a default PosSettingsDto is returned with an empty Name and Value. The Id of the returned PosSettingsDto corresponds to the Guid
	/// for the specified setting in the Constants file, even if the setting was not found in the database. This allows the caller to use the Id for subsequent updates if needed.
	/// </summary>
	public async Task<PosSettingsDto> GetSettingValue(PosSettingsDtoEnum posSettingsDtoEnum, CancellationToken ct = default)
	{
		// Cancellation is checked once up front; the repository call below is not given the token.
		ct.ThrowIfCancellationRequested();
		var settingId = GetOid(posSettingsDtoEnum);
		// A missing row is not an error: the caller gets empty Name and Value but still the Guid
		// to write to.
		var setting = await posSettingsRepository.FindById(settingId);
		return setting != null
			? new PosSettingsDto(setting.Name, setting.Value, setting.Id)
			: new PosSettingsDto("", "", settingId);
	}

	/// <summary>
	/// Gets all ColorHub POS settings from the database and corresponds their GUID to the PosSettingsDtoEnum, returning a list of PosSettingsWithTypeDto objects. If a setting is not found in the ColorHub settings table, it will not be included in the returned
	/// list. 
	/// </summary>
	public async Task<IList<PosSettingsWithTypeDto>> GetAllSettingsWithType(CancellationToken ct = default)
	{
		// Only the upfront check honours cancellation; the repository call does not take the
		// token.
		ct.ThrowIfCancellationRequested();
		var settings = await posSettingsRepository.GetAll();
		IList<PosSettingsWithTypeDto> returnValue = new List<PosSettingsWithTypeDto>();
		foreach (var setting in settings)
		{
			// A stored row whose Guid is not in the lookup still appears, typed with the enum's
			// default value.
			returnValue.Add(new PosSettingsWithTypeDto(setting.Name, setting.Value, setting.Id, GetType(setting.Id)));
		}

		return returnValue;
	}

	/// <summary>
	/// Covers only the settings readable one at a time; the RGB, index and colorimetric settings in
	/// GetType have no case here and throw.
	/// </summary>
	private System.Guid GetOid(PosSettingsDtoEnum posSettingsDtoEnum)
	{
		return posSettingsDtoEnum switch
		{
			PosSettingsDtoEnum.ShadeSkuPushOption => Constants.ShadeSkuPushOptionSettingOid,
			PosSettingsDtoEnum.ShadeSkuPropertyTypeId => Constants.ShadeSkuPropertyTypeIdOid,
			PosSettingsDtoEnum.RecipeSkuPushOption => Constants.RecipePushOptionSettingOid,
			PosSettingsDtoEnum.RecipeSkuPropertyTypeId => Constants.RecipeSkuPropertyTypeIdOid,
			PosSettingsDtoEnum.ClosedAssignmentCollectionId => Constants.ClosedAssignmentCollectionSettingOid,
			PosSettingsDtoEnum.RecipeForwardingUrlId => Constants.RecipeForwardingUrlOid,
			PosSettingsDtoEnum.RecipeForwardingApiKeyId => Constants.RecipeForwardingApiKeyOid,
			PosSettingsDtoEnum.ShadeForwardingUrlId => Constants.ShadeForwardingUrlOid,
			PosSettingsDtoEnum.ShadeForwardingApiKeyId => Constants.ShadeForwardingApiKeyOid,
			PosSettingsDtoEnum.DefaultMeasurementGeometryId => Constants.DefaultMeasurementGeometryOid,
			PosSettingsDtoEnum.DefaultIlluminantObserverId => Constants.DefaultIlluminantObserverOid,
			PosSettingsDtoEnum.AssignmentForwardingUrlId => Constants.AssignmentForwardingUrlOid,
			PosSettingsDtoEnum.AssignmentForwardingApiKeyId => Constants.AssignmentForwardingApiKeyOid,
			PosSettingsDtoEnum.RecipeProductPropertyTypeId => Constants.RecipeProductPropertyTypeIdOid,
			PosSettingsDtoEnum.PhysicalOrPredictedMode => Constants.PhysicalOrPredictedModeOid,
			_ => throw new InvalidEnumArgumentException(nameof(posSettingsDtoEnum), (int)posSettingsDtoEnum,
				typeof(PosSettingsDtoEnum))
		};
	}

	/// <summary>
	/// Reverse of GetOid plus the extra colorimetric and observer settings, which can only be read
	/// through GetAllSettingsWithType.
	/// </summary>
	private PosSettingsDtoEnum GetType(System.Guid id)
	{
		// Rebuilt on every call, so a full listing allocates one dictionary per setting.
		var lookup = new Dictionary<System.Guid, PosSettingsDtoEnum>()
		{
			{ Constants.ShadeSkuPushOptionSettingOid, PosSettingsDtoEnum.ShadeSkuPushOption },
			{ Constants.ShadeSkuPropertyTypeIdOid, PosSettingsDtoEnum.ShadeSkuPropertyTypeId },
			{ Constants.RecipePushOptionSettingOid, PosSettingsDtoEnum.RecipeSkuPushOption },
			{ Constants.RecipeSkuPropertyTypeIdOid, PosSettingsDtoEnum.RecipeSkuPropertyTypeId },
			{ Constants.ClosedAssignmentCollectionSettingOid, PosSettingsDtoEnum.ClosedAssignmentCollectionId },
			{ Constants.RecipeForwardingUrlOid, PosSettingsDtoEnum.RecipeForwardingUrlId },
			{ Constants.RecipeForwardingApiKeyOid, PosSettingsDtoEnum.RecipeForwardingApiKeyId },
			{ Constants.ShadeForwardingUrlOid, PosSettingsDtoEnum.ShadeForwardingUrlId },
			{ Constants.ShadeForwardingApiKeyOid, PosSettingsDtoEnum.ShadeForwardingApiKeyId },
			{ Constants.DefaultMeasurementGeometryOid, PosSettingsDtoEnum.DefaultMeasurementGeometryId },
			{ Constants.DefaultIlluminantObserverOid, PosSettingsDtoEnum.DefaultIlluminantObserverId },
			{ Constants.AssignmentForwardingUrlOid, PosSettingsDtoEnum.AssignmentForwardingUrlId },
			{ Constants.AssignmentForwardingApiKeyOid, PosSettingsDtoEnum.AssignmentForwardingApiKeyId },
			{ Constants.RecipeProductPropertyTypeIdOid, PosSettingsDtoEnum.RecipeProductPropertyTypeId },
			{ Constants.PhysicalOrPredictedModeOid, PosSettingsDtoEnum.PhysicalOrPredictedMode },
			{ Constants.RgbIlluminantObserverOid, PosSettingsDtoEnum.DefaultRgbIlluminantObserverId },
			{ Constants.Index1IlluminantObserverOid, PosSettingsDtoEnum.Index1IlluminantObserverId },
			{ Constants.Index2IlluminantObserverOid, PosSettingsDtoEnum.Index2IlluminantObserverId },
			{ Constants.ColorimetricDefaultCmcCOid, PosSettingsDtoEnum.ColorimetricDefaultCmcCOid },
			{ Constants.ColorimetricDefaultCmcLOid, PosSettingsDtoEnum.ColorimetricDefaultCmcLOid },
			{ Constants.ColorimetricDefaultE00KcOid, PosSettingsDtoEnum.ColorimetricDefaultE00KcOid },
			{ Constants.ColorimetricDefaultE00KhOid, PosSettingsDtoEnum.ColorimetricDefaultE00KhOid },
			{ Constants.ColorimetricDefaultE00KlOid, PosSettingsDtoEnum.ColorimetricDefaultE00KlOid },
		};
		// An unknown Guid leaves result at default(PosSettingsDtoEnum) instead of throwing.
		lookup.TryGetValue(id, out var result);
		return result;
	}
}
