/*
 * Sends selected color standards to an external hub backend over HTTP. Both public methods read
 * the same hub settings (RGB illuminant/observer, coordinate illuminant/observers, default
 * measurement geometry, optional SKU property type id) and pass them to the repository to load
 * colors for import. They keep the colors flagged for inclusion, map them to transfer DTOs and
 * post them serialized with the shared settings. PushStandards targets an existing collection in
 * one of two modes and returns the excluded colors with the result.
 * PushStandardsToNewCollectionAsync creates a named collection and returns only whether the HTTP
 * status was a success.
 */
using System.Net.Http;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.Services.Hub.Util.Interfaces;

namespace Selratia.Services.Concerns.DaltelixHub;

public class PushStandardService(
    IUserState userState,
    ISerializationService serializationService,
    ISelratiaColorRepository fromColibriColorRepository,
    IHubSettingService hubSettingService,
    HubMapper hubMapper,
    IColibriLoggerSingleton logger,
    IConcernHttpClient concernHttpClient,
    IColibriPlatformProvider colibriPlatformProvider,
    IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    : IPushStandardService
{
    /// <summary>
    /// Property names are camel-cased but dictionary keys keep their case, no type names are
    /// written, and default values such as 0 or false are still included in the payload.
    /// </summary>
    private readonly SerializerSettings serializerSettings = new()
    {
        ContractResolverType = SelratiaSerializationContractResolverType
            .NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver,
        SelratiaTypeNameHandling = SelratiaTypeNameHandling.None,
        DefaultValueHandling = SelratiaDefaultValueHandling.Include
    };

    /// <summary>
    /// Read from the user's settings on every access; falls back to an empty string when the
    /// settings object or the value is null.
    /// </summary>
    private string ExternalUrlPosBackend => userState.GetSettingsDto()?.ExternalUrlColorHubBackend ?? "";

    public Task<PushStandardsSuccessResult> PushStandards(
        IList<Guid> standardIds,
        HubStandardPushMode mode,
        Guid collectionId,
        CancellationToken ct = default)
    {
        return PushStandardsInternalAsync(standardIds, mode, collectionId, ct);
    }

    private async Task<PushStandardsSuccessResult> PushStandardsInternalAsync(
        IList<Guid> standardIds,
        HubStandardPushMode pushMode,
        Guid collectionId,
        CancellationToken ct)
    {
        IlluminantObserverDtoEnum rgbIllObs = await hubSettingService.GetRgbIlluminantObserverAsync(ct);

        IList<IlluminantObserverDtoEnum> defaultIllObs =
            await hubSettingService.GetIlluminantObserversForColorCoordinates(ct);

        MeasurementGeometryDtoEnum? measurementGeometry =
            await hubSettingService.GetDefaultSpectrumConditionSettingsValueAsync(ct);

        string? optionalPropertyTypeIdForSku = await GetOptionalPropertyTypeIdForSkuAsync(ct);

        // The repository yields (color, flag) pairs; the fold sends flag-true colors to the first
        // list and the rest to the second, e.g. flags true, false, true give two included and one
        // excluded.
        var (includedColorDtos, excludedColibriColorDtos) = (await fromColibriColorRepository.GetColorsForImportAsync(
                standardIds, measurementGeometry,
                defaultIllObs, rgbIllObs, optionalPropertyTypeIdForSku, ct)
            .ConfigureAwait(false)).Colors
            .Aggregate((new List<ColibriColorDto>(), new List<ColibriColorDto>()), (acc, color) =>
            {
                var (includedColors, excludedColors) = acc;

                (color.Item2 ? includedColors : excludedColors).Add(color.Item1);

                return (includedColors, excludedColors);
            });

        List<FromColibriColorDto> colorDtos = hubMapper.Map(includedColorDtos);

        List<FromColibriColorDto> excludedColorDtos =
            hubMapper.Map(excludedColibriColorDtos);

        // When nothing is left to send, no request is made; the result reports false but still
        // carries the excluded colors.
        if (colorDtos.Count < 1)
        {
            return new PushStandardsSuccessResult(false, excludedColorDtos.ToList());
        }

        // The mode selects the endpoint, plain push or push-and-forward, for the given collection;
        // any other mode value throws before an HTTP call is made.
        string posShadeRetrievalInBulkUrl = pushMode switch
        {
            HubStandardPushMode.PushExisting => $"{ExternalUrlPosBackend}/api/{colibriPlatformProvider.GetPlatformId()}/collections/{collectionId}/push/shades",
            HubStandardPushMode.PushNewAndMergeWithExisting => $"{ExternalUrlPosBackend}/api/{colibriPlatformProvider.GetPlatformId()}/collections/{collectionId}/push-and-forward/shades",
            _ => throw new ArgumentOutOfRangeException(nameof(pushMode), pushMode, null)
        };

        logger.DebugFormat("Sending '{0}' colors to '{1}'.'", colorDtos.Count, posShadeRetrievalInBulkUrl);

        HttpResponseMessage response = await concernHttpClient.PostAsync(
            new Uri(posShadeRetrievalInBulkUrl),
            serializationService.Serialize(colorDtos, serializerSettings),
            ct);

        // The response body is read as a different DTO type per mode, so this switch must match
        // the one that built the URL.
        switch (pushMode)
        {
            case HubStandardPushMode.PushExisting:
                PosShadeCreationResponseDto responseDto1 = await httpResponseMessageInterpreter
                    .ReadAsTypeAsync<PosShadeCreationResponseDto>(response, ct);
                LogDto(responseDto1);
                break;
            case HubStandardPushMode.PushNewAndMergeWithExisting:
                PosShadeCreationAndForwardResponseDto responseDto2 = await httpResponseMessageInterpreter
                    .ReadAsTypeAsync<PosShadeCreationAndForwardResponseDto>(response, ct);
                LogDto(responseDto2);
                // Only the forward mode reports forwarded shades, so their count is logged here in
                // addition to LogDto's output.
                logger.DebugFormat("ForwardedShades {0} shades.", responseDto2.ForwardedShades.Count);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(pushMode), pushMode, null);
        }

        // Success is taken from the HTTP status alone; error messages in the body are logged by
        // LogDto but do not change it.
        return new PushStandardsSuccessResult(response.IsSuccessStatusCode, excludedColorDtos.ToList());
    }

    /// <summary>
    /// Logs the added shade count at debug level and each error message returned by the backend at
    /// error level, without throwing.
    /// </summary>
    private void LogDto(PosShadeCreationResponseDto responseDto1)
    {
        logger.DebugFormat("Added {0} shades.", responseDto1.AddedShades.Count);

        foreach (string errorMessage in responseDto1.ErrorMessages)
        {
            logger.Error(errorMessage);
        }
    }

    public async Task<bool> PushStandardsToNewCollectionAsync(IList<Guid> standardIds, string collectionName,
        CancellationToken ct = default)
    {
        IlluminantObserverDtoEnum rgbIllObs = await hubSettingService.GetRgbIlluminantObserverAsync(ct);

        IList<IlluminantObserverDtoEnum> defaultIllObs =
            await hubSettingService.GetIlluminantObserversForColorCoordinates(ct);

        MeasurementGeometryDtoEnum? measurementGeometry =
            await hubSettingService.GetDefaultSpectrumConditionSettingsValueAsync(ct);

        string? optionalPropertyTypeIdForSku = await GetOptionalPropertyTypeIdForSkuAsync(ct);

        // Excluded colors are dropped here and not reported to the caller; there is no empty
        // check, so an empty color list is still posted with the collection name.
        ColibriColorDto[] colibriColorDtos = (await fromColibriColorRepository.GetColorsForImportAsync(
                standardIds, measurementGeometry,
                defaultIllObs, rgbIllObs, optionalPropertyTypeIdForSku, ct)).Colors
            .Where(c => c.Item2)
            .Select(c => c.Item1)
            .ToArray();

        FromColibriColorNewCollectionDto dto =
            new(collectionName, hubMapper.Map(colibriColorDtos));

        // No collection id appears in this URL because the collection is created from the name in
        // the payload.
        string posShadeRetrievalInBulkUrl = ExternalUrlPosBackend + "/api/" +
                                            colibriPlatformProvider.GetPlatformId() +
                                            "/collections/push/shades";

        HttpResponseMessage response = await concernHttpClient.PostAsync(
            new Uri(posShadeRetrievalInBulkUrl),
            serializationService.Serialize(dto, serializerSettings),
            ct);

        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// The id may be null; it is passed unchanged to the repository's import query.
    /// </summary>
    private Task<string?> GetOptionalPropertyTypeIdForSkuAsync(CancellationToken ct)
    {
        return hubSettingService.GetShadeSkuPropertyTypeIdIfSetAsync(ct);
    }
}
