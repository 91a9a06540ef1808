/*
 * Declares asynchronous reads of hub settings: a default measurement geometry that may be null,
 * the closed assignment collection Guid, illuminant and observer choices for color coordinates and
 * RGB, the physical or predicted mode, and property type ids for shade SKU, recipe SKU and recipe
 * product, each of which may be null.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces;

public interface IHubSettingService
{
    Task<MeasurementGeometryDtoEnum?> GetDefaultSpectrumConditionSettingsValueAsync(CancellationToken ct = default);

    Task<Guid> GetClosedAssignmentCollectionOidAsync(CancellationToken ct = default);

    Task<string?> GetShadeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default);

    Task<IList<IlluminantObserverDtoEnum>> GetIlluminantObserversForColorCoordinates(CancellationToken ct = default);

    Task<IlluminantObserverDtoEnum> GetRgbIlluminantObserverAsync(CancellationToken ct = default);

    Task<string?> GetRecipeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default);
    Task<string?> GetRecipeProductPropertyTypeIdIfSetAsync(CancellationToken ct = default);
    Task<HubPhysicalOrPredictedMode> GetHubPhysicalOrPredictedModeAsync(CancellationToken ct = default);
}
