/*
 * Supplies fixed placeholder settings for both local settings interfaces. Each settings getter
 * returns a new default-constructed DTO without any I/O, and the connection getter returns null.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;

namespace Selratia.AspNet
{
    public class DummyServiceSettingsReadService : ILocalServiceSettingsReadService, ILocalConnectionStringSettingsReadService
    {
        public Task<SettingsServerSettingsDto> GetSettingOrNullAsync(bool forceReload, CancellationToken cancellationToken = default)
        {
            // forceReload is ignored, and each call builds a new instance, so callers never share
            // one object.
            return Task.FromResult(new SettingsServerSettingsDto());
        }

        public Task<JwtOptionsDto> GetJwtOptionsOrNullAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new JwtOptionsDto());
        }

        public Task<SpectroServerSettingsDto> GetSpectroServerSettingsAsync(CancellationToken ct = default)
        {
            return Task.FromResult(new SpectroServerSettingsDto());
        }

        public Task<WebMeasurementSettingsDto> GetWebMeasurementSettingsAsync(CancellationToken ct)
        {
            return Task.FromResult(new WebMeasurementSettingsDto());
        }

        public Task<IReadonlyColibriDbConnection?> GetDbConnectionOrNullAsync(CancellationToken dt = default)
        {
            // The explicit nullable type argument lets Task.FromResult produce the interface-typed
            // task from a null literal.
            return Task.FromResult<IReadonlyColibriDbConnection?>(null);
        }
    }
}
