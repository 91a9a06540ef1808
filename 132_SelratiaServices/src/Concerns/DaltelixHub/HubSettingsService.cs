/*
 * Reads individual hub settings and converts their string values into enums, GUIDs or id strings.
 * Each public getter calls GetSettingsDtoAsync with a setting type. That method builds
 * "{base}/api/{platformId}/settings/types/{int}" and reads a PosSettingsDto through the response
 * interpreter. The caller then parses its Value. Parse failures are handled per setting: some
 * return null, Guid.Empty or an empty string, one throws, and one casts whatever integer it got.
 * The illuminant/observer list comes from a separate endpoint and is deserialized with this
 * class's serializer settings.
 */
using System.Globalization;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Enums;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Concerns.DaltelixHub;

public class HubSettingsService : IHubSettingService
{

    private readonly IColibriLoggerSingleton logger;
    private readonly ISerializationService serializationService;
    private readonly IConcernHttpClient concernHttpClient;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    private readonly IColibriPlatformProvider selratiaPlatformProvider;
    private readonly IUserState userState;

    public HubSettingsService(
        IColibriLoggerSingleton logger,
        ISerializationService serializationService,
        IConcernHttpClient concernHttpClient,
        IColibriPlatformProvider selratiaPlatformProvider,
        IHttpResponseMessageInterpreter httpResponseMessageInterpreter, IUserState userState)
    {
        this.logger = logger;
        this.serializationService = serializationService;
        this.concernHttpClient = concernHttpClient;
        this.selratiaPlatformProvider = selratiaPlatformProvider;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
        this.userState = userState;
    }

    /// <summary>
    /// Resolved from user settings on each access. A null base makes the URL relative, and new Uri
    /// then throws.
    /// </summary>
    private string ExternalUrlPosBackend => userState.GetSettingsDto()?.ExternalUrlColorHubBackend;

    private readonly SerializerSettings serializerSettings = new()
    {
        ContractResolverType = SelratiaSerializationContractResolverType.NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver,
        SelratiaTypeNameHandling = SelratiaTypeNameHandling.None,
        DefaultValueHandling = SelratiaDefaultValueHandling.Include
    };

    public async Task<MeasurementGeometryDtoEnum?> GetDefaultSpectrumConditionSettingsValueAsync(CancellationToken ct = default)
    {
        var settingDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.DefaultMeasurementGeometryId, ct);

        // The setting's Value is a stored integer as text, mapped through
        // GetMeasurementGeometryDtoEnumFromSetting.
        return GetMeasurementGeometryDtoEnumFromSetting(settingDto.Value);
    }

    public async Task<IlluminantObserverDtoEnum> GetRgbIlluminantObserverAsync(CancellationToken ct = default)
    {
        var settingDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.DefaultRgbIlluminantObserverId, ct);

        // Unlike the geometry setting, an invalid value here throws ArgumentException instead of
        // returning null.
        return GetIlluminantObserverDtoEnumFromSetting(settingDto.Value);
    }

    /// <summary>
    /// Uses its own endpoint rather than the settings-by-type route.
    /// </summary>
    private async Task<IList<IlluminantObserverDtoEnum>> GetIlluminantObservers(CancellationToken ct = default)
    {
        var value = selratiaPlatformProvider.GetPlatformId();

        string uri =
            ExternalUrlPosBackend +
            "/api/" + value + "/illuminantObservers";

        var response = await concernHttpClient.GetAsync(new Uri(uri), ct);

        string responseContent = await response.Content.ReadAsStringAsync(ct);

        if (response.IsSuccessStatusCode)
        {
            // A success body that deserializes to null is treated as an error rather than returned
            // as null.
            return serializationService.Deserialize<IList<IlluminantObserverDtoEnum>>(responseContent, serializerSettings) ?? throw new Exception("Could not deserialize IlluminantObserverDtoEnum.");
        }

        logger.ErrorFormat("Could not get ill/obs from the Hub: '{0}'", responseContent);

        // The status code and reason phrase go into the exception, while the body text is only
        // logged.
        throw new Exception($"Could not fetch Illuminant observers from hub from hub. Status code: {response.StatusCode}. Reason: {response.ReasonPhrase}");
    }

    public async Task<IList<IlluminantObserverDtoEnum>> GetIlluminantObserversForColorCoordinates(CancellationToken ct)
    {
        // ToList copies the result into a new list before returning it.
        return (await GetIlluminantObservers(ct)).ToList();
    }

    /// <summary>
    /// Parses the setting as an integer and accepts it only if it is a defined enum value. Both
    /// "abc" and an undefined number such as "999" give null.
    /// </summary>
    private MeasurementGeometryDtoEnum? GetMeasurementGeometryDtoEnumFromSetting(string settingValue)
    {
        bool canParse = int.TryParse(settingValue, out int intValue);
        if (canParse && Enum.IsDefined(typeof(MeasurementGeometryDtoEnum), intValue))
        {
            return (MeasurementGeometryDtoEnum)intValue;
        }

        return null;
    }

    /// <summary>
    /// Uses the same parse-and-check as the geometry mapping, but a failure throws with the raw
    /// value in the message.
    /// </summary>
    private IlluminantObserverDtoEnum GetIlluminantObserverDtoEnumFromSetting(string settingValue)
    {
        bool canParse = int.TryParse(settingValue, out int intValue);
        if (canParse && Enum.IsDefined(typeof(IlluminantObserverDtoEnum), intValue))
        {
            return (IlluminantObserverDtoEnum)intValue;
        }

        throw new ArgumentException("Could not parse " + settingValue + " to IlluminantObserverDtoEnum");
    }

    public async Task<Guid> GetClosedAssignmentCollectionOidAsync(CancellationToken ct = default)
    {
        var settingDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.ClosedAssignmentCollectionId, ct);

        // A null Value becomes an empty string, which fails Guid.TryParse, so a missing setting
        // yields Guid.Empty.
        string value = settingDto.Value ?? "";

        if (Guid.TryParse(value, out Guid settingOid))
        {
            return settingOid;
        }

        return Guid.Empty;
    }

    /// <summary>
    /// A two-step lookup: a flag setting is read first, and the mapping setting is fetched only if
    /// the flag check passes.
    /// </summary>
    public async Task<string> GetShadeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default)
    {
        var skuTypeIsSetDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.SysImeIsShadeSkuMapSet, ct);

        string value = skuTypeIsSetDto.Value ?? "";

        Guid sysShadeSkuPropertyTypeOid = new Guid("F05C8796-4E45-4B3B-A225-406DB69AB4E4");

        // Returns empty only when the flag parses as a GUID that differs from the fixed GUID. An
        // empty or non-GUID value, or one equal to the fixed GUID, goes on to the second lookup.
        if (Guid.TryParse(value, out Guid isShadeSetGuid) && isShadeSetGuid != sysShadeSkuPropertyTypeOid)
        {
            return "";
        }

        // The mapping value is returned as raw text, and null becomes an empty string.
        var shadeSkuMapDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.ShadeSkuPropertyTypeId, ct);

        return shadeSkuMapDto.Value ?? "";
    }

    public async Task<string> GetRecipeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default)
    {
        var recipeSkuTypeIsSetDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.SysImeIsRecipeSkuMapSet, ct);

        string value = recipeSkuTypeIsSetDto.Value ?? "";

        Guid sysRecipeSkuPropertyOid = new Guid("90b265f3-da10-4cfb-82af-f6850f80ec5f");

        // Same gate as the shade variant, with a different fixed GUID and setting types.
        if (Guid.TryParse(value, out Guid isRecipeSetGuid) && isRecipeSetGuid != sysRecipeSkuPropertyOid)
        {
            return "";
        }

        var recipeSkuMapDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.RecipeSkuPropertyTypeId, ct);

        return recipeSkuMapDto.Value ?? "";
    }

    public async Task<string> GetRecipeProductPropertyTypeIdIfSetAsync(CancellationToken ct = default)
    {
        // Unlike the two methods above, this one returns the flag setting's own value with no
        // second lookup.
        var recipeProductTypeSetDto = await GetSettingsDtoAsync(PosSettingsDtoEnum.SysImeIsRecipeProductMapSet, ct);

        return recipeProductTypeSetDto?.Value ?? "";
    }

    public async Task<HubPhysicalOrPredictedMode> GetHubPhysicalOrPredictedModeAsync(CancellationToken ct = default)
    {
        var physicalOrPredictedModeJso = await GetSettingsDtoAsync(PosSettingsDtoEnum.PhysicalOrPredictedMode, ct);

        // The TryParse result is ignored, so a missing or non-numeric value leaves enumValue at 0.
        // With the invariant culture, "1" gives 1 on any locale.
        int.TryParse(physicalOrPredictedModeJso?.Value ?? "", NumberStyles.Integer, CultureInfo.InvariantCulture, out int enumValue);

        // There is no range check, so any parsed integer is cast even if the enum does not define
        // it.
        return (HubPhysicalOrPredictedMode)enumValue;
    }

    private async Task<PosSettingsDto> GetSettingsDtoAsync(PosSettingsDtoEnum posSettingsDtoEnum, CancellationToken ct = default)
    {
        string platformId = selratiaPlatformProvider.GetPlatformId();

        // The setting type is sent as its integer value. For example, platform "p1" and an enum
        // value of 5 give "{base}/api/p1/settings/types/5".
        string uri = $"{ExternalUrlPosBackend}/api/{platformId}/settings/types/{(int)posSettingsDtoEnum}";

        logger.DebugFormat("Get hub settings DTO by '{0}'", uri);

        var response = await concernHttpClient.GetAsync(new Uri(uri), ct);

        // Status handling and JSON parsing are left entirely to the response interpreter.
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<PosSettingsDto>(response, ct);
    }
}
