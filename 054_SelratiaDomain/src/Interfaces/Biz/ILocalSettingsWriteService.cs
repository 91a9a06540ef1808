/*
 * Declares asynchronous operations that each override one local setting and return a Task with no
 * result. Six of them take a read-only database connection and let the caller omit the
 * cancellation token. The rest take a JWT options DTO, a log level or a URL string, or in one case
 * no value at all, and they all require the token.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Abstractions.Logging;

namespace Selratia.Domain.Interfaces.Biz;

public interface ILocalSettingsWriteService
{
    /// <summary>
    /// The parameter is the read-only connection interface, so callers pass a connection without
    /// exposing any write side. The token is optional here, unlike in the JWT, log-level and URL
    /// overrides further down.
    /// </summary>
    Task OverrideDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
    Task OverrideColorHubDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
    Task OverrideBrandAndDesignDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
    Task OverrideMatchDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
    Task OverrideScientificEngineDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
    Task OverrideEvaluationDatabaseConnectionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
    Task OverrideJwtOptionsAsync(JwtOptionsDto jwtOptionsDto, CancellationToken cancellationToken);
    /// <summary>
    /// Unlike the other overrides, this takes no value argument, so whatever it writes cannot come
    /// from the caller.
    /// </summary>
    Task OverrideColorHubApplicationInsightKeyFromConfigAsync(CancellationToken cancellationToken);
    Task OverrideColorHubFrontendUrlAsync(string url, CancellationToken cancellationToken);
    Task OverrideColorHubBackendUrlAsync(string url, CancellationToken cancellationToken);
    Task OverrideBrandAndDesignFrontendUrlAsync(string url, CancellationToken cancellationToken);
    Task OverrideBrandAndDesignBackendUrlAsync(string url, CancellationToken cancellationToken);
    Task OverrideEvaluationFrontendUrlAsync(string url, CancellationToken cancellationToken);
    Task OverrideEvaluationBackendUrlAsync(string url, CancellationToken cancellationToken);
    Task OverrideColibriLoggingLevelAsync(ColibriLogLevel level, CancellationToken cancellationToken);
    Task OverridePlatformServicesBackendUrlAsync(string url, CancellationToken cancellationToken);
    Task OverridePlatformServicesFrontendUrlAsync(string url, CancellationToken cancellationToken);
}
