/*
 * Declares asynchronous reads of service settings: settings server values with an optional forced
 * reload and JWT options, both of which may be null, plus non-nullable spectro server and web
 * measurement settings.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Biz;

public interface ILocalServiceSettingsReadService
{
    Task<SettingsServerSettingsDto?> GetSettingOrNullAsync(bool forceReload, CancellationToken cancellationToken);
    Task<JwtOptionsDto?> GetJwtOptionsOrNullAsync(CancellationToken cancellationToken);

    Task<SpectroServerSettingsDto> GetSpectroServerSettingsAsync(CancellationToken ct);

    Task<WebMeasurementSettingsDto> GetWebMeasurementSettingsAsync(CancellationToken ct);
}
