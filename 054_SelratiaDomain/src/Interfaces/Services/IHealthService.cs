using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.HealthChecks;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Service for performing health checks on various system components.
/// This service executes health check strategies and returns their status.
/// </summary>
public interface IHealthService
{
    /// <summary>
    /// Executes all registered health checks and returns their status.
    /// </summary>
    /// <param name="parameters">Health check parameters required by all checks.</param>
    /// <returns>A list of monitoring status for all health checks.</returns>
    Task<IList<MonitoringStatus>> CheckAllAsync(HealthCheckParameters parameters);

    /// <summary>
    /// Executes a specific health check by metric name.
    /// </summary>
    /// <param name="metric">The name of the metric to check.</param>
    /// <param name="parameters">Health check parameters required by the check.</param>
    /// <returns>The monitoring status of the specific health check.</returns>
    Task<MonitoringStatus> CheckAsync(string metric, HealthCheckParameters parameters);
}
