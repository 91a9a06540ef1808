/*
 * Stands in for the beta service when it is inactive: every member returns an empty outcome
 * instead of doing work. Request creation yields null, processing completes at once with a null
 * result, configuration reads report every setting as unset, configuration writes discard their
 * input, the default port is -1 and no permissions are required. Callers therefore have to cope
 * with null CxF objects and null settings rather than expect real values.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.Permissions;

namespace Selratia.Services.BetaTestClient;

public class InactiveBetaService : IBetaService
{
    public CxF CreateCxfRequest(string jobId, string jobName, Sample targetSample,
        double targetSampleRelativeInkFilmThickness, Sample physicalSample, double physicalSampleRelativeInkFilmThickness,
        Substrate substrate, Recipe recipe)
    {
        // No request is built; callers get null whatever samples, ink film thicknesses, substrate
        // or recipe they pass.
        return null;
    }

    public Task<CxF> ProcessRequestAsync(CxF request, IProgress<ProgressInformation> progress,
        CancellationToken ct)
    {
        // Returns an already completed task, so awaiting callers continue synchronously; progress
        // is never reported and the token is never observed.
        return Task.FromResult((CxF)null);
    }

    public void GetFromConfig(out int? port, out string connectionString, out string colibriUserId,
        out string colibriEncryptedPassword,
        out string recipeSaveDestinationPathOverride, out string recipeSavePathSchemaOverride,
        out int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted,
        out double? deltaEPenaltyWeightingOverride, out double? batchAdditionPenaltyWeightingOverride,
        out double? metamerismPenaltyWeightingOverride)
    {
        // Every out parameter must be assigned before the method returns; null stands for a
        // setting that has no value.
        port = null;
        connectionString = null;
        colibriUserId = null;
        recipeSaveDestinationPathOverride = null;
        recipeSaveDestinationPathOverride = null;
        numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted = null;
        deltaEPenaltyWeightingOverride = null;
        batchAdditionPenaltyWeightingOverride = null;
        metamerismPenaltyWeightingOverride = null;
        colibriEncryptedPassword = null;
        recipeSavePathSchemaOverride = null;
    }

    public void SetInConfig(int? port, string connectionString, string colibriUserId, string colibriDecryptedPassword,
        string recipeSaveDestinationPathOverride, string recipeSavePathSchemaOverride,
        int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, double? deltaEPenaltyWeightingOverride,
        double? batchAdditionPenaltyWeightingOverride, double? metamerismPenaltyWeightingOverride)
    {
    }

    public int GetDefaultPort()
    {
        // A negative value lies outside the valid port range, so it cannot be mistaken for a real
        // listening port.
        return -1;
    }

    public Permission[] GetRequiredPermissions()
    {
        return [];
    }
}
