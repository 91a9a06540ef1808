using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;
using Selratia.ImportExportTools.Infrastructure.Spectramagic;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Common.Exceptions;
using Selvera.Evaluation.Common.Exceptions.Import;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System.Transactions;

namespace Selvera.Evaluation.Application.Services
{
    /// <summary>
    /// Application service for importing color data from external files into the Selvera Evaluation system.
    /// </summary>
    /// <param name="importedColorRepository">Repository for persisting imported colors.</param>
    /// <param name="jobRepository">read only repository for job data used to retrieve illuminants for color computation.</param>
    /// <param name="qtxStreamReader">Reader for parsing QTX format files.</param>
    /// <param name="cxf3StreamReader">Reader for parsing CXF3 format files.</param>
    /// <param name="cxf3Reader">CXF3 reader used to extract and process data from parsed CxF files.</param>
    /// <param name="coordinateCalculator">Calculator for computing color coordinates (LAB, LCh, etc.).</param>
    /// <param name="attributeEvaluator">Evaluator for computing color attributes.</param>
    /// <param name="logger">Logger for diagnostics and error reporting.</param>
    public class ImportService(
        IImportedColorRepository importedColorRepository,
        IJobReadOnlyRepository jobRepository,
        IQtxStreamReader qtxStreamReader,
        ICxF3StreamReader cxf3StreamReader,
        ICxF3Reader cxf3Reader,
        ICoordinateCalculator coordinateCalculator,
        IAttributeEvaluator attributeEvaluator,
        ILogger<ImportService> logger) : IImportService
    {
        private readonly IImportedColorRepository _importedColorRepository = importedColorRepository;
        private readonly IJobReadOnlyRepository _jobRepository = jobRepository;
        private readonly IQtxStreamReader _qtxStreamReader = qtxStreamReader;
        private readonly ICxF3StreamReader _cxf3StreamReader = cxf3StreamReader;
        private readonly ICxF3Reader _cxf3Reader = cxf3Reader;
        private readonly ICoordinateCalculator _coordinateCalculator = coordinateCalculator;
        private readonly IAttributeEvaluator _attributeEvaluator = attributeEvaluator;
        private readonly ILogger<ImportService> _logger = logger;

        /// <summary>
        /// Read committed isolation is shared by every import scope, so all three formats lock and
        /// read the same way.
        /// </summary>
        private static readonly TransactionOptions ReadCommittedTransactionOptions = new() { IsolationLevel = IsolationLevel.ReadCommitted };

        private static TransactionScope CreateReadCommittedTransaction()
        {
            // Async flow must stay enabled because the scope spans awaits. Without it, the ambient
            // transaction does not follow the continuations, and the deletes and saves would run
            // outside it. With Required, the scope joins a transaction the caller already has open
            // instead of starting its own.
            return new TransactionScope(
                TransactionScopeOption.Required,
                ReadCommittedTransactionOptions,
                TransactionScopeAsyncFlowOption.Enabled);
        }

        /// <summary>
        /// Imports color data from a file based on its extension.
        /// Supports QTX, CXF and MES formats.
        /// </summary>
        /// <param name="jobId">The unique identifier of the job.</param>
        /// <param name="fileId">The unique identifier of the file being imported.</param>
        /// <param name="fileName">The original file name with extension.</param>
        /// <param name="stream">The file content stream.</param>
        /// <param name="importType">Controls which color types are imported (Standards, Batches, or both). Default is StandardsOnly.</param>
        /// <param name="targetId">Optional target color ID used for batch evaluation. When null, the job's earliest target is used.</param>
        /// <param name="batchImport">Whether this is a batch import. When true, each imported color is evaluated against the target's tolerances.</param>
        /// <param name="ct">Cancellation token for async operations.</param>
        /// <returns>An ImportResponseDto containing the imported file ID and list of imported color summaries.</returns>
        /// <exception cref="UnsupportedFileFormatException">Thrown when file extension is not supported.</exception>
        public Task<ImportResponseDto> ImportAsync(
            Guid jobId,
            Guid fileId,
            string fileName,
            Stream stream,
            ImportTypeEnum importType = ImportTypeEnum.StandardsOnly,
            Guid? targetId = null,
            bool batchImport = false,
            CancellationToken ct = default)
        {
            // The extension is lowercased, so ".QTX" and ".qtx" both match. A name with no
            // extension gives an empty string and falls to the unsupported-format case. This
            // method is not async, so that exception is thrown directly to the caller rather than
            // returned in a faulted task.
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            return ext switch
            {
                ".qtx" => ImportQtxAsync(jobId, fileId, fileName, stream, importType, targetId, batchImport, ct),
                ".cxf" => ImportCxfAsync(jobId, fileId, fileName, stream, targetId, batchImport, ct),
                ".mes" => ImportMesAsync(jobId, fileId, fileName, stream, targetId, batchImport, ct),
                _ => throw new UnsupportedFileFormatException(ext)
            };
        }

        /// <summary>
        /// Imports color data from a QTX file and persists it to the database.
        /// </summary>
        /// <param name="jobId">The unique identifier of the job.</param>
        /// <param name="fileId">The unique identifier of the file being imported.</param>
        /// <param name="fileName">The original file name.</param>
        /// <param name="stream">The file content stream.</param>
        /// <param name="importType">Controls which color types are imported (Standards, Batches, or both). Default is StandardsOnly.</param>
        /// <param name="targetId">Optional target color ID used for batch evaluation. When null, the job's earliest target is used.</param>
        /// <param name="batchImport">Whether this is a batch import. When true, each imported color is evaluated against the target's tolerances.</param>
        /// <param name="ct">Cancellation token for async operations.</param>
        /// <returns>An ImportResponseDto containing the imported file ID and list of imported color summaries.</returns>
        /// <exception cref="ImportParserErrorException">Thrown when parsing fails.</exception>
        public async Task<ImportResponseDto> ImportQtxAsync(
            Guid jobId,
            Guid fileId,
            string fileName,
            Stream stream,
            ImportTypeEnum importType = ImportTypeEnum.StandardsOnly,
            Guid? targetId = null,
            bool batchImport = false,
            CancellationToken ct = default)
        {
            _logger.LogDebug("Processing QTX import. JobId={JobId}, FileId={FileId}, FileName={FileName}", jobId, fileId, fileName);

            try
            {
                using TransactionScope transaction = CreateReadCommittedTransaction();

                // The job is loaded inside the scope so that a missing job fails before the stream
                // is parsed.
                Job job = await _jobRepository.GetEntityByIdAsync(jobId, ct) ?? throw new JobNotFoundException(jobId);
                // The illuminants are resolved before parsing. A job without illuminant observers
                // fails without reading the file.
                IReadOnlyList<Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum> illuminants = GetIlluminants(job);

                var qtxResult = await _qtxStreamReader.ReadFromStream(stream);

                // With StandardsAndBatches, all standards come first, then all batches. Each batch
                // carries its parent standard's ColorId as a string, and standards carry null. The
                // reader result is enumerated twice in that case.
                IEnumerable<(Selratia.ImportExportTools.Abstractions.Dtos.Qtx.QtxColorDto dto, string? stdColorId)> qtxColors = importType switch
                {
                    ImportTypeEnum.StandardsOnly => qtxResult.Select(s => (dto: (Selratia.ImportExportTools.Abstractions.Dtos.Qtx.QtxColorDto)s, stdColorId: (string?)null)),
                    ImportTypeEnum.BatchesOnly => qtxResult.SelectMany(s => s.Batches.Select(b => (dto: (Selratia.ImportExportTools.Abstractions.Dtos.Qtx.QtxColorDto)b, stdColorId: (string?)s.ColorId.ToString()))),
                    ImportTypeEnum.StandardsAndBatches => qtxResult.Select(s => (dto: (Selratia.ImportExportTools.Abstractions.Dtos.Qtx.QtxColorDto)s, stdColorId: (string?)null))
                        .Concat(qtxResult.SelectMany(s => s.Batches.Select(b => (dto: (Selratia.ImportExportTools.Abstractions.Dtos.Qtx.QtxColorDto)b, stdColorId: (string?)s.ColorId.ToString())))),
                    _ => throw new ArgumentOutOfRangeException(nameof(importType))
                };

                // ToList materialises the lazy query once. This matters because the colors are
                // counted, deleted by external id, saved, evaluated and mapped to the response.
                var colors = qtxColors
                    .Select(r => ImportedColorMapper.FromQtxDto(r.dto, jobId, fileId, r.stdColorId, illuminants, _coordinateCalculator))
                    .ToList();

                // An empty result throws before anything is deleted, so an empty file never wipes
                // an earlier import. The exception is a domain exception and reaches the caller
                // unwrapped.
                if (colors.Count == 0)
                {
                    throw new NoColorsImportedException();
                }

                // The file's earlier colors are deleted, then colors with the same external ids,
                // then the new set is saved, all in one scope. If any step throws before Complete,
                // disposing the scope rolls back all three, so the previous import survives.
                await _importedColorRepository.DeleteByFileIdAsync(fileId, ct);
                // This runs only for QTX. It removes colors with these external ids even when
                // another file imported them, so re-importing a color moves it to this file
                // instead of duplicating it.
                await _importedColorRepository.DeleteByExternalColorIdsAsync(colors.Select(c => c.ExternalColorId), ct);
                await _importedColorRepository.BulkSaveAsync(colors, ct);

                // Complete only marks the scope; the commit happens when the using scope is
                // disposed at the end of the try block. Batch evaluation runs after this point. If
                // evaluation throws, the saved colors are still committed and the caller still
                // gets an error.
                transaction.Complete();

                var passFailByColorId = EvaluateBatchImport(job, colors, targetId, batchImport, ct);

                _logger.LogInformation(
                    "QTX import complete. JobId={JobId}, FileId={FileId}, FileName={FileName}, Count={Count}",
                    jobId, fileId, fileName, colors.Count);

                return new ImportResponseDto(
                    fileId,
                    [
                        .. colors.Select(c => ImportedColorMapper.ToSummaryDto(job, c, passFailByColorId.GetValueOrDefault(c.Id))),
                    ]);
            }
            catch (Exception ex) when (ex is not DomainException)
            {
                _logger.LogError(ex, "Error during QTX import. JobId={JobId}, FileId={FileId}, FileName={FileName}", jobId, fileId, fileName);
                throw new ImportParserErrorException(ex);
            }
        }

        /// <summary>
        /// Imports color data from a CXF file and persists it to the database.
        /// CXF files always import both standards and batches together.
        /// </summary>
        /// <param name="jobId">The unique identifier of the job.</param>
        /// <param name="fileId">The unique identifier of the file being imported.</param>
        /// <param name="fileName">The original file name.</param>
        /// <param name="stream">The file content stream.</param>
        /// <param name="targetId">Optional target color ID used for batch evaluation. When null, the job's earliest target is used.</param>
        /// <param name="batchImport">Whether this is a batch import. When true, each imported color is evaluated against the target's tolerances.</param>
        /// <param name="ct">Cancellation token for async operations.</param>
        /// <returns>An ImportResponseDto containing the imported file ID and list of imported color summaries.</returns>
        /// <exception cref="ImportParserErrorException">Thrown when parsing fails.</exception>
        public async Task<ImportResponseDto> ImportCxfAsync(
            Guid jobId,
            Guid fileId,
            string fileName,
            Stream stream,
            Guid? targetId = null,
            bool batchImport = false,
            CancellationToken ct = default)
        {
            _logger.LogDebug("Processing CXF import. JobId={JobId}, FileId={FileId}, FileName={FileName}", jobId, fileId, fileName);

            try
            {
                using TransactionScope transaction = CreateReadCommittedTransaction();

                Job job = await _jobRepository.GetEntityByIdAsync(jobId, ct) ?? throw new JobNotFoundException(jobId);
                IReadOnlyList<Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum> illuminants = GetIlluminants(job);

                var cxfResult = _cxf3StreamReader.ReadFromStream(stream);
                // The null second argument is passed to ReadSamples unchanged. Every measurement
                // of every sample becomes its own imported color.
                var cxfSamples = _cxf3Reader.ReadSamples(cxfResult, null);

                var colors = cxfSamples.Samples
                    .SelectMany(batch => batch.Measurements.Select(measurement =>
                        ImportedColorMapper.FromCxfDto(batch, measurement, jobId, fileId, illuminants, _coordinateCalculator)))
                    .ToList();

                if (colors.Count == 0)
                {
                    throw new NoColorsImportedException();
                }

                await _importedColorRepository.DeleteByFileIdAsync(fileId, ct);
                await _importedColorRepository.BulkSaveAsync(colors, ct);

                transaction.Complete();

                var passFailByColorId = EvaluateBatchImport(job, colors, targetId, batchImport, ct);

                _logger.LogInformation(
                    "CXF import complete. JobId={JobId}, FileId={FileId}, FileName={FileName}, Count={Count}",
                    jobId, fileId, fileName, colors.Count);

                return new ImportResponseDto(
                    fileId,
                    [
                        .. colors.Select(c => ImportedColorMapper.ToSummaryDto(job, c, passFailByColorId.GetValueOrDefault(c.Id))),
                    ]);
            }
            catch (Exception ex) when (ex is not DomainException)
            {
                _logger.LogError(ex, "Error during CXF import. JobId={JobId}, FileId={FileId}, FileName={FileName}", jobId, fileId, fileName);
                throw new ImportParserErrorException(ex);
            }
        }

        /// <summary>
        /// Imports color data from an MES file and persists it to the database.
        /// MES files always import both standards and batches together.
        /// </summary>
        /// <param name="jobId">The unique identifier of the job.</param>
        /// <param name="fileId">The unique identifier of the file being imported.</param>
        /// <param name="fileName">The original file name.</param>
        /// <param name="stream">The file content stream.</param>
        /// <param name="targetId">Optional target color ID used for batch evaluation. When null, the job's earliest target is used.</param>
        /// <param name="batchImport">Whether this is a batch import. When true, each imported color is evaluated against the target's tolerances.</param>
        /// <param name="ct">Cancellation token for async operations.</param>
        /// <returns>An ImportResponseDto containing the imported file ID and list of imported color summaries.</returns>
        /// <exception cref="ImportParserErrorException">Thrown when parsing fails.</exception>
        public async Task<ImportResponseDto> ImportMesAsync(
            Guid jobId,
            Guid fileId,
            string fileName,
            Stream stream,
            Guid? targetId = null,
            bool batchImport = false,
            CancellationToken ct = default)
        {
            _logger.LogDebug("Processing MES import. JobId={JobId}, FileId={FileId}, FileName={FileName}", jobId, fileId, fileName);

            try
            {
                using TransactionScope transaction = CreateReadCommittedTransaction();

                Job job = await _jobRepository.GetEntityByIdAsync(jobId, ct) ?? throw new JobNotFoundException(jobId);
                IReadOnlyList<Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum> illuminants = GetIlluminants(job);

                SmnxFile smnxFile = SmnxReader.Import(stream);

                // Only entries with color data holding more than one reflectance or transmission
                // value are imported. Others are skipped silently. If every entry is skipped, the
                // empty check below throws.
                var colors = smnxFile.SmnxListSection.TargetBaseDataList
                    .Where(t => t.ColorData?.RefTraValues is { Length: > 1 })
                    .Select(t => ImportedColorMapper.FromSmnxBaseData(t, jobId, fileId, illuminants, _coordinateCalculator, null))
                    .ToList();

                if (colors.Count == 0)
                {
                    throw new NoColorsImportedException();
                }

                await _importedColorRepository.DeleteByFileIdAsync(fileId, ct);
                await _importedColorRepository.BulkSaveAsync(colors, ct);

                transaction.Complete();

                var passFailByColorId = EvaluateBatchImport(job, colors, targetId, batchImport, ct);

                _logger.LogInformation(
                    "MES import complete. JobId={JobId}, FileId={FileId}, FileName={FileName}, Count={Count}",
                    jobId, fileId, fileName, colors.Count);

                return new ImportResponseDto(
                    fileId,
                    [
                        .. colors.Select(c => ImportedColorMapper.ToSummaryDto(job, c, passFailByColorId.GetValueOrDefault(c.Id))),
                    ]);
            }
            catch (Exception ex) when (ex is not DomainException)
            {
                _logger.LogError(ex, "Error during MES import. JobId={JobId}, FileId={FileId}, FileName={FileName}", jobId, fileId, fileName);
                throw new ImportParserErrorException(ex);
            }
        }

        /// <summary>
        /// This returns an empty map when batchImport is false. Callers then use GetValueOrDefault,
        /// so every summary gets the default PassFailStatusEnum value.
        /// </summary>
        private Dictionary<Guid, PassFailStatusEnum> EvaluateBatchImport(
            Job job,
            List<Domain.Models.ImportedColorAggregate.ImportedColor> colors,
            Guid? targetId,
            bool batchImport,
            CancellationToken ct)
        {
            Dictionary<Guid, PassFailStatusEnum> passFailByColorId = [];
            if (!batchImport)
            {
                return passFailByColorId;
            }

            // The target and limits are resolved once before the loop. If the job has no targets,
            // this throws before any color is evaluated, even though the colors are already
            // committed.
            var (target, limits) = ResolveBatchEvaluationContext(job, targetId);
            foreach (var color in colors)
            {
                // Each imported color is evaluated as a batch measurement of this job, with an
                // empty string for the third argument.
                BatchMeasurement batch = BatchMapper.FromImportedColor(job.Id, color, string.Empty);
                var evaluation = _attributeEvaluator.Evaluate(target, limits, batch);
                passFailByColorId[color.Id] = evaluation.ToPassFailStatus();
                // Cancellation is checked after each color, so at least the first color is always
                // evaluated once the loop starts.
                ct.ThrowIfCancellationRequested();
            }

            return passFailByColorId;
        }

        internal static (TargetColor Target, List<ToleranceIlluminantLimit> Limits) ResolveBatchEvaluationContext(
            Job job,
            Guid? targetId)
        {
            // The ?? applies only to the fallback branch. An explicit targetId is resolved
            // entirely by GetTargetById. Without one, the earliest target is chosen, with ties
            // broken by Id so the choice is stable. For example, two targets created at the same
            // moment always resolve to the one with the smaller Id.
            TargetColor target = targetId.HasValue
                ? job.GetTargetById(targetId.Value)
                : job.Targets
                    .OrderBy(t => t.CreationDate)
                    .ThenBy(t => t.Id)
                    .FirstOrDefault() ?? throw new JobHasNoTargetStandardException(job.Id);

            // Job tolerances are used when the job overrides target limits, or when the target has
            // none of its own. Otherwise the target's tolerances are used.
            List<ToleranceIlluminantLimit> limits = job.JobLimitsOverrideTargetLimits || target.Tolerances.Count == 0
                ? job.Tolerances
                : target.Tolerances;

            return (target, limits);
        }

        /// <summary>
        /// Deletes all imported colors associated with the specified file.
        /// </summary>
        /// <param name="fileId">The unique identifier of the file whose colors should be deleted.</param>
        /// <param name="ct">Cancellation token for async operations.</param>
        public async Task DeleteColorsByFileIdAsync(Guid fileId, CancellationToken ct = default)
        {
            _logger.LogInformation("Deleting imported colors by FileId={FileId}", fileId);
            // This runs without a transaction scope of its own, but joins any ambient transaction
            // the caller has open.
            await _importedColorRepository.DeleteByFileIdAsync(fileId, ct);
        }

        /// <summary>
        /// Deletes all imported colors associated with the specified job.
        /// </summary>
        /// <param name="jobId">The unique identifier of the job whose colors should be deleted.</param>
        /// <param name="ct">Cancellation token for async operations.</param>
        public async Task DeleteColorsByJobIdAsync(Guid jobId, CancellationToken ct = default)
        {
            _logger.LogInformation("Deleting imported colors by JobId={JobId}", jobId);
            await _importedColorRepository.DeleteByJobIdAsync(jobId, ct);
        }

        /// <summary>
        /// Retrieves detailed information about an imported color, including coordinates and batch evaluation data.
        /// </summary>
        /// <param name="importedColorId">The unique identifier of the imported color.</param>
        /// <param name="jobId">The unique identifier of the job.</param>
        /// <param name="ct">Cancellation token for async operations.</param>
        /// <returns>A GetColorDetailResponseDto with comprehensive color and evaluation data.</returns>
        /// <exception cref="ImportedColorNotFoundException">Thrown when the color does not exist.</exception>
        /// <exception cref="JobNotFoundException">Thrown when the job does not exist.</exception>
        public async Task<GetColorDetailResponseDto?> GetColorDetailAsync(
            Guid importedColorId,
            Guid jobId,
            CancellationToken ct = default)
        {
            var color = await _importedColorRepository.GetByIdWithCoordinatesAsync(importedColorId, ct);
            // The color is checked before the job. When both are missing,
            // ImportedColorNotFoundException is the one reported.
            color = color ?? throw new ImportedColorNotFoundException(importedColorId);

            var job = await _jobRepository.GetEntityByIdAsync(jobId, ct) ??
                      throw new JobNotFoundException(jobId);

            return ImportedColorMapper.ToColorDetailDto(color, job);
        }

        /// <summary>
        /// Gets the illuminant observer pairs from a job.
        /// </summary>
        private static IReadOnlyList<Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum>
            GetIlluminants(Domain.Models.JobAggregate.Job job)
        {
            var fromJob = job.IlluminantObservers;
            // The job's illuminant observers are returned as a read-only view. An empty list
            // throws NoImportIlluminantsException, since there is nothing to compute coordinates
            // under.
            if (fromJob.Count > 0)
            {
                return fromJob.AsReadOnly();
            }

            throw new NoImportIlluminantsException(job.Id);
        }
    }
}
