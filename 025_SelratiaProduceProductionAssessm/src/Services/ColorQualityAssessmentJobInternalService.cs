/*
 * Builds color-quality assessment jobs from stored templates, files them into a folder derived
 * from settings and a date-based path schema, applies request properties and saves them, and later
 * loads them by batch id and turns their conditions and limits into assessment tolerances.
 * Creation flows from CreateFromTemplateOidAsync through CreateColorQualityFromTemplate into
 * InitializeAndSaveColorQualityJobAsync, which ends in SaveJobAsync. AddTargetMeasurementsAsync
 * also ends in SaveJobAsync, so every save goes through the same evaluation and modification-date
 * refresh. Lookup goes from GetEntityInternalAsync through GetColorQualityFullLoadedAsync and
 * FindColorQualityJobsAsync. Tolerance creation walks each condition and limit, mapping
 * illuminant/observer pairs and reading limit values from the job's limit template.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

/// <inheritdoc />
public class ColorQualityAssessmentJobInternalService : IColorQualityAssessmentJobInternalService
{
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IFolderRepository folderRepository;
    private readonly IJobPathBuilder jobPathBuilder;
    private readonly IPathBuilderService pathBuilderService;
    private readonly IJobTargetFactory jobTargetFactory;
    private readonly IColibriLoggerSingleton logger;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly IAssessmentSettingsService assessmentSettingsService;
    private readonly IUserState userState;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    /// <summary>
    /// Concrete shared service, used here only to derive the spectrum evaluation type of a
    /// condition.
    /// </summary>
    private readonly CommonAssessmentJobService commonAssessmentJobService;
    /// <summary>
    /// Holds every known custom property type, so request properties can be resolved by id
    /// regardless of which job, target or sample scope they belong to.
    /// </summary>
    private readonly IPropertyTypeCache propertyTypeCache;
    private readonly IFolderFactory folderFactory;
    private readonly IUserGroupFolderFactory userGroupFolderFactory;
    /// <summary>
    /// Passed to UpdateModificationDate in SaveJobAsync, so the saving principal is stamped on each
    /// save.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

    public ColorQualityAssessmentJobInternalService(
        IColorQualityRepository colorQualityRepository,
        IColorQualityFactory colorQualityFactory,
        IFolderRepository folderRepository,
        IJobPathBuilder jobPathBuilder,
        IPathBuilderService pathBuilderService,
        IJobTargetFactory jobTargetFactory,
        IColibriLoggerSingleton logger,
        IPropertyTypeService propertyTypeService,
        IAssessmentSettingsService assessmentSettingsService,
        IUserState userState,
        IJobMeasurementFactory jobMeasurementFactory,
        CommonAssessmentJobService commonAssessmentJobService,
        IPropertyTypeCache propertyTypeCache,
        IFolderFactory folderFactory,
        IUserGroupFolderFactory userGroupFolderFactory,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider
    )
    {
        this.colorQualityRepository = colorQualityRepository;
        this.colorQualityFactory = colorQualityFactory;
        this.folderRepository = folderRepository;
        this.jobPathBuilder = jobPathBuilder;
        this.pathBuilderService = pathBuilderService;
        this.jobTargetFactory = jobTargetFactory;
        this.logger = logger;
        this.propertyTypeService = propertyTypeService;
        this.assessmentSettingsService = assessmentSettingsService;
        this.userState = userState;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.commonAssessmentJobService = commonAssessmentJobService;
        this.propertyTypeCache = propertyTypeCache;
        this.folderFactory = folderFactory;
        this.userGroupFolderFactory = userGroupFolderFactory;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
    }

    /// <summary>
    /// Loads the template by Oid, clones it into a job whose BusinessId is a fresh sequential guid
    /// string, opens it and saves it as a RealTime job with no request. Because
    /// FindColorQualityJobsAsync filters on BusinessId, that guid string is the batch id the job is
    /// later found by.
    /// </summary>
    public async Task<ColorQuality> CreateFromTemplateOidAsync(Guid templateOid, CancellationToken ct = default)
    {
        ColorQuality colorQualityTemplate = await colorQualityRepository.GetSingleAsync(templateOid, ct);

        ColorQuality colorQualityJob = CreateColorQualityFromTemplate(colorQualityTemplate, SequentialGuidCreator.NewGuid().ToString());
        colorQualityJob.CurrentStatusType = JobStatusTypeEnum.Open;

        await InitializeAndSaveColorQualityJobAsync(colorQualityJob, null, AssessmentGroupTypeEnum.RealTime, ct);

        return colorQualityJob;
    }

    public ColorQuality CreateColorQualityFromTemplate(ColorQuality template, string businessId)
    {
        // The factory keeps the template's job type. BusinessId is assigned afterwards, so
        // whatever the factory set is overwritten.
        ColorQuality colorQualityJob = colorQualityFactory.CreateFromTemplate(template, null, null, template.JobTypeEnum);
        colorQualityJob.BusinessId = businessId;

        return colorQualityJob;
    }

    /// <summary>
    /// Order matters here: name and folder path come from the schema first so a request can
    /// override only the name; the target is replaced before properties are applied so target-level
    /// properties can be located; saving is last so evaluations are rebuilt from the final state.
    /// </summary>
    public async Task InitializeAndSaveColorQualityJobAsync(ColorQuality colorQualityJob, IAssessmentRequest? request, AssessmentGroupTypeEnum assessmentGroupType, CancellationToken ct = default)
    {
        (string folderPath, string jobName) = await ExtractFolderPathAndJobNameAsync(colorQualityJob, ct)
           .ConfigureAwait(false);

        // An empty DesiredContainerName counts as absent. An override replaces only the job name,
        // and the folder path still comes from the schema.
        if (request is not null && !string.IsNullOrEmpty(request.DesiredContainerName))
        {
            logger.Debug("The request defines a desired container name, we use this instead of the schema.");
            jobName = request.DesiredContainerName;
        }

        colorQualityJob.Name = jobName;
        colorQualityJob.AssessmentGroupTypeEnum = assessmentGroupType;

        // Throws when the folder path cannot be created. The name and assessment group were
        // already set on the in-memory job, but nothing has been saved yet.
        await SetFolderAsync(colorQualityJob, folderPath, ct);

        // Ensures that only the required properties exist, discards spare stuff that would complicate serialization
        colorQualityJob.ClearAttributeContexts();

        // Evaluations are removed from the job and from the new target; SaveJobAsync recreates
        // them with CreateEvaluations before persisting.
        colorQualityJob.DeleteEvaluations();

        JobTarget jobTarget = CreateJobTarget(colorQualityJob);
        jobTarget.DeleteEvaluations();

        // Replaces any target carried over from the template with a fresh one built from the job's
        // default condition.
        colorQualityJob.SetTarget(jobTarget);

        // Request properties whose type id is unknown are dropped, with only an info log, and the
        // rest keep their request order.
        List<CustomPropertyReadWriteModel> propertiesFromRequest = [];
        if (request?.Properties is not null)
        {
            foreach (IAssessmentCustomProperty property in request.Properties ?? [])
            {
                CustomPropertyReadWriteModel? customProp = await CreatePropertyAsync(property, ct);
                if (customProp is not null)
                {
                    propertiesFromRequest.Add(customProp);
                }
            }
        }

        await SetCustomPropertiesAsync(colorQualityJob, propertiesFromRequest).ConfigureAwait(false);

        await SaveJobAsync(colorQualityJob, ct);
    }

    public JobTarget CreateJobTarget(ColorQuality colorQuality)
    {
        // The target is built from the job type and default condition with no measurements, so
        // AddTargetMeasurementsAsync must supply them later.
        JobTarget target = jobTargetFactory.CreateTarget(colorQuality.JobTypeEnum, null, [], colorQuality.DefaultCondition);
        target.Classification = JobSequenceClassification.ExtrapolatedRecipes;

        return target;
    }

    public async Task<CustomPropertyReadWriteModel?> CreatePropertyAsync(IAssessmentCustomProperty customProperty, CancellationToken ct = default)
    {
        // Takes the first cached type whose PropertyTypeId matches. The request value is passed
        // through unchanged, so no conversion or validation happens here.
        CustomPropertyTypeReadOnlyModel? customPropertyType = (await propertyTypeCache.GetAllAsync(ct)).FirstOrDefault(i => i.PropertyTypeId == customProperty.PropertyTypeId);
        if (customPropertyType is not null)
        {
            return new CustomPropertyReadWriteModel(customPropertyType, customProperty.Value);
        }

        logger.InfoFormat("Could not find property type for '{0}'.", customProperty.PropertyTypeId);

        return null;
    }

    /// <summary>
    /// First adds any missing job, target and sample property entries for the three ColorQuality
    /// scopes, so the lookups below can find entries the template lacked. Then each optional
    /// property is written to the first match in this order: job domain properties, then target
    /// measurements, then job-sequence measurements. Only that first match is updated. For example,
    /// if a type exists on two target measurements, only the first gets the value. Properties with
    /// no match anywhere are ignored. The property-type queries run with a default cancellation
    /// token.
    /// </summary>
    public async Task SetCustomPropertiesAsync(ColorQuality job, IReadOnlyCollection<CustomPropertyReadWriteModel> optionalCustomProperties)
    {
        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> jobPropertyTypes =
            await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityJob, default).ConfigureAwait(false);

        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> targetPropertyTypes =
            await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityTarget, default).ConfigureAwait(false);

        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> measurementPropertyTypes =
            await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualitySample, default).ConfigureAwait(false);

        propertyTypeService.AddMissingCustomProperties(job, jobPropertyTypes, targetPropertyTypes, measurementPropertyTypes);

        if (optionalCustomProperties.Count > 0)
        {
            foreach (CustomPropertyReadWriteModel optionalProperty in optionalCustomProperties)
            {
                string propertyTypeId = optionalProperty.Type?.PropertyTypeId ?? "";

                // first check if the property lives within the "centric" domain properties
                ColorQualityDomainCustomProperty? found = job.DomainCustomProperties.FirstOrDefault(i => i.PropertyTypeId == propertyTypeId);
                if (found is not null)
                {
                    found.PropertyValue = optionalProperty.PropertyValue;
                    continue;
                }

                logger.DebugFormat("Property Type '{0}' does not exist for ColorQuality jobs - look for in target.", propertyTypeId);
                // A null Target or Measurements gives null here, which falls through to the
                // job-sequence search.
                ColorQualityJobMeasurementDomainCustomProperty? foundInTarget = job.Target?.Measurements?.SelectMany(m => m.DomainCustomProperties)
                   .FirstOrDefault(p => p.PropertyTypeId == propertyTypeId);
                if (foundInTarget is null)
                {
                    logger.DebugFormat("Property Type '{0}' does not exist for ColorQuality target - look for in sample.", propertyTypeId);
                    ColorQualityJobMeasurementDomainCustomProperty? foundInMeasurement = job.JobSequences?
                       .SelectMany(jobSequence => jobSequence.Measurements)
                       .SelectMany(m => m.DomainCustomProperties)
                       .FirstOrDefault(p => p.PropertyTypeId == propertyTypeId);

                    foundInTarget = foundInMeasurement;
                }

                // foundInTarget now holds either the target match or the sequence match, so one
                // assignment covers both.
                if (foundInTarget is not null)
                {
                    foundInTarget.PropertyValue = optionalProperty.PropertyValue;
                }
            }
        }
    }

    /// <summary>
    /// Evaluations are recreated and attribute and derived properties refreshed before the
    /// modification date is stamped and the job persisted. Both initialization and
    /// AddTargetMeasurementsAsync rely on this sequence.
    /// </summary>
    public async Task SaveJobAsync(ColorQuality colorQualityJob, CancellationToken ct)
    {
        colorQualityJob.CreateEvaluations();
        colorQualityJob.TouchAttributeProperties();
        colorQualityJob.UpdateProperties();
        colorQualityJob.UpdateModificationDate(selratiaClaimsPrincipalProvider);

        await colorQualityRepository.SaveAsync(colorQualityJob, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the repository's result directly, without progress reporting.
    /// </summary>
    public async Task<bool> DeleteColorQualityAsync(ColorQuality colorQualityJob, CancellationToken cancellationToken = default) =>
        await colorQualityRepository.DeleteAsync(colorQualityJob, cancellationToken, progress: null);

    /// <summary>
    /// Runs in two phases with distinct exception types. Failures while mapping the standards to
    /// CQSamples or creating measurements become CreateTargetMeasurementsException. Failures
    /// building the target or saving become UpdateAssessmentJobTargetException, and that includes
    /// cancellation during the save. Only the original message is passed on. No images are used and
    /// the substrate is not excluded.
    /// </summary>
    public async Task<ColorQuality> AddTargetMeasurementsAsync(ColorQuality colorQualityJob, IEnumerable<Selratia.Domain.DbEntities.SampleAggregate.Sample> standards, CancellationToken cancellationToken = default)
    {
        List<JobMeasurement> measurements;

        try
        {
            measurements = jobMeasurementFactory.CreateFromColorQualitySamplesAndImages(
                colorQualityJob,
                standards.Select(SampleMapper.ToCQSample<Produce.Cq.Entities.Sample.CQSample>).ToList(),
                Enumerable.Empty<JobTargetImage>().ToList(),
                excludeSubstrate: false
            );
        }
        catch (Exception e)
        {
            throw new CreateTargetMeasurementsException(e.Message);
        }

        try
        {
            JobTarget jobTarget = jobTargetFactory.CreateFromColorQualityAndMeasurements(colorQualityJob, measurements);
            // The in-memory job keeps the new target even if the save below fails.
            colorQualityJob.SetTarget(jobTarget);

            await SaveJobAsync(colorQualityJob, cancellationToken);
        }
        catch (Exception e)
        {
            throw new UpdateAssessmentJobTargetException(e.Message);
        }

        return colorQualityJob;
    }

    public async Task<ColorQuality> GetEntityInternalAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        // A missing batch id gives NotFoundException. Several jobs sharing the id surface as
        // DuplicateNameException from GetColorQualityFullLoadedAsync.
        return await GetColorQualityFullLoadedAsync(identifier.BatchId, ct) ?? throw new NotFoundException(identifier.BatchId);
    }

    /// <summary>
    /// Searches the data base with Identifier.
    /// </summary>
    public async Task<IList<ColorQuality>> FindColorQualityJobsAsync(string batchId, CancellationToken cancellationToken)
    {
        // The navigation-mode result is only used to count matches and obtain the Oid for the full
        // load.
        var filterSetBusinessIdAndVersionNumber = new ColorQualityFilterSet();
        filterSetBusinessIdAndVersionNumber.AddBusinessIds(batchId);
        filterSetBusinessIdAndVersionNumber.ForNavigation = true;

        return await colorQualityRepository.GetByFilterAsync(filterSetBusinessIdAndVersionNumber, cancellationToken);
    }

    /// <summary>
    /// Searches a ColorQuality job by BatchId.
    /// </summary>
    public async Task<ColorQuality?> GetColorQualityFullLoadedAsync(string batchId, CancellationToken cancellationToken)
    {
        // Resolves in two queries: a navigation query by business id to check uniqueness, then a
        // reload by Oid with ForNavigation off and at most 20 job sequences. Zero matches return
        // null and more than one throw. If the reload finds nothing, ArgumentNullException is
        // thrown.
        IList<ColorQuality> found = await FindColorQualityJobsAsync(batchId, cancellationToken);

        if (found.Count == 0)
        {
            return null;
        }

        if (found.Count > 1)
        {
            throw new Selratia.Produce.ProductionAssessment.Domain.Exceptions.DuplicateNameException(batchId);
        }

        var filterSet = new ColorQualityFilterSet(found.Single().Oid);
        filterSet.ForNavigation = false;
        filterSet.MaxJobSequences = 20;
        ColorQuality? colorQualityFullLoaded = (await colorQualityRepository.GetByFilterAsync(filterSet, cancellationToken)).FirstOrDefault();

        ArgumentNullException.ThrowIfNull(colorQualityFullLoaded, nameof(colorQualityFullLoaded));

        return colorQualityFullLoaded;
    }

    private async Task<(string FolderPath, string JobName)> ExtractFolderPathAndJobNameAsync(ColorQuality colorQualityJob, CancellationToken ct)
    {
        // Empty or null overrides fall back to "ProductionAssessment" as the destination folder
        // and a year/month/day/time schema.
        IAssessmentSettings settings = await assessmentSettingsService.GetSettingsAsync(ct).ConfigureAwait(false);

        string destinationFolderPath = string.IsNullOrEmpty(settings.ColorQualitySaveDestinationPathOverride) ? "ProductionAssessment" : settings.ColorQualitySaveDestinationPathOverride;
        string pathSchema = string.IsNullOrEmpty(settings.ColorQualitySavePathSchemaOverride) ? "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>" : settings.ColorQualitySavePathSchemaOverride;

        // These are written into the job's template data because jobPathBuilder builds the path
        // from the job itself. They also remain on the saved job.
        colorQualityJob.Settings.TemplateData.DestinationFolderPath = destinationFolderPath;
        colorQualityJob.Settings.TemplateData.SavePathSchema = pathSchema;

        string fullPath = await jobPathBuilder.GetPathAndNameAsync(colorQualityJob, ct);
        string jobName;
        string folderPath;
        // The combined path from the builder is split into the folder part, used for
        // SetFolderAsync, and the name part, used as the job name.
        pathBuilderService.SplitPathAndName(fullPath, out folderPath, out jobName);

        return (folderPath, jobName);
    }

    private async Task SetFolderAsync(ColorQuality colorQualityJob, string folderPath, CancellationToken ct)
    {
        // Creates any missing folders along the path with group-admin inheritance and returns the
        // leaf folder. A null result is turned into a generic Exception.
        var folder = await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(
            userState, folderPath,
            FolderType.ColorQuality,
            new FolderCreationOption(FolderCreationGroupInheritanceEnum.GroupAdminInheritance),
            logger,
            folderFactory,
            userGroupFolderFactory,
            ct
        );

        if (folder is null)
        {
            throw new Exception($"Could not create folder with path '{folderPath}'.");
        }

        // Moves the job into the leaf folder through the repository.
        await colorQualityJob.ChangeFolderAsync(folderRepository, folder.Oid);
    }

    /// <inheritdoc/>
    public IReadOnlyCollection<IAssessmentTolerance> CreateTolerances(ColorQuality job) =>
        [.. CreateTolerancesWithSourceConditions(job).Select(x => x.Tolerance)];

    /// <summary>
    /// Creates the tolerances from the job's conditions and limits, keeping the
    /// corresponding facts condition alongside each tolerance.
    /// </summary>
    public IReadOnlyCollection<(JobCondition Condition, IAssessmentTolerance Tolerance)> CreateTolerancesWithSourceConditions(ColorQuality job)
    {
        // Yields one entry per condition-and-limit pair, in condition then limit order. For
        // example, two conditions where the first has three limits and the second cannot be mapped
        // give three entries, all paired with the first condition.
        var results = new List<(JobCondition Condition, IAssessmentTolerance Tolerance)>();

        foreach (JobCondition jobCondition in job.Conditions)
        {
            IlluminantObserverEnum illuminantObserverFirst;
            try
            {
                illuminantObserverFirst = IlluminantObserverMapper.MapIlluminantObserverEnum(jobCondition.GetStdIlluminantObserver());
            }
            catch (Exception ex) when (ex is NotImplementedException or ArgumentOutOfRangeException)
            {
                // Conditions with illuminant/observer pairs that cannot be mapped are skipped so
                // the remaining, supported conditions still produce tolerances.
                logger.WarnFormat(
                    "ColorQuality job condition with illuminant '{0}' and observer '{1}' could not be mapped to a supported illuminant/observer combination; its tolerances will be excluded.",
                    jobCondition.StdIlluminant, jobCondition.StdObserver);
                continue;
            }
            // Computed once per condition and shared by all its limits.
            SpectrumEvaluationTypeEnum spectrumEvaluationType = CreateSpectrumEvaluation(jobCondition);

            foreach (JobLimit jobLimit in jobCondition.QcColorQualityLimits)
            {
                // Attributes like MetamerismIndex1/2/3 require a second illuminant from settings parameters
                IlluminantObserverEnum illuminantObserverSecond = CreateIlluminantObserverSecond(jobLimit, jobCondition, job);

                // Each tolerance is keyed by the limit's attribute Oid and carries one limit entry
                // per value in the job's limit template. The second illuminant/observer lookup
                // sits outside the try above, so a mapping failure there propagates to the caller.
                var toleranceModel = new AssessmentTolerance(
                        jobLimit.AttributeType.AttributeOid,
                        CreateToleranceLimits(jobLimit, job.Settings),
                        illuminantObserverFirst,
                        illuminantObserverSecond,
                        spectrumEvaluationType
                    );

                results.Add((jobCondition, toleranceModel));
            }
        }

        return results;
    }

    private SpectrumEvaluationTypeEnum CreateSpectrumEvaluation(JobCondition jobCondition)
    {
        SpecularGeometryType specularGeometryType = jobCondition.GetSpecularGeometryType();

        // Delegates to the shared service, which combines the condition's specular geometry with
        // its specular type.
        return commonAssessmentJobService.GetSpectrumEvaluationTypeEnum(specularGeometryType, jobCondition.SpecularType);
    }

    /// <summary>
    /// One tolerance limit per template value. For example, template values indexed 0, 1 and 2 give
    /// three limits, each reading its borders from jobLimit at that index.
    /// </summary>
    public IReadOnlyCollection<IAssessmentToleranceLimit> CreateToleranceLimits(JobLimit jobLimit, JobSettings jobSettings) =>
        jobSettings.LimitTemplate.TemplateValues
            .Select(i => CreateAssessmentToleranceLimit(jobLimit, i)).ToList();


    /// <summary>
    /// For other attributes, the second pair is the condition's own illuminant and observer. For
    /// MetamerismIndex1, 2 or 3, the illuminant comes from StdIlluminant1, 2 or 3 in the parameters
    /// stored under MetamerismIndexResult, falling back to the condition's illuminant when that
    /// setting is null. For example, MetamerismIndex2 with StdIlluminant2 unset uses the
    /// condition's illuminant. The observer is always the condition's.
    /// </summary>
    private IlluminantObserverEnum CreateIlluminantObserverSecond(JobLimit jobLimit, JobCondition jobCondition, ColorQuality job)
    {
        // GetParameter throws if there is no such USettings for the attribute - Limits exist before settings creation -
        if (jobLimit.AttributeType != AttributeType.MetamerismIndex1 &&
            jobLimit.AttributeType != AttributeType.MetamerismIndex2 &&
            jobLimit.AttributeType != AttributeType.MetamerismIndex3)
        {
            return MapIlluminantObserver(jobCondition.StdIlluminant);
        }

        ParametersIndexOfMetamerism metamerismSettings =
            job.Settings.JobAttributeSettings.GetParameter<ParametersIndexOfMetamerism>(AttributeType.MetamerismIndexResult.AttributeOid);

        StdIlluminant stdIlluminant = jobLimit.AttributeType switch
        {
            var attributeType when attributeType == AttributeType.MetamerismIndex1 => metamerismSettings.StdIlluminant1 ?? jobCondition.StdIlluminant,
            var attributeType when attributeType == AttributeType.MetamerismIndex2 => metamerismSettings.StdIlluminant2 ?? jobCondition.StdIlluminant,
            var attributeType when attributeType == AttributeType.MetamerismIndex3 => metamerismSettings.StdIlluminant3 ?? jobCondition.StdIlluminant,
            _ => jobCondition.StdIlluminant
        };

        return MapIlluminantObserver(stdIlluminant);

        // Captures jobCondition so every second pair uses the condition's observer, whichever
        // illuminant is chosen.
        IlluminantObserverEnum MapIlluminantObserver(StdIlluminant illuminant)
        {
            return IlluminantObserverMapper.MapIlluminantObserverEnum(StdIlluminantObserver.TryFromIllAndObs(illuminant, jobCondition.StdObserver));
        }
    }

    /// <summary>
    /// The template entry's Index selects which lower and upper border values are read from the
    /// limit, and is kept as the limit's index.
    /// </summary>
    public AssessmentToleranceLimit CreateAssessmentToleranceLimit(JobLimit jobLimit, JobLimitValueTemplate i)
    {
        return new AssessmentToleranceLimit(
            index: i.Index,
            lower: jobLimit.GetLowerBorderLimitValue(i.Index),
            upper: jobLimit.GetUpperBorderLimitValue(i.Index)
        );
    }
}
