/*
 * Builds CxF requests from job, sample, substrate and recipe data, and processes them
 * asynchronously. It also reads and writes the service's configuration values and reports the
 * default port and the required permissions.
 */
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.Permissions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Domain.Interfaces.Services;

public interface IBetaService
{
    /// <summary>
    /// Each sample is paired with its own relative ink film thickness, and the recipe may be null.
    /// </summary>
    CxF CreateCxfRequest(string jobId, string jobName, Sample targetSample, double targetSampleRelativeInkFilmThickness,
        Sample physicalSample, double physicalSampleRelativeInkFilmThickness, Substrate substrate, Recipe? recipe);

    /// <summary>
    /// Progress is reported through the IProgress argument while the resulting CxF is produced.
    /// </summary>
    Task<CxF> ProcessRequestAsync(
        CxF request,
        IProgress<ProgressInformation> progress,
        CancellationToken ct);

    /// <summary>
    /// GetFromConfig and SetInConfig mirror each other, passing the same ten values in the same
    /// order. Any change to the configuration shape must keep the two in step.
    /// </summary>
    void GetFromConfig(out int? port, out string? connectionString, out string? colibriUserId, out string? colibriEncryptedPassword,
        out string? recipeSaveDestinationPathOverride, out string recipeSavePathSchemaOverride, out int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted,
        out double? deltaEPenaltyWeightingOverride, out double? batchAdditionPenaltyWeightingOverride, out double? metamerismPenaltyWeightingOverride);

    void SetInConfig(int? port, string? connectionString, string? colibriUserId, string? colibriEncryptedPassword,
        string? recipeSaveDestinationPathOverride, string? recipeSavePathSchemaOverride, int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted,
        double? deltaEPenaltyWeightingOverride, double? batchAdditionPenaltyWeightingOverride, double? metamerismPenaltyWeightingOverride);

    int GetDefaultPort();
    Permission[] GetRequiredPermissions();
}
