/*
 * Declares asynchronous health checks, each taking the same HealthCheckParameters and an optional
 * cancellation token and returning one MonitoringStatus. The checks are grouped by component: Bd,
 * ColorHub, ProduceProductionAssessment and Evaluation, followed by the settings server, the
 * spectro server and the platform service.
 */
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.HealthChecks;

namespace Selratia.Domain.Interfaces.Services
{
    public interface IHealthServiceColibriConcerns
    {
        /// <summary>
        /// The Bd group covers backend and frontend compatibility, the backend database version,
        /// the backend assembly version, the frontend version, and compatibility with Colibri.
        /// </summary>
        Task<MonitoringStatus> GetBdBackendFrontendCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetBdBackendDbVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetBdBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetBdFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetBdAndColibriCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default);
    
        /// <summary>
        /// The ColorHub group has the same five checks as the Bd group, in the same order.
        /// </summary>
        Task<MonitoringStatus> GetColorHubBackendFrontendCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetColorHubBackendDbVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetColorHubBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetColorHubFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetColorHubAndColibriCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default);


        /// <summary>
        /// ProduceProductionAssessment has only a frontend version check.
        /// </summary>
        Task<MonitoringStatus> GetProduceProductionAssessmentFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);


        /// <summary>
        /// Evaluation has no database-version or frontend-backend compatibility check, unlike the
        /// Bd and ColorHub groups.
        /// </summary>
        Task<MonitoringStatus> GetEvaluationFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetEvaluationBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetEvaluationBackendAndColibriCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default);
    
        /// <summary>
        /// The settings and spectro servers are each checked twice, once for availability and once
        /// for authorized access.
        /// </summary>
        Task<MonitoringStatus> GetSettingsServerAvailableAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetSettingsServerAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetSpectroServerAvailableAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetSpectroServerAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        /// <summary>
        /// PlatformService has an assembly version check and a compatibility check, plus the same
        /// availability and authorization pair.
        /// </summary>
        Task<MonitoringStatus> GetPlatformServiceBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetPlatformServiceBackendCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetPlatformServiceBackendAvailableAsync(HealthCheckParameters parameters, CancellationToken ct = default);
        Task<MonitoringStatus> GetPlatformServiceBackendAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct = default);
    }
}
