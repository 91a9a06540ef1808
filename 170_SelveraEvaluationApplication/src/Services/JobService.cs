/*
 * Application service for jobs. It creates jobs from templates, updates them partially, changes
 * their status, restores them from history and duplicates them. It attaches targets built from
 * imported colors, instrument measurements or manually entered coordinates, and it produces
 * preview-grid and batch-plot data. Most write methods follow the same pattern: open a
 * read-committed scope from the job repository, load the job, archive its current version, change
 * it, save it and call Complete. They then reload the job through LoadJobWithTargetPropertiesAsync
 * outside the scope, so the response carries resolved custom properties. The three target creators
 * convert their input into a TargetMeasurement and share CreateTargetAsync, which changes the job
 * only in memory and leaves saving to the caller.
 */
using Selratia.Framework.SequentialGuids;
using Selratia.SettingsServer.Abstractions;
using Selvera.Evaluation.Application.Computation;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.ExternalServices.Interfaces;
using Selvera.Evaluation.Application.Facades;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Application.Validators;
using Selvera.Evaluation.Common.Exceptions.Templates;
using Selvera.Evaluation.Domain.Interfaces.Queries;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate.History;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;
using Selvera.Evaluation.Domain.ReadModels;
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Common.Exceptions.Import;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Common.Exceptions.ManualColorData;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Common.Exceptions.TargetColors;
using Microsoft.Extensions.Logging;
using System.Transactions;

namespace Selvera.Evaluation.Application.Services
{
    /// <summary>
    /// The primary constructor receives repositories for jobs, templates, imported colors and
    /// batches, plus several other collaborators. These are facades for properties, preview grids
    /// and color-difference plots, the coordinate calculator, the batch service, queries for
    /// pass/fail counters and preview pages, and the user-group service. Each is copied into a
    /// readonly field below.
    /// </summary>
    public class JobService(
        IJobRepository jobRepository,
        ITemplateRepository templateRepository,
        IExternalPlatformService externalPlatformService,
        PropertyFacade propertyFacade,
        ICoordinateCalculator coordinateCalculator,
        IImportedColorRepository importedColorRepository,
        IBatchRepository batchRepository,
        JobPreviewGridDataFacade jobPreviewGridDataFacade,
        JobColorDifferencePlotDataFacade jobColorDifferencePlotDataFacade,
        IBatchService batchService,
        IJobPassFailQueries jobPassFailQueries,
        IJobPreviewGridQueries jobPreviewGridQueries,
        IUserGroupService userGroupService,
        ILogger<JobService> logger
    ) : IJobService
    {
        private readonly IJobRepository _jobRepository = jobRepository;
        private readonly ITemplateRepository _templateRepository = templateRepository;
        private readonly IExternalPlatformService _externalPlatformService = externalPlatformService;
        private readonly PropertyFacade _propertyFacade = propertyFacade;
        private readonly ICoordinateCalculator _coordinateCalculator = coordinateCalculator;
        private readonly IImportedColorRepository _importedColorRepository = importedColorRepository;
        private readonly IBatchRepository _batchRepository = batchRepository;
        private readonly JobPreviewGridDataFacade _jobPreviewGridDataFacade = jobPreviewGridDataFacade;
        private readonly JobColorDifferencePlotDataFacade _jobColorDifferencePlotDataFacade = jobColorDifferencePlotDataFacade;
        private readonly IBatchService _batchService = batchService;
        private readonly IJobPassFailQueries _jobPassFailQueries = jobPassFailQueries;
        private readonly IJobPreviewGridQueries _jobPreviewGridQueries = jobPreviewGridQueries;
        private readonly IUserGroupService _userGroupService = userGroupService;
        private readonly ILogger<JobService> _logger = logger;

        /// <summary>
        /// Change-type labels passed to ArchiveCurrentVersionAsync to tag the history entry. The
        /// target creators pass their own literal labels, "ImportTarget", "MeasurementTarget" and
        /// "ManualTarget", instead.
        /// </summary>
        private const string ChangeTypeUpdate = "Update";
        private const string ChangeTypeRestore = "Restore";

        // CRUD METHODS

        public async Task<GetJobResponseDto> GetJobAsync(
            Guid jobId,
            CancellationToken ct)
        {
            // The job and its resolved job-level and per-target custom properties come from one
            // helper, so this read returns the same DTO shape as the responses of the update
            // methods.
            var (job, targetPropertiesByTargetId, jobProperties) =
                await LoadJobWithTargetPropertiesAsync(jobId, ct);

            // Counters are computed with the job's stored pass/fail strategy, so a strategy
            // changed through PartialUpdateJobAsync changes the counters returned here.
            var counters = await _jobPassFailQueries.GetCountersAsync(jobId, job.PassFailStrategy, ct);
            return new GetJobResponseDto(
                JobMapper.ToDto(job, jobProperties, targetPropertiesByTargetId),
                JobMapper.ToPreviewSettingsDto(job.PreviewWidgetDefinitions),
                JobMapper.ToBatchCountersDto(counters));
        }

        // Services
        /// <summary>
        /// Loads a job together with its custom properties, including each target's custom properties.
        /// </summary>
        /// <param name="jobId"> The job identifier.</param>
        /// <param name="ct"> The cancellation token.</param>
        /// <returns> The job and its custom properties.</returns>
        private async Task<(
           Job job,
           IReadOnlyDictionary<Guid, IReadOnlyList<CustomPropertyDto>> targetPropertiesByTargetId,
           IReadOnlyList<CustomPropertyDto> jobProperties)> LoadJobWithTargetPropertiesAsync(
           Guid jobId,
           CancellationToken ct)
        {
            // A missing job surfaces as JobNotFoundException rather than as a null, so callers can
            // deconstruct the tuple without null checks.
            var job = await _jobRepository.GetEntityByIdAsync(jobId, false, ct)
                   ?? throw new JobNotFoundException(jobId);

            // Properties are resolved one target at a time, awaiting each call in turn. Keying by
            // target id lets JobMapper attach the right list to each target. A job without targets
            // yields an empty dictionary.
            var targetPropertiesByTargetId = new Dictionary<Guid, IReadOnlyList<CustomPropertyDto>>();
            foreach (var target in job.Targets)
            {
                targetPropertiesByTargetId[target.Id] =
                    await _propertyFacade.GetTargetPropertiesAsync(target.CustomProperties, ct);
            }

            // Job-level properties are resolved after the targets, from the job's own
            // CustomProperties map.
            var jobProperties = await _propertyFacade.GetJobPropertiesAsync(job.CustomProperties, ct);

            return (job, targetPropertiesByTargetId, jobProperties);
        }

        /// <summary>
        /// Create job
        /// </summary>
        /// <param name="request"> Attributes passed to create Job </param>
        /// <param name="userName">Current user performing the create</param>
        /// <param name="ct"> Cancellation Token </param>
        public async Task<CreateJobResponseDto> CreateJobFromTemplateAsync(
            CreateJobFromTemplateRequestDto request,
            string userName,
            CancellationToken ct)
        {
            // The try only adds logging. Every exception, including validation and not-found
            // errors, is rethrown unchanged by the catch below.
            try
            {
                // GetTemplate maps Guid.Empty to the default template, so a request without a
                // template id still produces a job.
                var template = await GetTemplate(request.TemplateId, ct);

                // The three value objects below are copied field by field from these template
                // parts, so a template missing any of them is rejected before anything is created.
                // PassFailSettings may be absent and falls back to defaults instead.
                if (template.MeasurementControl == null || template.MeasurementSettings == null || template.SavingSettings == null)
                {
                    var templateId = template.Id;
                    throw new TemplateIncompleteException(templateId.ToString());
                }
                _logger.LogDebug("Creating a new job from template {templateId}", template.Id);

                // The definitions are fetched once and reused for three steps: validating the
                // request values, seeding mandatory defaults and resolving the name schema.
                var propertyTypes = await _externalPlatformService.GetCustomPropertiesDefinitionsAsync(ct);
                // Only the values sent in the request are validated here. The mandatory defaults
                // merged in below come from the definitions themselves.
                CustomPropertyValueValidator.Validate(request.CustomProperties, propertyTypes);

                // Every mandatory property is seeded with its default, or with an empty string
                // when the default is null; a null Mandatory flag counts as not mandatory.
                // Example: mandatory A without a default and optional B give {A: ""}. A request
                // {A: "x", B: "y"} then yields {A: "x", B: "y"}. ToDictionary throws if two
                // definitions share a PropertyTypeId.
                var customPropertiesData = propertyTypes
                    .Where(p => p.Mandatory == true)
                    .ToDictionary(
                        p => p.PropertyTypeId,
                        p => p.DefaultValue ?? "");

                if (request.CustomProperties != null)
                {
                    // Request values overwrite the seeded defaults and add non-mandatory keys. The
                    // indexer assignment, unlike Add, accepts keys that are already present.
                    foreach (var (key, value) in request.CustomProperties)
                    {
                        customPropertiesData[key] = value;
                    }
                }

                // Measurement control, measurement settings and saving settings are rebuilt as new
                // job-owned instances from the template's values, rather than held as references
                // to the template's objects.
                var jobMeasurementControl = new JobMeasurementControl(
                    template.MeasurementControl.GeometryType,
                    template.MeasurementControl.MeasuringMode,
                    template.MeasurementControl.ApplyMeasurementConditionsFromTarget,
                    template.MeasurementControl.Aperture,
                    template.MeasurementControl.GlossSubtractionTarget,
                    template.MeasurementControl.GlossSubtractionBatch);

                var jobMeasurementSettings = new JobMeasurementSettings(
                    template.MeasurementSettings.OverBlackAndWhite,
                    template.MeasurementSettings.Averaging,
                    template.MeasurementSettings.RequiredAverageNumber);

                var jobSavingSettings = new JobSavingSettings(
                    template.SavingSettings.JobPath,
                    template.SavingSettings.SubPathSchema,
                    template.SavingSettings.JobNameSchema,
                    template.SavingSettings.MeasurementNameSchema);

                // Without template pass/fail settings, the job uses OnlyConsiderLastBatch, and job
                // limits do not override target limits.
                var passFailStrategy = template.PassFailSettings?.PassFailStrategy
                    ?? PassFailStrategyEnum.OnlyConsiderLastBatch;

                var jobLimitsOverrideTargetLimits = template.PassFailSettings?.JobLimitsOverrideTargetLimits ?? false;

                // The requesting user becomes both creator and last modifier. The raw request name
                // passed here is replaced by the resolved schema name further down. UserGroupOid
                // is awaited inside the object initializer, so it is set before the job reaches
                // the repository.
                var newJob = new Job(
                    SequentialGuidCreator.NewGuid(),
                    0,
                    request.JobName,
                    template.JobType,
                    template.TemplateStatus,
                    userName,
                    userName,
                    passFailStrategy,
                    jobLimitsOverrideTargetLimits,
                    Guid.Empty,
                    false,
                    jobMeasurementControl,
                    customPropertiesData,
                    jobMeasurementSettings,
                    jobSavingSettings,
                    template.Name)
                {
                    UserGroupOid = await _userGroupService.ResolveUserGroupOidAsync(ct)
                };
                // Template tolerances are applied according to the override flag and the job's
                // target count; AddToleranceLimits holds the rule.
                AddToleranceLimits(newJob, template.IlluminantLimits);
                newJob.SetPreviewWidgetDefinitions(template.PreviewWidgetDefinitions);

                // The name is resolved last, after settings, tolerances and widgets are in place,
                // because the resolver receives the job itself. It also gets the merged
                // properties, the definitions and the current UTC time, with the request name as
                // the schema input.
                newJob.SetJobName(SchemaResolver.ResolveJobNameSchema(
                    request.JobName, newJob, customPropertiesData, propertyTypes, DateTime.UtcNow));

                // The fully built job is persisted in a single add, without a transaction scope.
                await _jobRepository.AddEntityAsync(newJob, ct);

                _logger.LogInformation("Created job {jobId} from template {templateId}", newJob.Id, template.Id);

                return new CreateJobResponseDto(newJob.Id);
            }
            catch (Exception ex)
            {
                // The log entry carries the template id and the requested name. The bare throw
                // keeps the original exception type and stack trace for the caller.
                _logger.LogError(ex,
                    "Error creating job from template {TemplateId} with name {JobName}", request.TemplateId, request.JobName);
                throw;
            }
        }

        /// <summary>
        /// Returns the repository's result directly. Unlike the other write methods, there is no
        /// transaction, status check or history archive here.
        /// </summary>
        public Task<bool> DeleteJobAsync(Guid id, CancellationToken ct)
            => _jobRepository.DeleteByIdAsync(id, ct);

        public async Task<DeleteJobTargetResponseDto> DeleteJobTargetAsync(
            Guid jobId,
            Guid targetId,
            bool deleteConfirmed,
            string userName,
            CancellationToken ct)
        {
            // Batch deletion, history archiving and target removal share one read-committed scope.
            // If any step throws before Complete, the scope is disposed without committing.
            using (var scope = _jobRepository.CreateReadCommittedAsyncTransaction())
            {
                var job = await _jobRepository.GetEntityByIdAsync(jobId, true, ct)
                          ?? throw new JobNotFoundException(jobId);

                // Targets can be removed only while the job is in Setup or Production. Any other
                // status, including Archived, is rejected before anything changes.
                if (job.JobStatus != JobStatusEnum.Setup && job.JobStatus != JobStatusEnum.Production)
                {
                    throw new InvalidJobStateForOperationException(jobId);
                }

                // The target is looked up before the batch check, so the job's lookup decides what
                // happens for an id that is not one of its targets.
                var target = job.GetTargetById(targetId);

                // A target with batches and deleteConfirmed false throws
                // JobTargetDeleteRequiresConfirmationException, so the caller can ask the user and
                // retry with true. A target without batches is removed without confirmation.
                var hasBatches = await _batchRepository.TargetHasBatchesAsync(targetId, ct);
                if (hasBatches)
                {
                    if (!deleteConfirmed)
                    {
                        throw new JobTargetDeleteRequiresConfirmationException(targetId);
                    }

                    await _batchRepository.DeleteByTargetIdAsync(targetId, ct);
                }

                // The job is archived before the target leaves the collection, so the history
                // entry still contains the target.
                await _jobRepository.ArchiveCurrentVersionAsync(jobId, userName, ChangeTypeUpdate, ct);

                job.Targets.Remove(target);
                await _jobRepository.UpdateEntityAsync(job, ct);

                scope.Complete();
            }

            // The response comes from a fresh load after the scope is disposed, so it reflects the
            // committed state with resolved custom properties rather than the in-memory job.
            var (jobWithTargets, targetPropertiesByTargetId, jobProperties)
                   = await LoadJobWithTargetPropertiesAsync(jobId, ct);

            return new DeleteJobTargetResponseDto(
                   JobMapper.ToDto(jobWithTargets, jobProperties, targetPropertiesByTargetId));
        }

        public async Task<PartialUpdateJobResponseDto> PartialUpdateJobAsync(
            Guid jobId,
            PartialUpdateJobRequestDto request,
            string userName,
            CancellationToken ct)
        {
            // 1. Validate custom properties before opening the write transaction.
            Dictionary<string, string>? customProperties = null;
            // A null CustomProperties list means no change. A non-null list, even an empty one,
            // replaces the job's properties further down.
            if (request.CustomProperties != null)
            {
                var propertyTypes = await _externalPlatformService.GetCustomPropertiesDefinitionsAsync(ct);
                // Converting to a dictionary throws ArgumentException when the same PropertyTypeId
                // appears twice. This happens before any transaction is opened.
                customProperties = request.CustomProperties.ToDictionary(
                    cp => cp.PropertyTypeId, cp => cp.Value);
                CustomPropertyValueValidator.Validate(customProperties, propertyTypes);
            }

            // 2. Write transaction.
            Job job;
            // Because validation ran above, the scope covers only loading, archiving, mutating,
            // saving and recomputing.
            using (var scope = _jobRepository.CreateReadCommittedAsyncTransaction())
            {
                job = await _jobRepository.GetEntityByIdAsync(jobId, true, ct)
                      ?? throw new JobNotFoundException(jobId);

                // Every partial update archives the current version first, even when the request
                // changes no field, so the history entry holds the state before this update.
                await _jobRepository.ArchiveCurrentVersionAsync(jobId, userName, ChangeTypeUpdate, ct);

                // Each field follows one rule: null, or no value for nullable value types, leaves
                // the field as it is, and anything else overwrites it.
                if (request.JobName != null)
                {
                    job.SetJobName(request.JobName);
                }

                if (request.PassFailStrategy.HasValue)
                {
                    job.SetPassFailStrategy(request.PassFailStrategy.Value);
                }

                if (request.JobLimitsOverrideTargetLimits.HasValue)
                {
                    job.SetJobLimitsOverrideTargetLimits(request.JobLimitsOverrideTargetLimits.Value);
                }

                if (customProperties != null)
                {
                    job.SetCustomProperties(customProperties);
                }

                if (request.MeasurementControl != null)
                {
                    var measurementControl = JobMapper.FromMeasurementControlDto(request.MeasurementControl);
                    job.SetMeasurementControl(measurementControl);
                }

                if (request.MeasurementSettings != null)
                {
                    var measurementSettings = JobMapper.FromMeasurementSettingsDto(request.MeasurementSettings);
                    job.SetMeasurementSettings(measurementSettings);
                }

                if (request.PreviewSettings != null)
                {
                    var widgetDefinitions = JobMapper.FromPreviewSettingsDto(request.PreviewSettings.WidgetDefinitions);
                    job.SetPreviewWidgetDefinitions(widgetDefinitions);
                }

                if (request.Tolerances != null)
                {
                    // Incoming tolerances are copied field by field into domain limit objects,
                    // using the same mapping GetTemplateToleranceLimits applies to template
                    // limits. They replace the job's whole tolerance set.
                    var tolerances = request.Tolerances
                        .Select(il => new ToleranceIlluminantLimit(
                            il.IlluminantObserver,
                            il.LimitConfigurations.Select(lc => new ToleranceIlluminantLimitConfiguration(
                                lc.LimitAttributeType,
                                lc.ParentLimitAttributeType,
                                lc.KeyAttributeForJobResult,
                                lc.ManualEditedInnerLimitValues,
                                lc.InnerLimitPercentOfLimit,
                                lc.LimitValue,
                                lc.LowerOuter,
                                lc.LowerInner,
                                lc.UpperInner,
                                lc.UpperOuter,
                                lc.Parameters)).ToList()))
                        .ToList();
                    job.SetTolerances(tolerances);
                }

                // The last modifier is set after all field changes, just before the save.
                job.SetLastModifiedBy(userName);
                // The job is saved before the recompute and inside the same scope, so both commit
                // or neither does.
                await _jobRepository.UpdateEntityAsync(job, ct);

                // Attribute results are recomputed only when the override flag or the tolerances
                // were sent. Changing only the name, strategy, properties, measurement settings or
                // preview settings does not trigger it.
                if (request.JobLimitsOverrideTargetLimits.HasValue || request.Tolerances != null)
                {
                    await _batchService.RecomputeAttributeResultsAsync(job, ct);
                }

                scope.Complete();
            }

            var (updated, targetPropertiesByTargetId, jobProperties)
                = await LoadJobWithTargetPropertiesAsync(jobId, ct);

            // The counters use the in-memory job's strategy, which already includes any strategy
            // sent in this request.
            var counters = await _jobPassFailQueries.GetCountersAsync(jobId, job.PassFailStrategy, ct);
            return new PartialUpdateJobResponseDto(
                JobMapper.ToDto(updated, jobProperties, targetPropertiesByTargetId),
                JobMapper.ToBatchCountersDto(counters));
        }

        public async Task<UpdateJobResponseDto> UpdateJobStatusAsync(
            Guid jobId,
            JobStatusEnum status,
            string userName,
            CancellationToken ct)
        {
            // The status is set from the argument as given. No transition rule is checked here, so
            // any such rule can only come from Job.SetJobStatus.
            using (var scope = _jobRepository.CreateReadCommittedAsyncTransaction())
            {
                var job = await _jobRepository.GetEntityByIdAsync(jobId, true, ct)
                          ?? throw new JobNotFoundException(jobId);

                // Archiving before SetJobStatus keeps the previous status in the history entry.
                await _jobRepository.ArchiveCurrentVersionAsync(jobId, userName, ChangeTypeUpdate, ct);

                job.SetJobStatus(status);
                job.SetLastModifiedBy(userName);

                await _jobRepository.UpdateEntityAsync(job, ct);

                scope.Complete();
            }

            var (updated, targetPropertiesByTargetId, jobProperties) =
                await LoadJobWithTargetPropertiesAsync(jobId, ct);

            return new UpdateJobResponseDto(
                JobMapper.ToDto(updated, jobProperties, targetPropertiesByTargetId));
        }

        public async Task SetJobLastModifiedByAsync(
            Guid jobId,
            string userName,
            CancellationToken ct)
        {
            // Only the last-modified user changes here. There is no transaction scope and no
            // history archive, so no history entry is written.
            var job = await _jobRepository.GetEntityByIdAsync(jobId, true, ct)
                      ?? throw new JobNotFoundException(jobId);

            job.SetLastModifiedBy(userName);
            await _jobRepository.UpdateEntityAsync(job, ct);
        }

        public async Task<UpdateJobResponseDto> RestoreJobFromHistoryAsync(
            Guid jobId,
            int? version,
            string userName,
            CancellationToken ct)
        {
            using (var scope = _jobRepository.CreateReadCommittedAsyncTransaction())
            {
                var job = await _jobRepository.GetEntityByIdAsync(jobId, true, ct)
                          ?? throw new JobNotFoundException(jobId);

                // Restoring is allowed only on an Archived job. Other statuses throw
                // JobNotArchivedException before history is read.
                if (job.JobStatus != JobStatusEnum.Archived)
                {
                    throw new JobNotArchivedException(jobId);
                }

                // The nullable version goes straight to the repository, which decides what null
                // resolves to. When no matching entry exists, JobHistoryNotFoundException is
                // thrown before anything is archived.
                var history = await _jobRepository.GetHistoryVersionAsync(jobId, version, ct)
                              ?? throw new JobHistoryNotFoundException(jobId, version);

                // Archive the current state accepting potential duplicates
                await _jobRepository.ArchiveCurrentVersionAsync(jobId, userName, ChangeTypeRestore, ct);

                // Restore top-level properties
                job.RestoreFromHistory(history);

                job.SetLastModifiedBy(userName);
                await _jobRepository.UpdateEntityAsync(job, ct);

                scope.Complete();
            }

            var (updated, targetPropertiesByTargetId, jobProperties) =
                await LoadJobWithTargetPropertiesAsync(jobId, ct);

            return new UpdateJobResponseDto(
                JobMapper.ToDto(updated, jobProperties, targetPropertiesByTargetId));
        }

        public async Task<DuplicateJobResponseDto> DuplicateJobAsync(
            Guid sourceJobId,
            DuplicateJobRequestDto request,
            string userName,
            CancellationToken ct)
        {
            // Duplication runs and commits in its own scope first. The copy is then reloaded by
            // its new id to build the response with resolved custom properties.
            var duplicateId = await DuplicateJobAsync(sourceJobId, request.NewJobName, request.IncludeStandardsAndMeasurements, userName, ct);

            var (job, targetPropertiesByTargetId, jobProperties) = await LoadJobWithTargetPropertiesAsync(duplicateId, ct);

            return new DuplicateJobResponseDto(JobMapper.ToDto(job, jobProperties, targetPropertiesByTargetId));
        }

        /// <summary>
        /// Duplicates an existing job with a new name.
        /// </summary>
        /// <param name="sourceJobId">The unique identifier of the source job to duplicate</param>
        /// <param name="newJobName">The name for the duplicated job</param>
        /// <param name="includeStandardsAndMeasurements">Whether to include the job standards and measurements</param>
        /// <param name="userName">The user initiating the duplication</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>A task that represents the asynchronous operation with the new job ID</returns>
        private async Task<Guid> DuplicateJobAsync(
            Guid sourceJobId,
            string newJobName,
            bool includeStandardsAndMeasurements,
            string userName,
            CancellationToken ct)
        {
            // The source is loaded with the false flag, and that same instance becomes the
            // duplicate. It is renamed, gets the requesting user as creator and last modifier,
            // optionally loses its targets, has its ids reset through the repository and is added
            // as a new entity. Archived jobs cannot be duplicated.
            using (var scope = _jobRepository.CreateReadCommittedAsyncTransaction())
            {
                var sourceJob = await _jobRepository.GetEntityByIdAsync(sourceJobId, false, ct)
                                ?? throw new JobNotFoundException(sourceJobId);

                // Check if the source job is archived
                if (sourceJob.JobStatus == JobStatusEnum.Archived)
                {
                    throw new JobArchivedException(sourceJobId);
                }

                var duplicateJob = sourceJob;

                // Set the new values
                duplicateJob.JobName = newJobName;
                duplicateJob.CreatedBy = userName;
                duplicateJob.SetLastModifiedBy(userName);

                // When standards and measurements are excluded, the targets are cleared before the
                // id reset, so the copy starts with no targets.
                if (!includeStandardsAndMeasurements)
                {
                    duplicateJob.ClearTargets();
                }

                // Then recursively clear all IDs in the object graph
                _jobRepository.ResetEntitiesRecursively(duplicateJob);

                // Save the new duplicate
                await _jobRepository.AddEntityAsync(duplicateJob, ct);

                // Commit the transaction
                scope.Complete();

                // The Id is read after the reset and the save, and the public overload reloads the
                // job by it.
                return duplicateJob.Id;
            }
        }

        public async Task<Guid> CreateTargetFromImportAndAttachToJobAsync(
            CreateImportTargetColorRequestDto request,
            string userName,
            CancellationToken ct)
        {
            // A using declaration keeps the scope open until the method returns, so archiving, the
            // target add and the job save commit together once Complete is reached.
            using var scope = _jobRepository.CreateReadCommittedAsyncTransaction();

            var job = await _jobRepository.GetEntityByIdAsync(request.JobId, true, ct)
                      ?? throw new JobNotFoundException(request.JobId);

            // The history entry is tagged "ImportTarget", separate from the Update and Restore
            // labels.
            await _jobRepository.ArchiveCurrentVersionAsync(request.JobId, userName, "ImportTarget", ct);

            // The imported color is loaded together with its coordinates and mapped to a
            // TargetMeasurement. Its name becomes the color name and its external id is kept on
            // the target, while notes and custom properties stay null.
            var importedColor = await _importedColorRepository.GetByIdWithCoordinatesAsync(request.ImportColorId, ct)
                                ?? throw new ImportedColorNotFoundException(request.ImportColorId);

            var measurement = TargetColorMapper.FromImportedColor(importedColor);

            var target = await CreateTargetAsync(
                job, measurement, importedColor.Name, null, null, importedColor.ExternalColorId, ct);

            // CreateTargetAsync changes the job only in memory, so the job must be saved here
            // before Complete.
            job.SetLastModifiedBy(userName);
            await _jobRepository.UpdateEntityAsync(job, ct);
            scope.Complete();

            return target.Id;
        }

        public async Task<Guid> CreateTargetFromMeasurementAndAttachToJobAsync(
            MeasuredColorRequestDto request,
            string userName,
            CancellationToken ct)
        {
            using var scope = _jobRepository.CreateReadCommittedAsyncTransaction();

            // A blank or whitespace-only name is rejected before the job is loaded.
            if (string.IsNullOrWhiteSpace(request.ColorName))
            {
                throw new ColorNameRequiredException();
            }

            var job = await _jobRepository.GetEntityByIdAsync(request.JobId, true, ct)
                ?? throw new JobNotFoundException(request.JobId);

            // Tagged "MeasurementTarget", and archived before the new target is added.
            await _jobRepository.ArchiveCurrentVersionAsync(request.JobId, userName, "MeasurementTarget", ct);

            // Coordinates below are computed for these observers; a job with none is rejected
            // here.
            var illuminants = GetJobIlluminants(job);

            // Extract single data + metadata from whichever measurement shape was sent
            double[] over;
            // Each of these is filled by exactly one of the two branches below. sce stays null
            // unless a single measurement uses the D8 SCI/SCE geometry.
            double[]? under;
            double[]? sce = null;
            TorvadexFactsConditionDto factsCondition;
            double? gloss60;
            double? surfaceTemperature;
            double? ambientTemperature;

            // Exactly one of SingleMeasurement and AveragedMeasurement must be set. Both set or
            // both null falls through to InvalidMeasuredColorRequestException.
            if (request.SingleMeasurement != null && request.AveragedMeasurement == null)
            {
                var single = request.SingleMeasurement;

                if (single.Spectra.Length == 0)
                {
                    throw new EmptyMeasurementSpectrumException($"{nameof(request.SingleMeasurement)}.Spectra");
                }

                // The first spectrum is taken as the over-white, or SCI, spectrum. A single
                // measurement never supplies an over-black spectrum.
                over = single.Spectra[0];
                under = null;

                // For D8SciSce the second spectrum is the SCE part. Fewer than two spectra is
                // rejected with the same empty-spectrum exception, naming the Spectra field.
                if (single.FactsCondition.GeometryType == TorvadexGeometryTypeEnum.D8SciSce)
                {
                    if (single.Spectra.Length < 2)
                    {
                        throw new EmptyMeasurementSpectrumException($"{nameof(request.SingleMeasurement)}.Spectra");
                    }

                    sce = single.Spectra[1];  // SCE derived from SCI+SCE
                }

                factsCondition = single.FactsCondition;
                gloss60 = single.Gloss60;
                surfaceTemperature = single.SurfaceTemperature;
                ambientTemperature = single.AmbientTemperature;
            }
            else if (request.AveragedMeasurement != null && request.SingleMeasurement == null)
            {
                // An averaged measurement contributes only its first over-white spectrum and, when
                // present, its first over-black spectrum. Further entries are ignored.
                var avg = request.AveragedMeasurement;

                if (avg.MeasuredSpectrumOverWhite.Length == 0)
                {
                    throw new EmptyMeasurementSpectrumException($"{nameof(request.AveragedMeasurement)}.MeasuredSpectrumOverWhite");
                }
                over = avg.MeasuredSpectrumOverWhite[0];
                // The null-conditional Length yields null for a missing array, and null > 0 is
                // false. So a null or empty over-black array leaves under null.
                under = avg.MeasuredSpectrumOverBlack?.Length > 0 ? avg.MeasuredSpectrumOverBlack[0] : null;
                factsCondition = avg.FactsCondition;
                gloss60 = avg.Gloss60;
                // Averaged measurements carry no temperatures, so both are set to null explicitly.
                surfaceTemperature = null;
                ambientTemperature = null;
            }
            else
            {
                throw new InvalidMeasuredColorRequestException();
            }

            TargetMeasurement measurement;

            // There are two paths. SCI/SCE pairs get coordinates per geometry; every other
            // measurement gets over-white and optional over-black coordinates.
            if (sce != null)
            {
                // D8 SCI/SCE: normalize both and compute SCI + SCE coordinates
                var normalizedSci = CoordinateCalculator.NormalizeSpectrum(over);
                var normalizedSce = CoordinateCalculator.NormalizeSpectrum(sce);

                // The with expressions copy the condition and change only GeometryType. Each
                // spectrum is therefore evaluated as pure D8Sci or D8Sce, while the mapper still
                // receives the combined D8SciSce condition.
                var sciFactsCondition = factsCondition with { GeometryType = TorvadexGeometryTypeEnum.D8Sci };
                var sceFactsCondition = factsCondition with { GeometryType = TorvadexGeometryTypeEnum.D8Sce };

                var overWhiteCoordinates = _coordinateCalculator.ComputeCoordinates(normalizedSci, sciFactsCondition, illuminants);
                // The SCE coordinates go into the second coordinates slot of
                // FromSciSceMeasurement, the position that over-black coordinates take in
                // FromMeasurement.
                var underCoordinates     = _coordinateCalculator.ComputeCoordinates(normalizedSce, sceFactsCondition, illuminants);

                measurement = TargetColorMapper.FromSciSceMeasurement(
                    normalizedSci, normalizedSce,
                    overWhiteCoordinates, underCoordinates,
                    factsCondition, gloss60, surfaceTemperature, ambientTemperature);
            }
            else
            {
                // Single spectrum, optionally with an over-black spectrum
                var normalizedOver = CoordinateCalculator.NormalizeSpectrum(over);
                // Over-white coordinates use the measured condition unchanged. Over-black
                // coordinates and the normalized over-black spectrum are computed only when an
                // over-black spectrum was sent; otherwise both stay null.
                var overWhiteCoordinates = _coordinateCalculator.ComputeCoordinates(normalizedOver, factsCondition, illuminants);

                double[]? normalizedUnder = null;
                List<ImportedColorCoordinates>? underCoordinates = null;

                if (under != null)
                {
                    normalizedUnder = CoordinateCalculator.NormalizeSpectrum(under);
                    underCoordinates = _coordinateCalculator.ComputeCoordinates(normalizedUnder, factsCondition, illuminants);
                }

                measurement = TargetColorMapper.FromMeasurement(
                    normalizedOver, normalizedUnder,
                    overWhiteCoordinates, underCoordinates,
                    factsCondition, gloss60, surfaceTemperature, ambientTemperature);
            }

            // Measured targets keep the request notes but get no custom properties and no external
            // color id.
            var target = await CreateTargetAsync(job, measurement, request.ColorName, request.Notes, null, null, ct);

            job.SetLastModifiedBy(userName);
            await _jobRepository.UpdateEntityAsync(job, ct);
            scope.Complete();

            return target.Id;
        }

        private static IReadOnlyList<IlluminantObserverEnum> GetJobIlluminants(Job job)
        {
            var illuminants = job.GetIlluminantObservers();
            if (illuminants.Count == 0)
            {
                throw new NoMeasurementIlluminantsException(job.Id);
            }

            // The observer list is wrapped read-only before it reaches the calculator. An empty
            // list has already thrown NoMeasurementIlluminantsException with the job id.
            return illuminants.AsReadOnly();
        }

        public async Task<Guid> CreateTargetFromManualColorAndAttachToJobAsync(
            CreateManualTargetColorRequestDto request,
            string userName,
            CancellationToken ct)
        {
            // Same transaction pattern as the other target creators: one scope held to the end of
            // the method, an archive tagged "ManualTarget", and a save before Complete.
            using var scope = _jobRepository.CreateReadCommittedAsyncTransaction();

            if (string.IsNullOrWhiteSpace(request.ColorName))
            {
                throw new ColorNameRequiredException();
            }

            var job = await _jobRepository.GetEntityByIdAsync(request.JobId, true, ct)
                ?? throw new JobNotFoundException(request.JobId);

            await _jobRepository.ArchiveCurrentVersionAsync(request.JobId, userName, "ManualTarget", ct);

            // RGB targets are observer-agnostic. For any Lab/LCh/XYZ/Yxy target the
            // selected observer must already exist on the job.
            if (request.ColorCoordinateSpace != ColorCoordinateSpaceEnum.RGB
                && !job.IlluminantObservers.Contains(request.IlluminantObserver))
            {
                throw new InvalidIlluminantObserver();
            }

            // Ranges are checked in the entered space before conversion, so out-of-range input
            // never reaches the calculator.
            ColorCoordinateSpaceMapper.ValidateCoordinateRanges(
                request.ColorCoordinateSpace,
                request.IlluminantObserver,
                request.Coordinate1,
                request.Coordinate2,
                request.Coordinate3);

            // Turns the three entered numbers into a full coordinates DTO for the observer. For
            // RGB the values are truncated to integers and the observer is not used.
            var coordinates = ToCoordinatesDto(
                request.ColorCoordinateSpace,
                request.IlluminantObserver,
                request.Coordinate1,
                request.Coordinate2,
                request.Coordinate3);

            // The DTO's fields are copied into a domain ColorCoordinates that has no specular
            // component.
            var colorCoordinates = new ColorCoordinates(
                coordinates.L,
                coordinates.A,
                coordinates.B,
                coordinates.C,
                coordinates.H,
                coordinates.X,
                coordinates.Y,
                coordinates.Z,
                coordinates.IlluminantObserver,
                coordinates.Rgb.R,
                coordinates.Rgb.G,
                coordinates.Rgb.B,
                SpecularComponent: null);

            // A manual target has no spectra. Only the third collection holds the single
            // coordinate set, and the remaining arguments are null.
            var measurement = new TargetMeasurement(
                [], [], [colorCoordinates], [],
                null,
                null,
                null, null);

            var target = await CreateTargetAsync(job, measurement, request.ColorName, request.Notes, null, null, ct);

            job.SetLastModifiedBy(userName);
            await _jobRepository.UpdateEntityAsync(job, ct);
            scope.Complete();

            return target.Id;
        }

        /// <summary>
        /// Builds the target and attaches it to the job in memory only; callers persist the job.
        /// Custom properties are validated against the current definitions before the target is
        /// built.
        /// </summary>
        private async Task<TargetColor> CreateTargetAsync(
            Job job,
            TargetMeasurement measurement,
            string? colorName,
            string? notes,
            Dictionary<string, string>? customProperties,
            string? externalColorId,
            CancellationToken ct)
        {
            var propertyTypes = await _externalPlatformService.GetCustomPropertiesDefinitionsAsync(ct);
            CustomPropertyValueValidator.Validate(customProperties, propertyTypes);

            var target = new TargetColor(
                job.Id,
                colorName,
                notes,
                measurement,
                [],
                customProperties,
                externalColorId);

            // The target is added before the name is resolved, so the resolver receives the job
            // including it.
            job.Targets.Add(target);

            // The job's current name is run through the schema resolver again, with the job's
            // properties and the current UTC time. This happens on every target added, not only
            // when the job is created.
            job.SetJobName(SchemaResolver.ResolveJobNameSchema(
                job.JobName, job, job.CustomProperties, propertyTypes, DateTime.UtcNow));

            return target;
        }

        public async Task<ManualColorDataResponseDto> GetManualColorDataAsync(
            ManualColorDataRequestDto request,
            CancellationToken ct)
        {
            // Builds a preview of what a manually entered color converts to. It changes nothing,
            // opens no transaction and archives nothing.
            var job = await _jobRepository.GetEntityByIdAsync(request.JobId, ct);
            if (job is null)
            {
                throw new JobNotFoundException(request.JobId);
            }

            // Unlike CreateTargetFromManualColorAndAttachToJobAsync, this check requires the
            // observer on the job for every coordinate space, RGB included.
            if (!job.IlluminantObservers.Contains(request.IlluminantObserver))
            {
                _logger.LogError("Illuminant observer not found in job.");
                throw new InvalidIlluminantObserver();
            }

            ColorCoordinateSpaceMapper.ValidateCoordinateRanges(
                request.ColorCoordinateSpace,
                request.IlluminantObserver,
                request.Coordinate1,
                request.Coordinate2,
                request.Coordinate3);

            var coordinates = ToCoordinatesDto(
                request.ColorCoordinateSpace,
                request.IlluminantObserver,
                request.Coordinate1,
                request.Coordinate2,
                request.Coordinate3);

            IReadOnlyList<ColorCoordinatesDto> coordinatesList = [coordinates];

            // The manual entry is described as "Manual" with the Wildcard geometry. The job's own
            // conditions, mapped from its measurement control, are reported next to it.
            var measurementConditions = new MeasurementConditionsDto(
                "Manual",
                null,
                CommonGeometryEnum.Wildcard,
                null,
                null,
                null);

            var jobMeasurementConditions = ImportedColorMapper.MapJobConditions(job.MeasurementControl);

            // The detail has no spectra and holds one coordinate set, the RGB value from the
            // conversion and both condition sets; the remaining fields are null or empty.
            return new ManualColorDataResponseDto(
                new ManualColorDetailDto(
                    null,
                    null,
                    coordinates.Rgb,
                    coordinatesList,
                    [],
                    measurementConditions,
                    jobMeasurementConditions,
                    [],
                    null, null, null, null));
        }

        public async Task<RetrieveJobPreviewGridDataResponseDto> RetrieveJobPreviewGridDataAsync(
            Guid jobId,
            RetrieveJobPreviewGridDataRequestDto request,
            CancellationToken ct)
        {
            // Pages one target's preview grid. The first page starts with the target's own rows,
            // then adds as many batch-measurement blocks as fit the page size. The returned cursor
            // encodes how many units have been consumed.
            var job = await _jobRepository.GetEntityByIdAsync(jobId, false, ct)
                ?? throw new JobNotFoundException(jobId);

            // An explicit target id wins; otherwise the job must have exactly one target.
            var target = ResolveSingleTarget(job, request.TargetId);
            // The observer list sets how many rows each block produces and which observers the
            // facade renders.
            var illuminantObservers = ResolveIlluminantObservers(job, target).AsReadOnly();

            // Tolerances sent in the request replace the job's stored tolerances for this response
            // only; nothing is saved.
            var tolerances = request.Tolerances is not null
                ? ToleranceIlluminantLimitMapper.FromDto(request.Tolerances)
                : job.Tolerances;

            // The cursor holds an offset in units: the standard block counts as one unit and each
            // batch measurement as one more. A cursor that maps to null means offset 0.
            var offset = JobCursorMapper.FromCursorString(request.PaginationDetails.Cursor)?.Offset ?? 0;
            var includeStandardRow = offset == 0;
            // Offset 0 includes the standard block and reads the database from 0. An offset n
            // greater than 0 skips the standard and reads measurements from n - 1, because the
            // first unit was the standard. Example: cursor 3 reads from database offset 2, the
            // third measurement.
            var dbCursorOffset = includeStandardRow ? 0 : offset - 1;

            // On the first page with a page size, the standard block's rows are subtracted first
            // and the rest, floored at zero, is the budget for measurement blocks. Later pages get
            // the full page size, and no page size means no budget. Example: page size 10 with 2
            // observers and 2 evaluation components leaves 10 - 4 = 6 rows.
            var remainingRowBudget = request.PaginationDetails.PageSize is { } pageSize && includeStandardRow
                ? Math.Max(pageSize - CountRowsPerBlock(target.Measurement.ReflectanceSpectrumOverWhite, illuminantObservers.Count), 0)
                : request.PaginationDetails.PageSize;
            // Continuing the example, 6 rows over 2 observers asks the database for (6 + 1) / 2 =
            // 3 measurements.
            var batchMeasurementBudget = ComputeBatchMeasurementBudget(remainingRowBudget, illuminantObservers.Count);

            var (measurementRows, dbHasMore) = await _jobPreviewGridQueries.GetBatchMeasurementPageAsync(
                target.Id, batchMeasurementBudget, dbCursorOffset, ct);

            // The fetched rows are cut down to the blocks that fit the row budget. If that drops
            // any fetched row, more data exists even when the database reported no more.
            var includedMeasurementRows = TakeBlocksWithinRowBudget(measurementRows, remainingRowBudget, illuminantObservers.Count);
            var overflowedRowBudget = includedMeasurementRows.Count < measurementRows.Count;
            var hasMore = dbHasMore || overflowedRowBudget;

            var gridRows = new List<PreviewGridRowDto>();

            // The standard block carries the target id, the Standard row type, no sequence number
            // and excluded false.
            if (includeStandardRow)
            {
                gridRows.AddRange(_jobPreviewGridDataFacade.GenerateTargetGridData(
                    target, illuminantObservers, request.DisplayAttributes)
                    .Select(row => ToPreviewGridRowDto(
                        target.Id, PreviewGridRowTypeEnum.Standard, null, false, row)));
            }

            for (var i = 0; i < includedMeasurementRows.Count; i++)
            {
                var measurementRow = includedMeasurementRows[i];
                // Sequence numbers are 1-based positions across pages. With dbCursorOffset 2, the
                // first row on this page is number 3.
                var sequenceNumber = dbCursorOffset + i + 1;

                // Each measurement expands to a block of grid rows. Every row in the block carries
                // the batch id, the measurement's own SequenceNumber and its Excluded flag, while
                // the facade receives the page position computed above.
                gridRows.AddRange(_jobPreviewGridDataFacade.GenerateBatchGridData(
                        measurementRow.BatchId,
                        measurementRow.BatchCreationDate,
                        target,
                        measurementRow.Measurement,
                        measurementRow.Measurement.Name,
                        sequenceNumber,
                        illuminantObservers,
                        tolerances,
                        request.DisplayAttributes)
                    .Select(row => ToPreviewGridRowDto(
                        measurementRow.BatchId, PreviewGridRowTypeEnum.Batch,
                        measurementRow.Measurement.SequenceNumber, measurementRow.Measurement.Excluded, row)));
            }

            // The next offset adds one for the standard block when it was shown, plus the number
            // of measurement blocks shown. Example: a first page with 2 blocks gives 0 + 1 + 2 =
            // 3. A null cursor means there is no further page.
            var nextCursor = hasMore
                ? JobCursorMapper.ToCursorString(offset + (includeStandardRow ? 1 : 0) + includedMeasurementRows.Count)
                : null;

            return new RetrieveJobPreviewGridDataResponseDto(gridRows, nextCursor);
        }

        /// <summary>
        /// The checks run in order: an explicit id goes straight to the job's lookup, more than one
        /// target without an id is ambiguous, and zero targets means there is no standard to show.
        /// </summary>
        private static TargetColor ResolveSingleTarget(Job job, Guid? targetId)
        {
            if (targetId.HasValue)
            {
                return job.GetTargetById(targetId.Value);
            }

            if (job.Targets.Count > 1)
            {
                throw new AmbiguousTargetException(job.Id);
            }

            if (job.Targets.Count != 1)
            {
                throw new JobStandardNotFoundException(job.Id);
            }

            return job.Targets[0];
        }

        /// <summary>
        /// Ceiling division of the row budget by the observer count, the smallest number of rows a
        /// block with one evaluation component takes. Example: budget 7 with 3 observers gives (7 +
        /// 2) / 3 = 3. No budget or zero observers returns null, which is passed on unchanged as
        /// the fetch size.
        /// </summary>
        private static int? ComputeBatchMeasurementBudget(int? remainingRowBudget, int minRowsPerBlock)
        {
            if (!remainingRowBudget.HasValue || minRowsPerBlock == 0)
            {
                return null;
            }

            return (remainingRowBudget.Value + minRowsPerBlock - 1) / minRowsPerBlock;
        }

        /// <summary>
        /// The rows one measurement produces: one per observer per evaluation component of its
        /// over-white spectra. Example: 2 observers and 3 components give 6 rows.
        /// </summary>
        private static int CountRowsPerBlock(
            IReadOnlyList<Spectrum> overWhite,
            int illuminantObserverCount)
        {
            return illuminantObserverCount
                   * MeasurementDtoBuilder.GetEvaluationComponents(overWhite).Count;
        }

        private static IReadOnlyList<BatchMeasurementPreviewRow> TakeBlocksWithinRowBudget(
            IReadOnlyList<BatchMeasurementPreviewRow> measurementRows,
            int? remainingRowBudget,
            int illuminantObserverCount)
        {
            // Without a budget, or with no observers, every fetched row is kept.
            if (!remainingRowBudget.HasValue || illuminantObserverCount == 0)
            {
                return measurementRows;
            }

            var includedBlockCount = 0;
            var rowsUsed = 0;
            // Blocks are added while the rows used are still below the budget, so the last block
            // may overrun it. Example: with budget 5 and 2-row blocks, the counts go 2, 4, then 6,
            // so three blocks are taken.
            while (includedBlockCount < measurementRows.Count && rowsUsed < remainingRowBudget.Value)
            {
                rowsUsed += CountRowsPerBlock(
                    measurementRows[includedBlockCount].Measurement.ReflectanceSpectrumOverWhite,
                    illuminantObserverCount);
                includedBlockCount++;
            }

            // The original list is returned when nothing was cut, so the caller detects overflow
            // by comparing counts alone.
            return includedBlockCount == measurementRows.Count
                ? measurementRows
                : [.. measurementRows.Take(includedBlockCount)];
        }

        private static IList<IlluminantObserverEnum> ResolveIlluminantObservers(Job job, TargetColor target)
        {
            // When job limits don't override target limits and the job has no tolerances of its
            // own, the target's tolerance observers are used, de-duplicated in first-seen order.
            // Otherwise the job's observers are used.
            if (!job.JobLimitsOverrideTargetLimits && job.Tolerances.Count <= 0)
            {
                var illuminantObserversOnTarget = new List<IlluminantObserverEnum>();
                illuminantObserversOnTarget.AddRange(target.Tolerances.Select(t => t.IlluminantObserver).Distinct());

                return illuminantObserversOnTarget;
            }

            return job.IlluminantObservers;
        }

        /// <summary>
        /// Converts one already formatted grid row into the response DTO. The attribute values are
        /// copied as they are; no re-formatting happens here.
        /// </summary>
        private static PreviewGridRowDto ToPreviewGridRowDto(
            Guid id,
            PreviewGridRowTypeEnum type,
            int? measurementSequenceNumber,
            bool excluded,
            IReadOnlyDictionary<string, string> attributeValues)
            => new(id, type, measurementSequenceNumber, excluded)
            {
                AttributeValues = attributeValues.ToDictionary(
                    kvp => kvp.Key, kvp => (object?)kvp.Value)
            };

        /// <summary>
        /// Loads batches for the given targets and groups them by target id.
        /// </summary>
        private async Task<IReadOnlyDictionary<Guid, IReadOnlyList<Batch>>> GetBatchesByTargetIdAsync(
            IReadOnlyList<TargetColor> targets,
            CancellationToken ct)
        {
            var targetIds = targets.Select(t => t.Id).ToList();

            var batches = await _batchRepository.GetByTargetIdsAsync([.. targetIds], false, ct);

            // Targets without batches get no key in the result, so callers must use TryGetValue.
            return batches
                .GroupBy(s => s.TargetId)
                .ToDictionary(g => g.Key, g => (IReadOnlyList<Batch>)[.. g]);
        }

        public async Task<RetrieveJobBatchDataResponseDto> RetrieveJobBatchDataAsync(
            Guid jobId,
            RetrieveJobBatchDataRequestDto request,
            CancellationToken ct)
        {
            var job = await _jobRepository.GetEntityByIdAsync(jobId, false, ct)
                      ?? throw new JobNotFoundException(jobId);

            // The requested target is the standard. Its curve is added first, followed by one
            // curve per resolved row in request order.
            var target = job.GetTargetById(request.TargetId);

            // References are resolved in request order; each one names either a target or a batch
            // measurement.
            var resolvedBatches = await ResolveRequestedBatchesAsync(job, request.BatchIds, ct);

            var spectralCurveData = new List<SpectralCurveDataDto>();

            AddSpectralCurve(spectralCurveData, target.Id, target.ColorName, target.Measurement.ReflectanceSpectrumOverWhite, isStandard: true);

            // Convert each entry to SpectralCurveDataDto
            foreach (var batch in resolvedBatches)
            {
                AddSpectralCurve(spectralCurveData, batch.Id, batch.Label, batch.SpectraOverWhite, isStandard: false);
            }

            // Same override rule as the preview grid: tolerances from the request when sent,
            // otherwise the job's.
            var colorDiffData = _jobColorDifferencePlotDataFacade.GeneratePlotData(
                target,
                resolvedBatches,
                request.Tolerances != null
                    ? ToleranceIlluminantLimitMapper.FromDto(request.Tolerances)
                    : job.Tolerances);

            return new RetrieveJobBatchDataResponseDto(spectralCurveData, colorDiffData);
        }

        /// <summary>
        /// Resolves each requested row reference into its plottable payload, returning the set in
        /// the exact order requested. Batch-row references (<see cref="BatchRowReferenceDto.MeasurementSequenceNumber"/>)
        /// are sequenced against the target's full batch history, not just the requested subset, so
        /// each row keeps its position in the cohort even when other batches and measurements in
        /// that cohort aren't themselves being requested.
        /// </summary>
        private async Task<IReadOnlyList<PlottableBatchData>> ResolveRequestedBatchesAsync(
            Job job,
            IReadOnlyList<BatchRowReferenceDto> references,
            CancellationToken ct)
        {
            // Targets are indexed by id for both kinds of reference. ToDictionary throws if two
            // targets share an id.
            var targetsById = job.Targets.ToDictionary(t => t.Id);

            var resolvedByReference = new Dictionary<BatchRowReferenceDto, PlottableBatchData>();
            var batchMeasurementReferences = new List<BatchRowReferenceDto>();

            // A reference without a measurement sequence number is a target id and resolves
            // directly from the job. A reference with a number is a batch id and is deferred, so
            // all batches load in one call.
            foreach (var r in references)
            {
                if (r.MeasurementSequenceNumber is null)
                {
                    if (!targetsById.TryGetValue(r.Id, out var target))
                    {
                        throw new TargetColorNotFoundException(r.Id);
                    }

                    resolvedByReference[r] = ToPlottableBatchData(target);
                }
                else
                {
                    batchMeasurementReferences.Add(r);
                }
            }

            // Sequence against each affected target's full batch history so measurement positions
            // stay stable regardless of which subset was requested.
            if (batchMeasurementReferences.Count > 0)
            {
                // Batch ids are de-duplicated before loading. Batches belonging to another job are
                // dropped, so a reference to one fails the lookup below.
                var batches = await _batchRepository.GetByIdsAsync(
                    [.. batchMeasurementReferences.Select(r => r.Id).Distinct()], ct);

                var relevantBatches = batches
                    .Where(s => s.JobId == job.Id)
                    .ToDictionary(s => s.Id);

                var batchIdsByTarget = new Dictionary<Guid, List<BatchRowReferenceDto>>();
                foreach (var reference in batchMeasurementReferences)
                {
                    if (!relevantBatches.TryGetValue(reference.Id, out var batch))
                    {
                        throw new TargetColorNotFoundException(reference.Id);
                    }

                    // A batch whose target is not on this job is rejected the same way.
                    if (!targetsById.ContainsKey(batch.TargetId))
                    {
                        throw new TargetColorNotFoundException(reference.Id);
                    }

                    // References are grouped per target, so each target's history is loaded and
                    // sequenced once.
                    if (!batchIdsByTarget.TryGetValue(batch.TargetId, out var referencesForTarget))
                    {
                        referencesForTarget = [];
                        batchIdsByTarget[batch.TargetId] = referencesForTarget;
                    }

                    referencesForTarget.Add(reference);
                }

                var affectedTargets = batchIdsByTarget.Keys
                    .Select(id => targetsById[id])
                    .ToList();

                // The full batch history of every affected target is loaded, not just the
                // requested batches.
                var batchesByTargetId = await GetBatchesByTargetIdAsync(affectedTargets, ct);

                foreach (var (targetId, referencesForTarget) in batchIdsByTarget)
                {
                    var target = targetsById[targetId];
                    // A target with no loaded batches is sequenced against an empty array.
                    var targetBatches = batchesByTargetId.TryGetValue(targetId, out var loadedBatches)
                        ? loadedBatches
                        : Array.Empty<Batch>();

                    var sequencedRows = BatchRowSequencer.Sequence(target, targetBatches);

                    foreach (var reference in referencesForTarget)
                    {
                        var batch = relevantBatches[reference.Id];
                        // SingleOrDefault yields null when nothing matches and throws
                        // InvalidOperationException when two measurements share the sequence
                        // number. Null becomes TargetColorNotFoundException.
                        var measurement = batch.Measurements.SingleOrDefault(
                                              m => m.SequenceNumber == reference.MeasurementSequenceNumber)
                                          ?? throw new TargetColorNotFoundException(reference.Id);

                        // The measurement must also appear in the target's sequenced rows;
                        // otherwise the reference fails with TargetColorNotFoundException.
                        var sequenced = sequencedRows.SingleOrDefault(
                                            seq => seq.Batch.Id == batch.Id &&
                                                   seq.Measurement.SequenceNumber == measurement.SequenceNumber)
                                        ?? throw new TargetColorNotFoundException(reference.Id);

                        // The plotted label is the measurement's own name, not the batch label.
                        resolvedByReference[reference] = ToPlottableBatchData(batch, measurement, measurement.Name);
                    }
                }
            }

            // Projecting over the original references keeps the requested order. Any reference
            // left unresolved throws.
            return [.. references.Select(r => resolvedByReference.TryGetValue(r, out var resolved)
                ? resolved
                : throw new TargetColorNotFoundException(r.Id))];
        }

        /// <summary>
        /// A target row is plotted from the target's own measurement and labelled with its color
        /// name.
        /// </summary>
        private static PlottableBatchData ToPlottableBatchData(TargetColor target)
        {
            return new PlottableBatchData(
                target.Id,
                target.ColorName,
                target.Measurement.ReflectanceSpectrumOverWhite,
                target.Measurement.ReflectanceSpectrumOverBlack,
                target.Measurement.GetColorCoordinatesOverWhite(),
                target.Measurement.SerialNumber,
                target.Measurement.Gloss);
        }

        /// <summary>
        /// A batch row takes the batch id and the given label, but the spectra, coordinates, serial
        /// number and gloss of one specific measurement.
        /// </summary>
        private static PlottableBatchData ToPlottableBatchData(Batch batch, BatchMeasurement measurement, string? label)
        {
            return new PlottableBatchData(
                batch.Id,
                label,
                measurement.ReflectanceSpectrumOverWhite,
                measurement.ReflectanceSpectrumOverBlack,
                measurement.GetColorCoordinatesOverWhite(),
                measurement.SerialNumber,
                measurement.Gloss);
        }

        private void AddSpectralCurve(List<SpectralCurveDataDto> spectralCurveData, Guid id, string? label, IReadOnlyList<Spectrum> overWhite, bool isStandard)
        {
            // An entity without an over-white spectrum is skipped with a warning, so the curve
            // list can be shorter than the inputs. Only the first spectrum is plotted.
            if (overWhite.Count == 0)
            {
                _logger.LogWarning("No over white spectrum for spectral curve data. EntityId={EntityId}", id);
                return;
            }

            spectralCurveData.Add(ToSpectralCurveDataDto(id, label, overWhite[0], isStandard));
        }

        private static SpectralCurveDataDto ToSpectralCurveDataDto(Guid id, string? label, Spectrum spectrumOverWhite,
          bool isStandard)
        {
            var spectrumReflectance = new SpectralDataDto(360, 10, spectrumOverWhite.ReflectanceCurve);
            return new SpectralCurveDataDto(id, label, isStandard, spectrumReflectance);
        }

        // HELPER METHODS
        /// <summary>
        /// Converts coordinates given in a color coordinate space to a coordinates DTO
        /// </summary>
        private ColorCoordinatesDto ToCoordinatesDto(
            ColorCoordinateSpaceEnum coordinateSpace,
            IlluminantObserverEnum illuminantObserver,
            double coordinate1,
            double coordinate2,
            double coordinate3)
        {
            // Dispatches on the coordinate space. Lab, LCh, XYZ and Yxy pass the observer. RGB
            // casts each value to int, truncating toward zero so 127.9 becomes 127, and ignores
            // the observer. Any other value throws UnsupportedColorCoordinateSpaceException.
            return coordinateSpace switch
            {
                ColorCoordinateSpaceEnum.Lab => _coordinateCalculator.LabToCoordinates(
                    coordinate1,
                    coordinate2,
                    coordinate3,
                    illuminantObserver),
                ColorCoordinateSpaceEnum.LCh => _coordinateCalculator.LChToCoordinates(
                    coordinate1,
                    coordinate2,
                    coordinate3,
                    illuminantObserver),
                ColorCoordinateSpaceEnum.XYZ => _coordinateCalculator.XYZToCoordinates(
                    coordinate1,
                    coordinate2,
                    coordinate3,
                    illuminantObserver),
                ColorCoordinateSpaceEnum.Yxy => _coordinateCalculator.YxyToCoordinates(
                    coordinate1,
                    coordinate2,
                    coordinate3,
                    illuminantObserver),
                ColorCoordinateSpaceEnum.RGB => _coordinateCalculator.RGBToCoordinates(
                    (int)coordinate1,
                    (int)coordinate2,
                    (int)coordinate3),
                _ => throw new UnsupportedColorCoordinateSpaceException(coordinateSpace.ToString())
            };
        }

        private static void AddToleranceLimits(
            Job job,
            List<TemplateIlluminantLimit> illuminantLimits)
        {
            // With the override flag set, the template limits become the job's tolerances. Without
            // it they apply only when the job has no targets; otherwise the job keeps the
            // tolerances it was constructed with.
            if (job.JobLimitsOverrideTargetLimits)
            {
                job.SetTolerances(GetTemplateToleranceLimits(illuminantLimits));
                return;
            }

            // Without standards, apply the template tolerances
            if (job.Targets.Count == 0)
            {
                job.SetTolerances(GetTemplateToleranceLimits(illuminantLimits));
            }
        }

        /// <summary>
        /// Each template limit and its configurations are copied one to one into new tolerance
        /// objects, so the job does not share limit objects or lists with the template.
        /// </summary>
        private static List<ToleranceIlluminantLimit> GetTemplateToleranceLimits(List<TemplateIlluminantLimit> illuminantLimits)
        {
            return illuminantLimits.Select(il => new ToleranceIlluminantLimit(
                il.IlluminantObserver,
                il.LimitConfigurations.Select(lc => new ToleranceIlluminantLimitConfiguration(
                    lc.LimitAttributeType,
                    lc.ParentLimitAttributeType,
                    lc.KeyAttributeForJobResult,
                    lc.ManualEditedInnerLimitValues,
                    lc.InnerLimitPercentOfLimit,
                    lc.LimitValue,
                    lc.LowerOuter,
                    lc.LowerInner,
                    lc.UpperInner,
                    lc.UpperOuter,
                    lc.Parameters)).ToList())).ToList();
        }

        private async Task<Template> GetTemplate(Guid templateId, CancellationToken ct)
        {
            // Guid.Empty requests the default template. A missing default is reported with
            // Guid.Empty as the id.
            if (templateId == Guid.Empty)
            {
                var defaultTemplate = await _templateRepository.GetDefaultTemplateAsync(false, ct)
                                      ?? throw new TemplateNotFoundException(Guid.Empty.ToString());

                return defaultTemplate;
            }

            // Otherwise the template is loaded by id, and a missing one throws
            // TemplateNotFoundException with that id.
            return await _templateRepository.GetEntityByIdAsync(templateId, false, ct)
                   ?? throw new TemplateNotFoundException(templateId.ToString());
        }
    }
}
