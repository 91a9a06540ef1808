/*
 * Drives an assessment job through its stages and packages the outcome for callers. ProcessAsync
 * advances a job step by step, creating it from a request, adding a target, adding or editing a
 * physical sample and calculating a prediction, each step chosen by which job interface the
 * current job implements. The detailed variants then add entity-opening, custom-property validity
 * and formulation-decimal information. CreatePhysicalToAssociate turns a measurement source into a
 * physical sample for a job after a permission check.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public abstract partial class AssessmentJobService:IAssessmentJobService
{
    public abstract Task<IAssessmentJobBase> FindAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    /// <summary>
    /// Each stage tests the job returned by the previous one, so a single call can go from a
    /// request all the way to a prediction when target and physical are supplied and each returned
    /// job implements the next interface; stages whose inputs are null are skipped.
    /// </summary>
    public async Task<IAssessmentJobBase> ProcessAsync(IAssessmentRequest? request, IAssessmentJobBase? job, IAssessmentTarget? target, IAssessmentPhysical? physical, IAssessmentCorrectionOptions? correctionOptions, CancellationToken ct = default)
    {
        if (job is null)
        {
            if (request is null)
            {
                // Neither an existing job nor a request to create one was given.
                throw new Exception("Either request or job must be defined");
            }

            job = await CreateAsync(request, ct);

        }
        if (job is IAssessmentJobStarter jobStarter && target is not null)
        {
            job = await AddTargetAsync(jobStarter, target, ct);

        }
        // A job with a target gets the physical added, while a completed job gets its physical
        // edited instead; the else keeps a job from going through both branches.
        if (job is IAssessmentJobWithTarget jobWithTarget && physical is not null)
        {
            job = await AddPhysicalAsync(jobWithTarget, physical, ct);
        }
        else if (job is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted jobCompleted && physical is not null)
        {
            job = await EditPhysicalAsync(jobCompleted, physical, ct);
        }

        // Runs whenever the job now has target and physical, even if this call supplied neither,
        // using correctionOptions as given.
        if (job is IAssessmentJobWithTargetAndPhysical jobWithTargetAndPhysical)
        {
            job = await CalculatePredictionAsync(jobWithTargetAndPhysical, correctionOptions, ct);
        }
        return job;
    }
    public virtual async Task<AssessmentProcessResult> ProcessDetailedAsync(IAssessmentRequest? request, IAssessmentJobBase? job, IAssessmentTarget? target, IAssessmentPhysical? physical, IAssessmentCorrectionOptions? correctionOptions, CancellationToken ct = default)
    {
        // The three lookups that follow run one after another, each keyed by the processed job's
        // identifier.
        var detailedJob = await ProcessAsync(request, job, target, physical, correctionOptions, ct);
        var (openingLink, entityOid) = await GetEntityOpeningInfoAsync(detailedJob.Identifier!, ct);
        var hasValidCustomProperties = await HasValidCustomPropertiesAsync(detailedJob.Identifier!, ct);
        var formulationDecimals = await GetFormulationDecimalsAsync(detailedJob.Identifier!, ct);
        return new AssessmentProcessResult(detailedJob, openingLink, entityOid, hasValidCustomProperties, formulationDecimals);
    }
    public virtual async Task<AssessmentProcessResult?> FindDetailedAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {        
        var detailedJob = await FindAsync(identifier, ct);
        // A job that cannot be found yields null instead of a result, and no further lookups are
        // made.
        if (detailedJob is null) return null;
        var (openingLink, entityOid) = await GetEntityOpeningInfoAsync(identifier, ct);
        var hasValidCustomProperties = await HasValidCustomPropertiesAsync(identifier, ct);
        var formulationDecimals = await GetFormulationDecimalsAsync(identifier, ct);
        return new AssessmentProcessResult(detailedJob, openingLink, entityOid, hasValidCustomProperties, formulationDecimals);
    }
    protected IAssessmentPhysical CreatePhysicalToAssociate(IAssessmentJobBase job, IAssessmentMeasurementSource measurementSource, CancellationToken ct)
    {
        // A completed job already has a sample, so measuring it again needs the edit-sample
        // permission; jobs at earlier stages skip this check.
        if (job is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted && !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permissions.Permission.ProductionAssessmentEditSampleAllowed))
        {
            throw new MeasurementNotAllowedException();
        }

        var spectralData = measurementSource.GetSpectralData(job);
        // Thickness comes from the job's own properties and the sample starts with no custom
        // properties; recipe components are passed as null below.
        var physicalProperties = new AssessmentPhysicalProperties(job.Properties.SampleThicknessInMm, Array.Empty<IAssessmentCustomProperty>());
        var measurement = new AssessmentMeasurement(spectralData);
        return CreatePhysical(physicalProperties, measurement, null, job.Properties.IlluminantObserver, ct);
    }
}
