/*
 * Saves color measurements as batches under one target of a job and maintains those batches
 * afterwards. A live measurement is normalized and turned into color coordinates for each of the
 * job's illuminant/observer pairs, while an imported color arrives with its coordinates already
 * stored. Both save paths then resolve a name from the job's naming schema using the existing
 * batch count plus one and a local timestamp, evaluate pass/fail attributes on the measurement,
 * persist the batch, and read fresh pass/fail counters for the response. Delete and rename are
 * allowed only while the job is in Setup or Production. The service keeps no state of its own
 * between calls; everything goes through the injected repositories, queries and calculators.
 */
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Computation;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Helpers;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Common.Exceptions.Batches;
using Selvera.Evaluation.Common.Exceptions.Import;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Common.Helpers;
using Selvera.Evaluation.Domain.Interfaces.Queries;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
namespace Selvera.Evaluation.Application.Services;

public class BatchService : IBatchService
{
    private readonly IJobReadOnlyRepository _jobRepository;
    private readonly IBatchRepository _batchRepository;
    private readonly ICoordinateCalculator _coordinateCalculator;
    private readonly IAttributeEvaluator _attributeEvaluator;
    private readonly IImportedColorRepository _importedColorRepository;
    /// <summary>
    /// Queried after each save and after a delete, so the counters it returns already include or
    /// omit the changed batch.
    /// </summary>
    private readonly IJobPassFailQueries _jobPassFailQueries;
    private readonly ILogger<BatchService> _logger;

    public BatchService(
        IJobReadOnlyRepository jobRepository,
        IBatchRepository batchRepository,
        ICoordinateCalculator coordinateCalculator,
        IAttributeEvaluator attributeEvaluator,
        IImportedColorRepository importedColorRepository,
        IJobPassFailQueries jobPassFailQueries,
        ILogger<BatchService> logger)
    {
        _jobRepository = jobRepository;
        _batchRepository = batchRepository;
        _coordinateCalculator = coordinateCalculator;
        _attributeEvaluator = attributeEvaluator;
        _importedColorRepository = importedColorRepository;
        _jobPassFailQueries = jobPassFailQueries;
        _logger = logger;
    }

    /// <summary>
    /// Exactly one of SingleMeasurement or AveragedMeasurement must be set; if both or neither are
    /// set, InvalidMeasuredColorRequestException is thrown. The response carries the coordinates of
    /// the primary spectrum (white or SCI) only, plus the refreshed counters.
    /// </summary>
    public async Task<SaveBatchMeasurementResponseDto> SaveBatchMeasurementAsync(SaveBatchMeasurementRequestDto request, string utcTimeOffset,
        CancellationToken ct)
    {
        var job = await _jobRepository.GetEntityByIdAsync(request.JobId, false, ct)
                  ?? throw new JobNotFoundException(request.JobId);

        var target = job.GetTargetById(request.TargetId);
        // The same illuminant/observer list feeds every ComputeCoordinates call below, so the
        // primary, black and SCE coordinate sets cover the same pairs.
        var illuminantObservers = job.GetIlluminantObservers().AsReadOnly();

        // Build the effective measurement inputs from either a single (SCI, optional SCE) or an averaged measurement.
        double[] spectrumOverWhite;
        // A single measurement never fills the black spectrum, and the SCE spectrum is filled only
        // for D8SciSce geometry. The two are therefore never both set, which the branch at the
        // coordinate step relies on.
        double[]? spectrumOverBlack;
        double[]? spectrumOverSce = null;
        TorvadexFactsConditionDto condition;
        double? gloss60;
        double? surfaceTemperature;
        double? ambientTemperature;

        if (request.SingleMeasurement != null && request.AveragedMeasurement == null)
        {
            var single = request.SingleMeasurement;
            // The length check comes before the Spectra[0] access, so an empty array raises the
            // domain exception rather than an index error.
            if (single.Spectra.Length == 0)
                throw new EmptyMeasurementSpectrumException("SingleMeasurement.Spectra");
            spectrumOverWhite = single.Spectra[0];
            spectrumOverBlack = null;
            // For D8SciSce, Spectra[0] is taken as SCI and Spectra[1] as SCE. Fewer than two
            // spectra throws the same empty-spectrum exception, and any spectra after the second
            // are ignored.
            if (single.FactsCondition.GeometryType == TorvadexGeometryTypeEnum.D8SciSce)
            {
                if (single.Spectra.Length < 2)
                    throw new EmptyMeasurementSpectrumException("SingleMeasurement.Spectra");
                spectrumOverSce = single.Spectra[1];
            }
            condition = single.FactsCondition;
            gloss60 = single.Gloss60;
            surfaceTemperature = single.SurfaceTemperature;
            ambientTemperature = single.AmbientTemperature;
        }
        else if (request.AveragedMeasurement != null && request.SingleMeasurement == null)
        {
            var averaged = request.AveragedMeasurement;
            if (averaged.MeasuredSpectrumOverWhite.Length == 0)
                throw new EmptyMeasurementSpectrumException("AveragedMeasurement.MeasuredSpectrumOverWhite");
            spectrumOverWhite = averaged.MeasuredSpectrumOverWhite[0];
            // Only the first averaged black spectrum is used. A null or empty array leaves it
            // null, so no black coordinates are computed later.
            spectrumOverBlack = averaged.MeasuredSpectrumOverBlack is { Length: > 0 }
                ? averaged.MeasuredSpectrumOverBlack[0]
                : null;
            condition = averaged.FactsCondition;
            gloss60 = averaged.Gloss60;
            surfaceTemperature = null; // averaged input carries no per-sample temperatures
            ambientTemperature = null;
        }
        else
        {
            throw new InvalidMeasuredColorRequestException();
        }

        double[] equatedSpectrum;
        List<ImportedColorCoordinates> colorCoordinates;
        double[]? normalizedBlack = null;
        List<ImportedColorCoordinates>? colorCoordinatesOverBlack = null;
        double[]? normalizedSce = null;
        List<ImportedColorCoordinates>? colorCoordinatesOverSce = null;

        // In the SCI/SCE case the condition is copied with `with` twice, so each spectrum is
        // computed under its own single geometry: D8Sci for the first and D8Sce for the second.
        // The mapper still receives the original D8SciSce condition.
        if (spectrumOverSce != null)
        {
            equatedSpectrum = CoordinateCalculator.NormalizeSpectrum(spectrumOverWhite);
            colorCoordinates = _coordinateCalculator.ComputeCoordinates(
                equatedSpectrum, condition with { GeometryType = TorvadexGeometryTypeEnum.D8Sci }, illuminantObservers);
            normalizedSce = CoordinateCalculator.NormalizeSpectrum(spectrumOverSce);
            colorCoordinatesOverSce = _coordinateCalculator.ComputeCoordinates(
                normalizedSce, condition with { GeometryType = TorvadexGeometryTypeEnum.D8Sce }, illuminantObservers);
        }
        else
        {
            equatedSpectrum = CoordinateCalculator.NormalizeSpectrum(spectrumOverWhite);
            colorCoordinates = _coordinateCalculator.ComputeCoordinates(
                equatedSpectrum, condition, illuminantObservers);
            // Black coordinates exist only when the averaged input supplied a black spectrum.
            if (spectrumOverBlack != null)
            {
                normalizedBlack = CoordinateCalculator.NormalizeSpectrum(spectrumOverBlack);
                colorCoordinatesOverBlack = _coordinateCalculator.ComputeCoordinates(normalizedBlack, condition, illuminantObservers);
            }
        }

        // On a missing or unparsable offset the helper returns UTC time and sets the flag. The
        // timestamp is used only for name resolution.
        var utcTime = EvaluationHelpers.UtcToLocalTime(DateTime.UtcNow, utcTimeOffset, out var isUtcTimeFallback);
        if (isUtcTimeFallback)
            _logger.LogWarning("Missing or invalid UTC offset '{UtcTimeOffset}' provided. Falling back to UTC time.",
                utcTimeOffset);

        // The count is taken before the new batch is added, so count + 1 is the new batch's
        // sequence number; with 4 stored batches, the name is resolved with 5.
        var count = await _batchRepository.CountByJobIdAsync(job.Id, ct);
        var measurementSchemaValue = GetMeasurementSchemaName(job);
        var resolvedName = SchemaResolver.ResolveMeasurementNameSchema(
            measurementSchemaValue, job, target, count + 1, utcTime);

        // The SCI/SCE mapper is chosen only when both SCE results exist; otherwise the white/black
        // mapper is used, with black values possibly null.
        var batchMeasurement = normalizedSce != null && colorCoordinatesOverSce != null
            ? BatchMapper.FromSciSceMeasurement(
                job.Id,
                equatedSpectrum,
                normalizedSce,
                colorCoordinates,
                colorCoordinatesOverSce,
                condition,
                resolvedName,
                gloss60,
                surfaceTemperature,
                ambientTemperature)
            : BatchMapper.FromMeasurement(
                job.Id,
                equatedSpectrum,
                normalizedBlack,
                colorCoordinates,
                colorCoordinatesOverBlack,
                condition,
                resolvedName,
                gloss60,
                surfaceTemperature,
                ambientTemperature);

        // Verdicts are attached before persisting, so the stored batch already carries its
        // attribute results when the counters are queried.
        var evaluationOutcome = _attributeEvaluator.Evaluate(job, batchMeasurement);
        batchMeasurement.SetAttributeResults(evaluationOutcome.Results);

        // A live measurement has no external color id, hence null; imports pass their external id
        // instead.
        var batch = new Batch(job.Id, target.Id, batchMeasurement, null);
        await _batchRepository.AddEntityAsync(batch, ct);

        var counters = await _jobPassFailQueries.GetCountersAsync(job.Id, job.PassFailStrategy, ct);

        return new SaveBatchMeasurementResponseDto(
            batch.Id,
            BatchMapper.ToColorCoordinatesDtos(colorCoordinates),
            JobMapper.ToBatchCountersDto(counters));
    }

    /// <summary>
    /// Each requested imported color becomes its own batch, and the ids are not deduplicated. A
    /// missing id throws inside the loop before anything is persisted, because all batches are
    /// added together only after the loop finishes. An empty id list adds nothing and returns an
    /// empty id collection.
    /// </summary>
    public async Task<SaveBatchImportsResponseDto> SaveBatchImportsAsync(SaveBatchImportsRequestDto request, string utcTimeOffset,
        CancellationToken ct)
    {
        var job = await _jobRepository.GetEntityByIdAsync(request.JobId, false, ct)
                  ?? throw new JobNotFoundException(request.JobId);

        var target = job.GetTargetById(request.TargetId);

        var batches = new List<Batch>();
        var count = await _batchRepository.CountByJobIdAsync(job.Id, ct);
        var schemaName = GetMeasurementSchemaName(job);

        // Computed once, so every batch in the import shares the same timestamp in its name.
        var utcTime = EvaluationHelpers.UtcToLocalTime(DateTime.UtcNow, utcTimeOffset, out var isUtcTimeFallback);
        if (isUtcTimeFallback)
            _logger.LogWarning("Missing or invalid UTC offset '{UtcTimeOffset}' provided. Falling back to UTC time.",
                utcTimeOffset);

        foreach (var importedColorId in request.ImportColorIds)
        {
            var importedColor = await _importedColorRepository.GetByIdWithCoordinatesAsync(importedColorId, ct)
                                ?? throw new ImportedColorNotFoundException(importedColorId);

            var resolvedName =
                SchemaResolver.ResolveMeasurementNameSchema(schemaName, job, target, count + 1, utcTime);
            var batchMeasurement = BatchMapper.FromImportedColor(job.Id, importedColor, resolvedName);
            // Incremented per import so the names get consecutive numbers: with 2 stored batches
            // and 3 imports, names resolve with 3, 4 and 5.
            count++;

            var evaluationOutcome = _attributeEvaluator.Evaluate(job, batchMeasurement);
            batchMeasurement.SetAttributeResults(evaluationOutcome.Results);

            batches.Add(new Batch(job.Id, target.Id, batchMeasurement, importedColor.ExternalColorId));
        }

        await _batchRepository.AddEntitiesAsync(batches, ct);

        var counters = await _jobPassFailQueries.GetCountersAsync(job.Id, job.PassFailStrategy, ct);

        // The ids are returned in the same order as the request's import ids.
        var batchIds = new List<Guid>();
        batchIds.AddRange(batches.Select(s => s.Id));

        return new SaveBatchImportsResponseDto(new ReadOnlyCollection<Guid>(batchIds),
            JobMapper.ToBatchCountersDto(counters));
    }

    /// <summary>
    /// Re-evaluates every measurement of every batch in the job against the job as passed in,
    /// overwriting the stored results. A measurement whose evaluation reports a compute failure or
    /// throws keeps its previous results, and the rest still proceed.
    /// </summary>
    public async Task RecomputeAttributeResultsAsync(Job job, CancellationToken ct)
    {
        var batches = await _batchRepository.GetByJobIdAsync(job.Id, true, ct);
        foreach (var batch in batches)
        {
            foreach (var measurement in batch.Measurements)
            {
                try
                {
                    var outcome = _attributeEvaluator.Evaluate(job, measurement);
                    if (outcome.HadComputeFailure)
                    {
                        // Partial recompute would corrupt results; keep the previously stored set (staleness accepted).
                        _logger.LogWarning(
                            "Pass/fail attribute recompute hit a compute failure for at least one illuminant; leaving stored results stale. JobId={JobId}, BatchId={BatchId}",
                            job.Id, batch.Id);
                        continue;
                    }

                    measurement.SetAttributeResults(outcome.Results);
                }
                catch (Exception ex)
                {
                    // Tolerated: a single measurement's verdict failure must not break the whole recompute.
                    _logger.LogWarning(ex,
                        "Failed to recompute pass/fail attribute results for a measurement; leaving it stale. JobId={JobId}, BatchId={BatchId}",
                        job.Id, batch.Id);
                }
            }

            // Each batch is written back once after all its measurements are processed, even if
            // none of its results were replaced.
            await _batchRepository.UpdateEntityAsync(batch, ct);
        }
    }

    /// <summary>
    /// Sets or clears the excluded flag and returns the owning job id. Unlike delete and rename,
    /// there is no job-status check here.
    /// </summary>
    public async Task<Guid> ExcludeBatchAsync(Guid batchId, bool exclude, CancellationToken ct)
    {
        var batch = await _batchRepository.GetEntityByIdAsync(batchId, true, ct)
                    ?? throw new BatchNotFoundException(batchId);
        batch.SetExcluded(exclude);
        await _batchRepository.UpdateEntityAsync(batch, ct);
        return batch.JobId;
    }

    /// <summary>
    /// The job is loaded only to check its status, so a job in any status other than Setup or
    /// Production rejects the delete before anything is removed.
    /// </summary>
    public async Task<DeleteBatchResult> DeleteBatchAsync(Guid batchId, CancellationToken ct)
    {
        var batch = await _batchRepository.GetEntityByIdAsync(batchId, true, ct)
                    ?? throw new BatchNotFoundException(batchId);

        var job = await _jobRepository.GetEntityByIdAsync(batch.JobId, false, ct)
                  ?? throw new JobNotFoundException(batch.JobId);

        if (job.JobStatus is not (JobStatusEnum.Setup or JobStatusEnum.Production))
            throw new BatchDeleteNotAllowedForJobStatusException(batchId);

        await _batchRepository.RemoveEntityAsync(batch, ct);

        // Recompute counters after the delete.
        var counters = JobMapper.ToBatchCountersDto(await _jobPassFailQueries.GetCountersAsync(job.Id, job.PassFailStrategy, ct));
        // With no batches left, the last pass/fail status is cleared to null whatever the counters
        // query returned.
        if (counters.TotalBatches == 0)
            counters = counters with { LastBatchPassFailStatus = null };

        return new DeleteBatchResult(job.Id, counters);
    }

    /// <summary>
    /// Trims the name and validates it, so "  A1 " is stored as "A1". It returns Changed false
    /// without writing when nothing would change, and throws if another batch in the job already
    /// uses the name.
    /// </summary>
    public async Task<RenameBatchResult> RenameBatchAsync(Guid batchId, string name, CancellationToken ct)
    {
        var batch = await _batchRepository.GetEntityByIdAsync(batchId, true, ct)
                    ?? throw new BatchNotFoundException(batchId);

        var job = await _jobRepository.GetEntityByIdAsync(batch.JobId, false, ct)
                  ?? throw new JobNotFoundException(batch.JobId);

        if (job.JobStatus is not (JobStatusEnum.Setup or JobStatusEnum.Production))
            throw new BatchRenameNotAllowedForJobStatusException(batchId);

        var trimmedName = name.Trim();
        BatchNameRules.EnsureValid(trimmedName);

        // Rule B: renaming to the name the batch already carries is a no-op.
        if (batch.Measurements.All(m => m.Name == trimmedName))
            return new RenameBatchResult(batch.Id, job.Id, trimmedName, Changed: false);

        // Rule A: no other batch in the job may own this name.
        if (await _batchRepository.NameExistsInJobAsync(job.Id, trimmedName, batch.Id, ct))
            throw new BatchNameAlreadyExistsException(trimmedName);

        batch.Rename(trimmedName);
        await _batchRepository.UpdateEntityAsync(batch, ct);
        return new RenameBatchResult(batch.Id, job.Id, trimmedName, Changed: true);
    }

    /// <summary>
    /// A null, empty or whitespace-only schema falls back to the "&lt;Default&gt;" literal, which
    /// SchemaResolver then receives unchanged.
    /// </summary>
    private static string GetMeasurementSchemaName(Job job)
    {
        if (!string.IsNullOrWhiteSpace(job.SavingSettings.MeasurementNameSchema))
            return job.SavingSettings.MeasurementNameSchema;
        return "<Default>";
    }
}
