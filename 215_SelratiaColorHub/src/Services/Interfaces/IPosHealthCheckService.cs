/*
 * Contract for health probes. Each single check takes a request URI and yields a MonitoringStatus,
 * and the two aggregate checks return arrays of them.
 */
namespace Selratia.ColorHub.Services.Interfaces;

using System.Threading.Tasks;
using Selratia.Framework.Abstractions.HealthChecks;

public interface IPosHealthCheckService
{
  Task<MonitoringStatus> GetPosVersion(string requestUri);
  Task<MonitoringStatus> PlatformSettingsServiceAvailable(string requestUri);
  Task<MonitoringStatus> MigrationVersion(string requestUri);
  Task<MonitoringStatus> DbVersion(string requestUri);
  Task<MonitoringStatus> DbAvailable(string requestUri);
  Task<MonitoringStatus[]> GetHealth(string metrics, string requestUri);
  /// <summary>
  /// Has the same signature as GetHealth and also returns an array of statuses.
  /// </summary>
  Task<MonitoringStatus[]> GetHealthWithoutPlatform(string metrics, string requestUri);
  Task<MonitoringStatus> Available(string requestUri);
}
