/*
 * Builds ColorQuality jobs and templates: empty ones stamped with the current user and UTC time,
 * jobs from a target and sequences, copies of a template, artificial jobs from Lab/LCh colours,
 * and correction jobs from CQRecipe results. Most paths end in CreateEmpty, and copies go through
 * CreateFromTemplate, which clones the template's conditions, rebuilds target and sequences
 * against those clones, and then rebinds measurement evaluations to the new condition Oids. The
 * class holds only injected collaborators. The sub-factories build the parts, and this class wires
 * them into one ColorQuality in a fixed order.
 */
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Tracking;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

/// <summary>
/// Assembles jobs from parts made by the injected sub-factories (targets, sequences, substrates,
/// conditions, limits, measurements and recipes) and keeps no per-call state, so every public
/// method returns a newly assembled ColorQuality.
/// </summary>
public class ColorQualityFactory : EntityFactoryBase<ColorQuality>,
    IColorQualityFactory
{
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly IJobTargetFactory jobTargetFactory;
    private readonly IJobSequenceFactory jobSequenceFactory;
    private readonly IJobSubstrateFactory jobSubstrateFactory;
    private readonly IJobConditionFactory jobConditionFactory;
    private readonly IJobSettingsFactory jobSettingsFactory;
    private readonly IJobLimitFactory jobLimitFactory;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
    private readonly IColibriLoggerSingleton logger;
    private readonly IColorQualityValidationService colorQualityValidationService;
    /// <summary>
    /// Supplies the claims principal whose user id and oid CreateEmpty writes onto every new job.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    /// <summary>
    /// Never queried directly here; it is only handed to the job's AddNewSequences and
    /// AddOrReplaceNewSequence calls.
    /// </summary>
    private readonly IColorQualityRepository colorQualityRepository;
    /// <summary>
    /// Used only when a substrate has to be rebuilt from a spectrum stored in a measurement's
    /// calculation parameters.
    /// </summary>
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    /// <summary>
    /// Used only when a legacy Recipe is mapped to a CQRecipe in CreateFromAllowedElements.
    /// </summary>
    private readonly ISumLimitsFactory sumLimitsFactory;


    public ColorQualityFactory(IDateTimeAdapter dateTimeAdapter,
        IJobTargetFactory jobTargetFactory, IJobSequenceFactory jobSequenceFactory,
        IJobSubstrateFactory jobSubstrateFactory, IJobConditionFactory jobConditionFactory,
        IJobSettingsFactory jobSettingsFactory, IJobLimitFactory jobLimitFactory,
        IJobMeasurementFactory jobMeasurementFactory, IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
        IColibriLoggerSingleton logger, IColorQualityValidationService colorQualityValidationService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, IColorQualityRepository colorQualityRepository,
        IColorCoordinateCalculator colorCoordinateCalculator, ISumLimitsFactory sumLimitsFactory)
    {
        this.dateTimeAdapter = dateTimeAdapter;
        this.jobTargetFactory = jobTargetFactory;
        this.jobSequenceFactory = jobSequenceFactory;
        this.jobSubstrateFactory = jobSubstrateFactory;
        this.jobConditionFactory = jobConditionFactory;
        this.jobSettingsFactory = jobSettingsFactory;
        this.jobLimitFactory = jobLimitFactory;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
        this.logger = logger;
        this.colorQualityValidationService = colorQualityValidationService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.colorQualityRepository = colorQualityRepository;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.sumLimitsFactory = sumLimitsFactory;
    }

    /**
     * It copies the given color quality
     */
    public ColorQuality Create(ColorQuality colorQuality)
    {
        // Because an explicit job type equal to the template's is passed, CreateFromTemplate takes
        // its "same type" branch. The template's own target is passed, so it is not rebuilt at the
        // template-target step but still goes through jobTargetFactory.CreateTarget once inside
        // the Create overloads. The template's sequences are recreated through jobSequenceFactory.
        return CreateFromTemplate(colorQuality, colorQuality.JobSequences, colorQuality.Target,
            colorQuality.JobTypeEnum);
    }

    /// <summary>
    /// Same as CreateEmpty, except that the result is flagged as a template.
    /// </summary>
    public ColorQuality CreateEmptyTemplate(JobTypeEnum jobTypeEnum)
    {
        var job = CreateEmpty(jobTypeEnum);
        job.IsTemplate = true;
        return job;
    }

    /// <summary>
    /// Starting point for every job built here. The parameterless Create() yields the entity, and
    /// this method replaces its collections with new empty tracking collections, clears target and
    /// substrate, applies default settings, and stamps owner and times. Callers then fill in
    /// target, sequences and conditions.
    /// </summary>
    public ColorQuality CreateEmpty(JobTypeEnum jobTypeEnum)
    {
        var job = Create();
        
        job.JobTypeEnum = jobTypeEnum;
        job.JobSequences = new ManualTrackingCollection<JobSequence>();
        job.Conditions = new ManualTrackingCollection<JobCondition>();
        job.JobEvaluations = new ManualTrackingCollection<JobEvaluation>();
        job.SetTarget(null);
        job.Substrate = null;

        jobSettingsFactory.SetSettings(job);

        // The principal must be available, because UserId and UserOid are read from it without a
        // null check.
        var user = colibriClaimsPrincipalProvider.ClaimsPrincipal;
        job.ColibriUser = user.UserId();
        job.ColibriUserOid = user.UserOid();

        // UtcNow is read once, so CreationDate and ModificationDate start out identical.
        var date = dateTimeAdapter.UtcNow;
        job.CreationDate = date;
        job.ModificationDate = date;

        // Empty strings rather than null are used for BusinessId and Name. CreateFromTemplate and
        // the correction path rely on these fields being set.
        job.BusinessId = "";
        job.CurrentStatusType = JobStatusTypeEnum.NotStarted;
        job.Name = "";
        return job;
    }

    /**
     * Does not create job-sequences.
     */
    public ColorQuality Create(JobTarget target, JobType jobType)
    {
        return Create(target, jobType.TypeEnum);
    }

    /// <summary>
    /// The target is required and attached as given, without passing through jobTargetFactory. This
    /// differs from the condition-aware overloads below, which attach the result of
    /// jobTargetFactory.CreateTarget instead.
    /// </summary>
    public ColorQuality Create(JobTarget target, JobTypeEnum jobTypeEnum)
    {
        NullCheck(target, nameof(target));

        var newColorQuality = CreateEmpty(jobTypeEnum);
        newColorQuality.SetTarget(target);
        return newColorQuality;
    }

    /**
     * Creates a color-quality-job. (Child Relationships).
     */
    public ColorQuality Create(JobTarget target, JobSequence jobSequence, JobTypeEnum jobTypeEnum,
        JobCondition condition, IReadOnlyCollection<JobCondition> allConditions)
    {
        // The sequence is checked here because a list holding a null element would pass the null
        // check of the list overload.
        NullCheck(jobSequence, nameof(jobSequence));

        return Create(target, new List<JobSequence> { jobSequence }, jobTypeEnum, condition, allConditions);
    }

    /**
     * Creates a color-quality-job. (No Child Relationships (measurements..)).
     */
    public ColorQuality Create(JobTarget target, JobType jobType, JobCondition condition,
        IReadOnlyCollection<JobCondition> allConditions)
    {
        return Create(target, jobType.TypeEnum, condition, allConditions);
    }

    /**
     * Creates a color-quality-job. (No Child Relationships (measurements..)).
     */
    public ColorQuality Create(JobTarget target, JobTypeEnum jobTypeEnum, JobCondition condition,
        IReadOnlyCollection<JobCondition> allConditions)
    {
        var newColorQuality = CreateEmpty(jobTypeEnum);
        if (target != null)
        {
            newColorQuality.SetTarget(jobTargetFactory.CreateTarget(jobTypeEnum, target, condition,
                allConditions));
        }

        return newColorQuality;
    }

    /**
     * Creates a color-quality-job. (With Child Relationships (measurements..)).
     */
    public ColorQuality Create(JobTarget target, IList<JobSequence> jobSequences, JobTypeEnum jobTypeEnum,
        JobCondition condition, IReadOnlyCollection<JobCondition> allConditions)
    {
        // Only null is rejected, so an empty list is allowed and simply adds no sequences.
        NullCheck(jobSequences, nameof(jobSequences));

        var newColorQuality = Create(target, jobTypeEnum, condition, allConditions);

        // Sequences are recreated by jobSequenceFactory for the given type and conditions, with
        // null as the second argument. They are then added through the job, which receives the
        // repository.
        newColorQuality.AddNewSequences(colorQualityRepository, jobSequenceFactory.CreateSequences(jobTypeEnum,
            null, jobSequences, condition, allConditions));
        return newColorQuality;
    }

    /**
     * Creates a color-quality-job with Child Relationships (measurements..) and condition "Unknown and absent
     * from the specified template". This is a copy or cloning mechanism for color-quality-job.
     */
    public ColorQuality CreateFromTemplate(ColorQuality template,
        IList<JobSequence> jobSequences = null,
        JobTarget target = null, JobTypeEnum? jobTypeEnum = null)
    {
        Check.ArgumentNullCheck(template, nameof(template), nameof(CreateFromTemplate));

        // A null list becomes empty, so Create(target, IList...) adds no sequences instead of
        // failing its null check.
        jobSequences ??= new List<JobSequence>();

        // A target is derived from the template only when the caller gave neither a target nor a
        // job type. For example, CreateFromTemplate(t, null, null, otherType) leaves target null,
        // so the new job has no target even if t has one. This first build uses the template's own
        // conditions, and the result is built again against the cloned conditions inside Create.
        if (target == null && template.Target != null && jobTypeEnum == null)
        {
            target = jobTargetFactory.CreateTarget(template.JobTypeEnum, template.Target,
                template.DefaultCondition, template.Conditions);
        }

        JobCondition defaultConditionOfTemplate = null;
        Guid? oidOfNewDefaultCondition = null;
        List<JobCondition> newConditions = new();
        if (template.Conditions != null && template.Conditions.Count > 0)
        {
            // Clones are ordered by Sequence, so newConditions[0] is the condition with the lowest
            // Sequence. That one becomes the fallback default below.
            foreach (var condition in template.Conditions.OrderBy(i => i.Sequence))
            {
                var newCondition = jobConditionFactory.Create(condition);
                newConditions.Add(newCondition);
            }

            // The default is matched by Name among the clones. If the template's default is named
            // "A" and no clone is named "A", the target and sequences are built against
            // newConditions[0], but oidOfNewDefaultCondition stays null, so the job ends up with
            // no DefaultConditionOid. When the template has no conditions, both values stay null
            // and newConditions is empty.
            if (template.DefaultCondition != null)
            {
                var nameOfDefault = template.DefaultCondition?.Name ?? "";
                var defaultCondition = newConditions.FirstOrDefault(i => i.Name == nameOfDefault);
                defaultConditionOfTemplate = defaultCondition ?? newConditions[0];
                oidOfNewDefaultCondition = defaultCondition?.Oid;
            }
        }

        ColorQuality newColorQuality;
        // A job type that is supplied but equal to the template's behaves exactly like no type at
        // all.
        if (jobTypeEnum.HasValue && jobTypeEnum.Value != template.JobTypeEnum)
        {
            newColorQuality = Create(target, jobSequences, jobTypeEnum.Value, defaultConditionOfTemplate,
                newConditions);
        }
        else
        {
            newColorQuality = Create(target, jobSequences, template.JobTypeEnum, defaultConditionOfTemplate,
                newConditions);
        }

        // Clones are attached only after target and sequences were built. During those builds they
        // were passed only as the allConditions argument.
        foreach (var condition in newConditions)
        {
            newColorQuality.AddNewCondition(condition);
        }

        // Set after the conditions are attached, so the Oid refers to a condition already in the
        // job.
        newColorQuality.DefaultConditionOid = oidOfNewDefaultCondition;
        // Must run after the conditions are attached, because it walks newColorQuality.Conditions.
        RemoveOrphanTargetLimits(newColorQuality);
        if (template.Substrate != null)
        {
            // The substrate is built against the template's original default condition and
            // condition list, not against the clones.
            newColorQuality.Substrate = jobSubstrateFactory.CreateSubstrate(template.Substrate,
                template.DefaultCondition, template.Conditions);
        }

        // This check comes after target, sequences and conditions were already built. On failure,
        // that work is discarded along with the exception.
        if (template.Settings == null)
        {
            throw new InvalidOperationException($"template.{nameof(template.Settings)} == null");
        }

        newColorQuality.ColorQualityReportTemplateOid = template.ColorQualityReportTemplateOid;
        newColorQuality.ColorQualityReportTemplatePath = template.ColorQualityReportTemplatePath;
        // Replaces the settings that jobSettingsFactory applied in CreateEmpty with a DeepClone of
        // the template's settings.
        newColorQuality.SetSettings(template.Settings.DeepClone<JobSettings>());
        if (newColorQuality.Settings.TemplateData == null)
        {
            newColorQuality.Settings.TemplateData = new JobTemplateData();
        }

        // Records which template, and which template folder, the job came from.
        newColorQuality.Settings.TemplateData.TemplateName = template.Name;
        newColorQuality.Settings.TemplateData.TemplateFolderOid = template.FolderOid;
        // The template's TemplateData is read directly: the JobSettings.TemplateData getter
        // creates the object when missing, for the template as for the clone, so it is never null.
        newColorQuality.Settings.TemplateData.JobVisibilitySettings.ShowAllUiParts =
            template.Settings.TemplateData.JobVisibilitySettings.ShowAllUiParts;
        // The template's status overrides the NotStarted set by CreateEmpty.
        newColorQuality.CurrentStatusType = template.CurrentStatusType;
        newColorQuality.ColorQualityTemplateOid = template.Oid;
        newColorQuality.ColorQualityReportTemplateOid = template.ColorQualityReportTemplateOid;
        newColorQuality.ColorQualityReportTemplatePath = template.ColorQualityReportTemplatePath;
        // The copy sits in no folder and has empty Name and BusinessId, and it is a plain job.
        // CreateTemplateFromTemplate sets IsTemplate back to true afterwards.
        newColorQuality.FolderOid = null;
        newColorQuality.Name = "";
        newColorQuality.IsTemplate = false;
        newColorQuality.BusinessId = "";
        newColorQuality.Memo = template.Memo;

        // template.DomainCustomProperties must not be null. Each entry is wrapped in a new
        // ColorQualityDomainCustomProperty constructed from it.
        foreach (var templateDomainCustomProperty in template.DomainCustomProperties)
        {
            newColorQuality.AddCustomProperties(new ColorQualityDomainCustomProperty(templateDomainCustomProperty));
        }

        // Runs last, so evaluations on the final target are pointed at the Oids of the cloned
        // conditions.
        FixJobMeasurementEvaluation(newColorQuality);

        return newColorQuality;
    }

    /// <summary>
    /// Deletes, from every condition, the target limits whose TargetMeasurementOid names no
    /// measurement of the job's current target. When the target is missing or has no measurements,
    /// nothing is removed at all.
    /// </summary>
    private static void RemoveOrphanTargetLimits(ColorQuality colorQuality)
    {
        if (colorQuality.Target?.Measurements == null || !colorQuality.Target.Measurements.Any())
        {
            return;
        }

        var measurementOidList = colorQuality.Target.Measurements.Select(m => m.Oid).ToList();

        foreach (var condition in colorQuality.Conditions)
        {
            // Oids are collected first and deleted in a second loop, so the condition's limits are
            // not changed while GetTargetJobLimits is being enumerated.
            var deleteLimitOids = new List<Guid>();
            foreach (var limit in condition.GetTargetJobLimits())
            {
                if (!measurementOidList.Contains(limit.TargetMeasurementOid ?? Guid.Empty))
                {
                    deleteLimitOids.Add(limit.Oid);
                }
            }

            foreach (var oid in deleteLimitOids)
            {
                condition.DeleteJobLimit(oid);
            }
        }
    }

    /// <summary>
    /// Maps each old condition Oid to the Oid of the new condition with the same Name. The
    /// comparison uses string.Equals, which is case-sensitive and ordinal. The first match wins, so
    /// several new conditions sharing a name all map to the first one. An old condition with no
    /// namesake throws NullReferenceException, and repeating an old Oid makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<Guid, Guid> CreateLinkOldNewConditionDictionaryFrom(ColorQuality oldColorQuality,
        ColorQuality newColorQuality)
    {
        var oldNewConditions = new Dictionary<Guid, Guid>();

        foreach (var oldCondition in oldColorQuality.Conditions)
        {
            var newCondition = newColorQuality.Conditions.FirstOrDefault(c => c.Name.Equals(oldCondition.Name));
            if (newCondition == null)
            {
                throw new NullReferenceException($"condition {oldCondition.Name} not found");
            }

            oldNewConditions.Add(oldCondition.Oid, newCondition.Oid);
        }

        return oldNewConditions;
    }

    /**
     * Creates a color-quality-template with Child Relationships (measurements..) and condition "Unknown and
     * absent from the specified template". This is a copy or cloning mechanism for color-quality-template.
     */
    public ColorQuality CreateTemplateFromTemplate(ColorQuality template,
        IList<JobSequence> jobSequences = null,
        JobTarget target = null, JobTypeEnum? jobTypeEnum = null)
    {
        var colorQuality = CreateFromTemplate(template, jobSequences, target, jobTypeEnum);
        colorQuality.IsTemplate = true;
        return colorQuality;
    }

    /**
     * Creates a ColorQuality with a single measurement and a single condition. Typically used for artificial
     * data when the normal measurement process is not involved.
     */
    public ColorQuality CreateArtificial(IColorCoordLabCh targetColor,
        ColorQualitySpectrumFormat spectrumFormat,
        IEvaluation colorCondition, JobTypeEnum jobTypeEnum, double? thicknessInMm)
    {
        return CreateArtificial([targetColor], spectrumFormat, colorCondition, jobTypeEnum, thicknessInMm);
    }

    /**
     * Creates a ColorQuality with a single measurement and a single condition. Typically used for artificial
     * data when the normal measurement process is not involved.
     */
    public ColorQuality CreateArtificial(IColorCoordLabCh targetColor,
        IColorCoordLabCh sampleColorForFirstSequence,
        ColorQualitySpectrumFormat spectrumFormat,
        IEvaluation colorCondition, JobTypeEnum jobTypeEnum, double? thicknessInMm)
    {
        return CreateArtificial([targetColor], [sampleColorForFirstSequence], spectrumFormat, colorCondition,
            jobTypeEnum, thicknessInMm);
    }

    /**
     * Creates a ColorQuality with a single measurement and a single condition. Typically used for artificial
     * data when the normal measurement process is not involved.
     */
    public ColorQuality CreateArtificial(IList<IColorCoordLabCh> targetColors,
        IList<IColorCoordLabCh> sampleColorsForFirstSequence,
        ColorQualitySpectrumFormat spectrumFormat,
        IEvaluation colorCondition, JobTypeEnum jobTypeEnum, double? thicknessInMm)
    {
        var colorQuality = CreateArtificial(targetColors, spectrumFormat, colorCondition, jobTypeEnum,
            thicknessInMm);
        var artificialJobSequence = jobSequenceFactory.CreateArtificial(jobTypeEnum,
            null, sampleColorsForFirstSequence, spectrumFormat, colorCondition, thicknessInMm);
        colorQuality.AddOrReplaceNewSequence(colorQualityRepository, artificialJobSequence, null);
        return colorQuality;
    }

    /**
     * Creates a ColorQuality with a single measurement and a single condition. Typically used for artificial
     * data when the normal measurement process is not involved.
     */
    public ColorQuality CreateArtificial(IList<IColorCoordLabCh> targetColors,
        ColorQualitySpectrumFormat spectrumFormat,
        IEvaluation colorCondition, JobTypeEnum jobTypeEnum, double? thicknessInMm)
    {
        var jobTarget = jobTargetFactory.CreateArtificial(targetColors, spectrumFormat,
            colorCondition, jobTypeEnum, null, thicknessInMm);

        // Sequences not created job - Sequences are not created for color quality (only target / template).
        return Create(jobTarget, jobTypeEnum);
    }

    #region Create job from given data

    /**
     * Creates a color-quality-job from the given data.
     */
    public ColorQuality CreateFromRecipes(ColorQuality template, IList<CQResult> results)
    {
        NullCheck(template, nameof(template));
        NullCheck(results, nameof(results));

        var metaData = template.Target?.GetMetaDataAs<AbstractJobSequenceMetaData>();

        // The target is built from the results with the template's limit template and conditions.
        // CreateFromTemplate then receives it explicitly, so the template's own target is not
        // used.
        var target = jobTargetFactory.CreateTarget(template.JobTypeEnum, metaData, results,
            template.Settings.LimitTemplate, template.DefaultCondition, template.Conditions);

        var colorQuality = CreateFromTemplate(template, null, target);
        // Clears the sequences so that the new job carries only the target built from the results.
        colorQuality.JobSequences.ClearIKnowWhatIAmDoing();

        return colorQuality;
    }

    /**
     * Creates a color-quality-job from the given data.
     */
    public ColorQuality CreateFromSamples(ColorQuality template, IList<CQSample> samples,
        IList<JobTargetImage> images, bool excludeSubstrate = false)
    {
        NullCheck(template, nameof(template));
        NullCheck(samples, nameof(samples));
        NullCheck(images, nameof(images));

        // Measurements are built from samples and images first, then the target is built from the
        // template and those measurements. The copy is made last.
        var jobMeasurements = jobMeasurementFactory.CreateFromColorQualitySamplesAndImages(template, samples, images,
            excludeSubstrate);

        var target = jobTargetFactory.CreateFromColorQualityAndMeasurements(template, jobMeasurements);

        var colorQuality = CreateFromTemplate(template, null, target);
        colorQuality.JobSequences.ClearIKnowWhatIAmDoing();

        // Images are added to the copy's target after copying. This is the target produced during
        // the copy, not the intermediate one built above.
        colorQuality.Target.AddImages(images.ToArray());

        return colorQuality;
    }

    /// <inheritdoc />
    public ColorQuality CreateFromSamples(ColorQuality template, IList<CQSample> samples,
        bool excludeSubstrate = false)
    {
        // Delegates with an empty image list, so no images are added.
        return CreateFromSamples(template, samples, new List<JobTargetImage>(), excludeSubstrate);
    }


    /**
     * Creates a color-quality-job from the given data. Typically used with old colibri DDBB.
     */
    public ColorQuality CreateFromAllowedElements(ColorQuality template, List<ModelBase> allowedElements)
    {
        NullCheck(template, nameof(template));
        NullCheck(allowedElements, nameof(allowedElements));

        // For correction job types whose first element is a Recipe, only that first element is
        // used. It is mapped to a CQRecipe and the rest of the list is ignored. All other cases
        // build the target from the whole list.
        if (template.JobType.IsCorrection && allowedElements.FirstOrDefault() is Recipe recipe)
        {
            return CreateNewCorrectionJobFromRecipe(ResultMapper.ToCQRecipe(recipe, sumLimitsFactory), template);
        }

        var metaData = template.Target?.GetMetaDataAs<AbstractJobSequenceMetaData>();

        var target = jobTargetFactory.CreateTarget(template.JobTypeEnum, metaData, allowedElements,
            template.Settings.LimitTemplate, template.DefaultCondition, template.Conditions);

        var colorQuality = CreateFromTemplate(template, null, target);
        colorQuality.JobSequences.ClearIKnowWhatIAmDoing();

        return colorQuality;
    }

    /// <inheritdoc />
    public ColorQuality CreateNewCorrectionJobFromRecipe(CQRecipe recipe,
        ColorQuality colorQualityTemplate)
    {
        return CreateNewCorrectionJobFromRecipes([recipe], colorQualityTemplate);
    }

    /// <inheritdoc />
    public ColorQuality CreateNewCorrectionJobFromRecipes(IList<CQRecipe> recipes,
        ColorQuality colorQualityTemplate)
    {
        NullCheck(recipes, nameof(recipes));

        if (recipes.Count == 0)
        {
            throw new InvalidOperationException("No recipe provided.");
        }

        foreach (var recipe in recipes)
        {
            NullCheck(recipe, nameof(recipe));
            NullCheck(recipe.LastSequence, nameof(recipe.LastSequence));
        }

        ColorQuality colorQuality;
        // The template is copied only when it lies in a folder. Otherwise the job starts empty as
        // PrintControlCorrectable, and the template is consulted again only for the naming rule at
        // the end.
        if (colorQualityTemplate != null && colorQualityTemplate.FolderOid != null)
        {
            colorQuality = CreateFromTemplate(colorQualityTemplate);
        }
        else
        {
            colorQuality = CreateEmpty(JobTypeEnum.PrintControlCorrectable);
        }

        foreach (var recipe in recipes)
        {
            foreach (var newCondition in CreateJobCondition(recipe.LastSequence, colorQuality))
            {
                // Duplicate checks run only when the job already has conditions, so the first
                // derived condition of an empty job is added without any check.
                if (colorQuality.Conditions != null && colorQuality.Conditions.Any())
                {
                    // A derived condition is dropped when an existing condition passes its
                    // evaluation filter or the validation service reports a matching condition.
                    var conditionContainsNewCondition = colorQuality.Conditions.Any(i => newCondition.FitsEvaluationFilter(i)) ||
                        colorQualityValidationService.ContainsAlreadyAConditionWhichFitsTheGivenCondition(
                            colorQuality.Conditions, newCondition);

                    if (conditionContainsNewCondition)
                    {
                        continue;
                    }

                    // On a name clash, suffixes " (1)" to " (9)" are tried in turn. If the job
                    // already has "X" and "X (1)", the new condition becomes "X (2)". When all
                    // nine are taken, the name stays unchanged.
                    if (colorQualityValidationService.ContainsAlreadyAConditionWithTheSameNewConditionName(
                            colorQuality.Conditions, newCondition.Name))
                    {
                        for (var i = 1; i < 10; i++)
                        {
                            var newConditionName = $"{newCondition.Name} ({i})";
                            if (!colorQualityValidationService.ContainsAlreadyAConditionWithTheSameNewConditionName(
                                    colorQuality.Conditions, newConditionName))
                            {
                                newCondition.Name = newConditionName;
                                break;
                            }
                        }
                    }
                }

                colorQuality.AddNewCondition(newCondition);
            }
        }

        if (colorQuality.Conditions == null || !colorQuality.Conditions.Any())
        {
            throw new InvalidOperationException("Missing condition.");
        }

        // Read once, after all conditions are in place, and used for every target measurement and
        // for the target itself.
        var defaultCondition = colorQuality.DefaultCondition;

        var targetMeasurements = new List<JobMeasurement>();

        foreach (var recipe in recipes)
        {
            var lastSequence = recipe.LastSequence;
            var standardSample = lastSequence.StandardSample;
            var targetSample = lastSequence.TargetSample;
            // Only the first measurement built from the standard sample is kept. If there is none,
            // the whole call fails.
            var targetMeasurement =
                jobMeasurementFactory.CreateFromClassicStandardWithLimits(standardSample,
                    colorQuality.Settings.LimitTemplate, defaultCondition, colorQuality.JobTypeEnum,
                    colorQuality.Conditions, null, null).FirstOrDefault();
            if (targetMeasurement == null)
            {
                throw new InvalidOperationException("No measurement found.");
            }

            var recipeX = jobMeasurementRecipeFactory.CreateFromPhysicalOrPredicted(lastSequence);

            // The recipe derived from the last sequence is attached to the measurement. Thickness
            // comes from the target sample, not from the standard.
            targetMeasurement.SetJobMeasurementRecipe(recipeX);
            targetMeasurement.Thickness = targetSample.Thickness;
            targetMeasurements.Add(targetMeasurement);
        }

        // A single target holds one measurement per recipe, in recipe order. It is passed with
        // null as the second argument.
        var target = jobTargetFactory.CreateTarget(colorQuality.JobTypeEnum, null, targetMeasurements.ToArray(),
            defaultCondition);

        colorQuality.SetTarget(target);

        // The first recipe that yields a substrate wins, and later recipes are not examined. If
        // none yields one, the job keeps the substrate it already has: the template's copy, or
        // null for an empty job.
        for (var index = 0; index < recipes.Count; index++)
        {
            if (TrySetSubstrateFromRecipe(colorQuality, recipes[index].LastSequence, targetMeasurements[index]))
            {
                break;
            }
        }

        // The job is named after the first recipe only when a template was given and its save-path
        // schema is blank. With no template the name stays empty. A template given without a
        // folder still triggers this naming.
        if (colorQualityTemplate != null &&
            string.IsNullOrWhiteSpace(colorQualityTemplate.Settings.TemplateData.SavePathSchema))
        {
            colorQuality.Name = recipes[0].Name;
        }

        return colorQuality;
    }

    /// <summary>
    /// Try to find and attach a substrate measurement to the given <paramref name="job" />
    /// from the given <paramref name="lastSequence" />, either from the report's Target Sample
    /// (classic PPC mode) or from the target measurement's serialized CalculationParameters.
    /// Returns <c>true</c> as soon as a substrate is attached; <c>false</c> if this recipe's
    /// calibration data does not identify a usable substrate.
    /// </summary>
    private bool TrySetSubstrateFromRecipe(ColorQuality job, CQResult lastSequence,
        JobMeasurement targetMeasurement)
    {
        var targetSample = lastSequence.TargetSample;
        // The first substrate measurement and its first over-white spectrum serve only to check
        // that a spectrum condition exists. The factory then receives the whole Substrate.
        CQSpectrumCondition spectrumCondition =
            targetSample?.Substrate?.Measurements?.FirstOrDefault()?.SpectraOverWhite?.FirstOrDefault()
                ?.SpectrumCondition;

        if (spectrumCondition != null)
        {
            var jobSubstrate =
                jobSubstrateFactory.CreateSubstrate(lastSequence.TargetSample?.Substrate,
                    job.DefaultCondition, job.JobTypeEnum);
            job.Substrate = jobSubstrate;
            return true;
        }
        
        // Fallback path: the substrate is described by serialized calculation parameters on the
        // measurement's recipe.
        var measurementParameters = targetMeasurement?.MeasurementRecipe?.CalculationParameters
            ?.InkCalibratedSubstrateParameters;
        if (measurementParameters != null)
        {
            // Check if we have a substrate defined via parameters
            if (measurementParameters.ScientificEngineSubstrateOid != Guid.Empty &&
                measurementParameters.ScientificEngineSubstrateOid != null)
            {
                // The geometry is read from the parameters or defaulted. Its DisplayName becomes
                // the name of the substrate's condition.
                var specularGeometryType = SpecularGeometryType.FromEnumOrDefault(measurementParameters
                    .SpectralGeometryType);
                // The condition reuses the serialized illuminant and observer. It infers the
                // spectrum format from the spectrum's value count, takes its filter type from
                // FilterTypeId, and carries no limits.
                var jobConditionOfSubstrate = jobConditionFactory.Create(
                    StdIlluminant.TryGetFromEnum(measurementParameters.Illuminant.ToStdIlluminantEnum()),
                    StdObserver.FromInt((int)measurementParameters.Observer), specularGeometryType,
                    specularGeometryType.DisplayName, null, null, null, null, null, null, null, null,
                    InstrumentType.Default(), "", SpectrumAdjustmentMode.Wildcard,
                    ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(measurementParameters.Spectrum.Length),
                    ColorQualityFilterType.FromId(measurementParameters.FilterTypeId), new List<JobLimit>(), "",
                    null);
                // The substrate colour is computed from the stored spectrum with the same
                // illuminant and observer, with the bandpass state marked Unknown.
                var labChFromSpectrum = colorCoordinateCalculator.LabChFromSpectrum(
                    measurementParameters.Spectrum,
                    StdIlluminant.TryGetFromEnum(measurementParameters.Illuminant.ToStdIlluminantEnum()),
                    StdObserver.FromInt((int)measurementParameters.Observer), BandpassCorrectedState.Unknown);
                var jobSubstrate = jobSubstrateFactory.CreateArtificial(labChFromSpectrum,
                    ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(
                        measurementParameters.Spectrum.Length), jobConditionOfSubstrate);
                // A blank parameter name keeps whatever name CreateArtificial gave the
                // measurement.
                if (!string.IsNullOrWhiteSpace(measurementParameters.Name))
                {
                    jobSubstrate.Measurement.Name = measurementParameters.Name;
                }

                job.Substrate = jobSubstrate;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Create a JobCondition from a CQResult.
    /// </summary>
    /// <param name="lastSequence">The result object to create the conditions from.</param>
    /// <returns>A collection of conditions.</returns>
    private List<JobCondition> CreateJobCondition(CQResult lastSequence, ColorQuality job)
    {
        // Both branches make the same call. The result therefore depends only on whether a
        // standard sample with at least one limit exists, not on LimitsFromStandard.
        if (lastSequence.CalculationParameters.LimitsFromStandard &&
            lastSequence.StandardSample != null &&
            lastSequence.StandardSample.Limits.Count > 0)
        {
            return CreateJobConditions(lastSequence.StandardSample, job.Settings.LimitTemplate);
        }
        else if (lastSequence.StandardSample != null && lastSequence.StandardSample.Limits.Count > 0)
        {
            return CreateJobConditions(lastSequence.StandardSample, job.Settings.LimitTemplate);
        }


        var calculationParameters = lastSequence.CalculationParameters;
        // Only the first light is used. Lights must have at least one entry, or reading Illuminant
        // fails. An illuminant or observer that cannot be resolved falls back to the global
        // colorimetry default.
        var cqLight = calculationParameters.Lights.FirstOrDefault();
        var illuminant = StdIlluminant.FromString(cqLight.Illuminant) ?? ColorimetryGlobals.Illuminant;
        var stdObserver = StdObserver.FromInt(cqLight.Observer) ?? ColorimetryGlobals.Observer;

        var jobLimits = new List<JobLimit>();
        // One default limit is created from the job's limit template for each identifier the delta
        // type maps to, all in the default limit group.
        foreach (var limitIdentifier in LimitIdentifier.FromDeltaTypeOrDefault(
                     SampleMapper.ToDELTA_TYPE(calculationParameters.DeltaType)))
        {
            jobLimits.Add(jobLimitFactory.CreateAllOrGroupLimitDefaultFromTemplate(limitIdentifier, null,
                job.Settings.LimitTemplate, JobLimitGroupType.Default()));
        }

        var illObsCondition = StdIlluminantObserver.TryFromIllAndObs(illuminant, stdObserver);
        // This path yields exactly one condition, named after the illuminant/observer pair, with
        // wildcard geometry and instrument and the default maximum spectrum range.
        var condition = jobConditionFactory.Create(illuminant, stdObserver, SpecularGeometryType.Wildcard,
            illObsCondition.DisplayName, null, null, null, null, null, null, null, null,
            InstrumentType.Wildcard, null, null, ColorQualitySpectrumFormat.NewDefaultMaxRange, null,
            jobLimits, "", null);
        return [condition];
    }

    /// <summary>
    /// Create a collection of job conditions from a CQStandard.
    /// </summary>
    /// <param name="standardForLimits">The standard sample providing limits.</param>
    /// <returns>A collection of conditions.</returns>
    private List<JobCondition> CreateJobConditions(CQStandard standardForLimits, JobLimitTemplate jobLimitTemplate)
    {
        Check.ArgumentNullCheck(standardForLimits, nameof(standardForLimits), nameof(CreateJobConditions));
        Check.ArgumentNullCheck(jobLimitTemplate, nameof(jobLimitTemplate), nameof(CreateJobConditions));

        var conditions = new List<JobCondition>();
        // One condition per classical limit, in Sequence order. Each condition keeps that Sequence
        // as its last argument.
        foreach (var limit in standardForLimits.Limits.OrderBy(l => l.Sequence))
        {
            // Only limits without a BreakdownLevel are kept for the condition.
            var jobLimits = jobLimitFactory.CreateFromClassicalLimit(limit, jobLimitTemplate)
                .Where(i => !i.BreakdownLevel.HasValue)
                .Select(j => j.Limit)
                .ToList();

            // The illuminant falls back to the global default, but the observer is taken from the
            // mapped enum with no fallback.
            var illuminant = StdIlluminant.TryGetFromEnum(SampleMapper.ToStdIlluminantEnum(limit.Light)) ??
                             ColorimetryGlobals.Illuminant;
            var stdObserver = StdObserver.FromEnum(SampleMapper.ToStdObserverEnum(limit.Observer));
            var illObsCondition = StdIlluminantObserver.TryFromIllAndObs(illuminant, stdObserver);
            var condition = jobConditionFactory.Create(illuminant, stdObserver, SpecularGeometryType.Wildcard,
                illObsCondition.DisplayName, null, null, null, null, null, null, null, null,
                InstrumentType.Wildcard, null, null, ColorQualitySpectrumFormat.NewDefaultMaxRange, null,
                jobLimits, null, limit.Sequence);
            conditions.Add(condition);
        }

        return conditions;
    }

    #endregion

    #region Fix Data Integrity Problems

    /// <summary>
    /// Method sets the ConditionOid of each JobMeasurementEvaluation to the Oid of the JobCondition it fits.
    /// </summary>
    private void FixJobMeasurementEvaluation(ColorQuality job)
    {
        Check.ArgumentNullCheck(job, nameof(job), nameof(FixJobMeasurementEvaluation));


        // A job without a target has no measurements to fix. When a target exists, its
        // Measurements collection must not be null.
        if (job.Target == null)
        {
            return;
        }

        foreach (var jobMeasurement in job.Target.Measurements)
        {
            // It should have a job measurement evaluation for each job condition
            foreach (var jobCondition in job.Conditions)
            {
                var eval = jobMeasurement.JobMeasurementEvaluations.FirstOrDefault(jme =>
                    jme.FitsEvaluationFilter(jobCondition));
                if (eval != null)
                {
                    eval.ConditionOid = jobCondition.Oid;
                }
            }
        }
    }

    #endregion
}
