namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Defines methods for job-based production assessment operations.
/// </summary>
public interface IAssessmentJobService
{
    /// <summary>
    /// Finds an assessment job based on the provided identifier.
    /// </summary>
    /// <param name="identifier">The assessment identifier used to locate the job.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The assessment job if found; otherwise null.</returns>
    Task<IAssessmentJobBase?> FindAsync(IAssessmentIdentifier identifier, CancellationToken ct);

    /// <summary>
    /// Creates and initializes a new assessment job asynchronously.
    /// </summary>
    /// <param name="request">The request information for the assessment.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The created assessment job.</returns>
    /// <exception cref="ArgumentNullException">request</exception>
    Task<IAssessmentJobBase?> CreateAsync(IAssessmentRequest request, CancellationToken ct);

    /// <summary>
    /// Processes an assessment job asynchronously.
    /// </summary>
    /// <param name="request">The request information associated with the assessment job.</param>
    /// <param name="job">The assessment job to process.</param>
    /// <param name="target">The target definition to evaluate against.</param>
    /// <param name="physical">The physical sample data to evaluate.</param>
    /// <param name="correctionOptions">Options controlling how corrections are applied during evaluation.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The processed assessment job.</returns>
    Task<IAssessmentJobBase> ProcessAsync(IAssessmentRequest request, IAssessmentJobBase job, IAssessmentTarget target, IAssessmentPhysical physical, IAssessmentCorrectionOptions correctionOptions, CancellationToken ct);

    /// <summary>
    /// Processes an assessment job and returns detailed information including sample evaluations.
    /// </summary>
    /// <param name="request">The request information associated with the assessment job.</param>
    /// <param name="job">The assessment job to process.</param>
    /// <param name="target">The target definition to evaluate against.</param>
    /// <param name="physical">The physical sample data to evaluate.</param>
    /// <param name="correctionOptions">Options controlling how corrections are applied during evaluation.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A process result containing the job as well as sample evaluations.</returns>
    Task<AssessmentProcessResult> ProcessDetailedAsync(IAssessmentRequest request, IAssessmentJobBase job, IAssessmentTarget target, IAssessmentPhysical physical, IAssessmentCorrectionOptions correctionOptions, CancellationToken ct = default);

    /// <summary>
    /// Finds an assessment job and returns detailed information including sample evaluations.
    /// </summary>
    /// <param name="identifier">The assessment identifier used to locate the job.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A process result containing the job as well as sample evaluations.</returns>
    Task<AssessmentProcessResult?> FindDetailedAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);

    /// <summary>
    /// Associates a measurement (e.g., aquisition spectra) to an existing assessment job and persists the changes.
    /// </summary>
    /// <param name="identifier">The assessment identifier.</param>
    /// <param name="measurementSource">The measurement source providing the spectral data.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>The detailed process result including job and sample evaluations.</returns>
    Task<AssessmentProcessResult> AssociateMeasurementAsync(IAssessmentIdentifier identifier, IAssessmentMeasurementSource measurementSource, CancellationToken ct = default);

    /// <summary>
    /// Creates a target definition.
    /// </summary>
    /// <param name="targetProperties">The target properties.</param>
    /// <param name="measurement">The spectral data.</param>
    /// <param name="illuminantObserverEnum">The illuminant/observer combination used for target.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The created target.</returns>
    IAssessmentTarget CreateTarget(IAssessmentTargetProperties targetProperties, IAssessmentMeasurement measurement, IlluminantObserverEnum illuminantObserverEnum, CancellationToken ct);

    /// <summary>
    /// Adds a target definition to the assessment job asynchronously.
    /// </summary>
    /// <param name="jobStarter">The job starter.</param>
    /// <param name="target">The target definition.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The updated assessment job.</returns>
    Task<IAssessmentJobBase> AddTargetAsync(IAssessmentJobStarter jobStarter, IAssessmentTarget target, CancellationToken ct);

    /// <summary>
    /// Adds target measurement information to the assessment job asynchronously.
    /// </summary>
    /// <param name="jobWithNoTargetMeasurement">The job with no target measurement yet.</param>
    /// <param name="measurement">The measurement data.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The updated assessment job.</returns>
    Task<IAssessmentJobBase> AddTargetMeasurementAsync(IAssessmentJobWithNoTargetMeasurement jobWithNoTargetMeasurement, IAssessmentMeasurement measurement, CancellationToken ct);

    /// <summary>
    /// Creates a physical definition. This can be later added to a job using <see cref="AddPhysicalAsync(IAssessmentJobWithTarget,IAssessmentPhysical,CancellationToken)"/>
    /// </summary>
    /// <param name="physicalProperties">The properties of the physical.</param>
    /// <param name="measurement">The spectral data.</param>
    /// <param name="optionalRecipeComponents">The optional recipe components corresponding to the physical data.</param>
    /// <param name="illuminantObserver">The illuminant/observer combination used for measurement, e.g. D65 10.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The created physical definition.</returns>
    IAssessmentPhysical CreatePhysical(IAssessmentPhysicalProperties physicalProperties, IAssessmentMeasurement measurement, IAssessmentRecipeComponents? optionalRecipeComponents, IlluminantObserverEnum illuminantObserver, CancellationToken ct = default);

    /// <summary>
    /// Adds a physical definition to the assessment job asynchronously.
    /// </summary>
    /// <param name="assessmentJobWithTarget">The assessment job that is at least on target stage.</param>
    /// <param name="physical">The physical base that should be measured.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The updated assessment job.</returns>
    Task<IAssessmentJobBase> AddPhysicalAsync(IAssessmentJobWithTarget assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct);

    /// <summary>
    /// Edits the physical definition of an existing assessment job asynchronously.
    /// </summary>
    /// <param name="assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted">The assessment job that should be updated.</param>
    /// <param name="physical">The new physical definition.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The updated assessment job.</returns>
    Task<IAssessmentJobBase> EditPhysicalAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, IAssessmentPhysical physical, CancellationToken ct = default);

    /// <summary>
    /// Calculates the prediction asynchronously.
    /// </summary>
    /// <param name="assessmentJobWithTargetAndPhysical">The assessment job that should be predicted.</param>
    /// <param name="correctionOptionsOverride">Options controlling how corrections are applied.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The job updated with the prediction.</returns>
    Task<IAssessmentJobBase> CalculatePredictionAsync(IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical, IAssessmentCorrectionOptions? correctionOptionsOverride, CancellationToken ct);

    /// <summary>
    /// Gets the domain entity for the provided identifier asynchronously.
    /// </summary>
    /// <param name="identifier">The assessment identifier.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The domain entity.</returns>
    Task<object?> GetEntityAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);

    /// <summary>
    /// Gets the domain entity info for the provided identifier asynchronously.
    /// </summary>
    /// <param name="identifier">The assessment identifier.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The domain entity info.</returns>
    Task<(string Category, Guid Oid)> GetEntityOpeningInfoAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);

    /// <summary>
    /// Gets the number of decimals used by the formulation for concentration display.
    /// </summary>
    Task<int?> GetFormulationDecimalsAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    /// <summary>
    /// Approves the predicted assessment asynchronously.
    /// </summary>
    /// <param name="assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted">The assessment job that should be approved.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>the asynchronous task</returns>
    Task ApproveWithCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, CancellationToken ct);

    /// <summary>
    /// Approves the physical as is, without the given correction asynchronously.
    /// </summary>
    /// <param name="assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted">The assessment job that should be approved.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>the asynchronous task</returns>
    Task ApproveWithoutCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, CancellationToken ct);

    /// <summary>
    /// Refreshes the assessment job with latest data asynchronously.
    /// </summary>
    /// <param name="assessmentJob">The assessment job that should be refreshed.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>the updated job</returns>
    Task<IAssessmentJobBase> RefreshAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob, CancellationToken ct);

    /// <summary>
    /// Updates the assessment job custom properties with the provided ones and then updates the database with all of the custom properties.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    /// <param name="newCustomProperties">The new custom properties.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>the asynchronous task</returns>
    Task UpdateAndSaveCustomPropertiesAsync(IAssessmentIdentifier identifier, IEnumerable<AssessmentCustomPropertyUpd> newCustomProperties, CancellationToken ct);

    /// <summary>
    /// Gets a value indicating whether the assessment request has valid custom properties or not asynchronously.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>true if valid, otherwise false</returns>
    Task<bool> HasValidCustomPropertiesAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);

    /// <summary>
    /// Gets target custom properties for the request asynchronously.
    /// </summary>
    /// <param name="request">The assessment request.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>List of target custom properties for the request group enhanced with request group custom properties.</returns>
    Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetTargetCustomPropertiesAsync(IAssessmentRequest request, CancellationToken ct);

    /// <summary>
    /// Gets sample custom properties for the request asynchronously.
    /// </summary>
    /// <param name="request">The assessment request.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>List of sample custom properties for the request group enhanced with request group custom properties.</returns>
    Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetSampleCustomPropertiesAsync(IAssessmentRequest request, CancellationToken ct);
}
