/*
 * Returns an array of monitoring statuses for the given metrics and request URI.
 */
using System.Threading.Tasks;
using Selratia.Framework.Abstractions.HealthChecks;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface IHealthService
{
    Task<MonitoringStatus[]> GetHealthAsync(string metrics, string requestUri);
}
