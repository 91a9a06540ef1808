/*
 * Declares asynchronous health requests against a set of URLs for an application, with a timeout
 * in seconds, returning a list of monitoring statuses.
 */
using Selratia.Framework.Abstractions.HealthChecks;

namespace Selratia.Domain.Interfaces.Services;

public interface IHealthCheckService
{
    Task<List<MonitoringStatus>> PerformHealthStateRequestsAsync(string application, IEnumerable<string> urls,
        int timeoutSeconds);
}
