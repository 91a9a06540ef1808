/*
 * Declares a synchronous lookup of JwtOptionsDto for a platform, taking a forceLoad flag and a
 * cancellation token.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;

namespace Selratia.Domain.Interfaces.Services;

public interface IColibriRichClientJwtService
{
    JwtOptionsDto GetJwtSettingsFromConfigFileOrDefault(
        string platform,
        bool forceLoad,
        CancellationToken ct = default);
}
