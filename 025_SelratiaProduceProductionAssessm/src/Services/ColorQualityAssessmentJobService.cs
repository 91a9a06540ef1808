/*
 * Drives a color-quality assessment job through its stages on a stored ColorQuality entity: adding
 * a target, adding or editing a physical sample, calculating a prediction, and approving with or
 * without correction. Target steps need the assessment request that assessmentRequestKeeper holds
 * under the job identifier, so that request must be registered before AddTargetAsync or
 * AddTargetMeasurementAsync is called. Otherwise these steps throw a
 * ProductionAssessmentException. Physical and prediction steps update the entity and then rebuild
 * the caller's job object from it with ToAssessmentAsync. Both approval paths send a result DTO
 * from assessmentResultDtoCreator through productionAssessmentClient. Only the no-correction path
 * on a mono assessment first rewrites stored data.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IProductionAssessmentClient productionAssessmentClient;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IClassicMapper classicMapper;
    private readonly IColormatchTemplateService colormatchTemplateService;
    private readonly IJobRecipeCorrector jobRecipeCorrector;
    private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
    private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
    private readonly ISumLimitsFactory sumLimitsFactory;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IngredientMapper ingredientMapper;
    private readonly IJobSubstrateFactory jobSubstrateFactory;
    private readonly IIngredientUserGroupPriceService ingredientUserGroupPriceService;
    private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;
    private readonly IColorPreviewService colorPreviewService;
    private readonly IStandardFactory standardFactory;
    private readonly ISampleFactory sampleFactory;
    private readonly IFormulationService formulationService;
    private readonly IFormulationParametersFactory formulationParametersFactory;
    private readonly IAssessmentResultDtoCreator assessmentResultDtoCreator;
    private readonly IAssessmentSampleEvaluationFactory assessmentSampleEvaluationFactory;
    private readonly ICorrectionOptionsService correctionOptionsService;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IBatchCorrectionModeService batchCorrectionModeService;
    private readonly ICorrectionResultCriteriaService correctionResultCriteriaService;
    private readonly IJobConditionFactory jobConditionFactory;
    private readonly IFilterMapper filterMapper;
    private readonly IGeometryMapper geometryMapper;
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly TargetAssessmentMeasurementService targetAssessmentMeasurementService;
    private readonly CommonAssessmentJobService commonAssessmentJobService;
    private readonly IAssessmentSettingsService assessmentSettingsService;
    private readonly JobLimitCreationService jobLimitCreationService;
    private readonly AssessmentRequestKeeper assessmentRequestKeeper;
    private readonly IColorQualityAccessor colorQualityAccessor;
    private readonly AssessmentToleranceMerger assessmentToleranceMerger;
    private readonly IColorQualityAssessmentJobInternalService colorQualityAssessmentJobInternalService;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    private readonly IUserState userState;
    private readonly IIngredientCombiListRepository ingredientCombiListRepository;
    private readonly ICustomPropertyBizService customPropertyBizService;

    /// <summary>
    /// Readonly and set at construction, so every operation on one instance uses the same spectrum
    /// format.
    /// </summary>
    private readonly SpectrumFormat spectrumFormat = SpectrumFormat.NewDefaultMaxRange;

    /// <summary>
    /// Receives every collaborator by injection and stores most of them in the fields above. The
    /// custom property service is not stored here and goes only to the base class. The claims
    /// principal provider goes to the base class and is also kept in a local field.
    /// </summary>
    public ColorQualityAssessmentJobService(
        IColibriLoggerSingleton logger,
        IProductionAssessmentClient productionAssessmentClient,
        IColorQualityRepository colorQualityRepository,
        IJobMeasurementFactory jobMeasurementFactory,
        IClassicMapper classicMapper,
        IColormatchTemplateService colormatchTemplateService,
        IJobMeasurementDataFactory jobMeasurementDataFactory,
        IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IngredientMapper ingredientMapper,
        IJobRecipeCorrector jobRecipeCorrector,
        IJobSubstrateFactory jobSubstrateFactory,
        IIngredientUserGroupPriceService ingredientUserGroupPriceService,
        IJobRecipeIngredientFactory jobRecipeIngredientFactory,
        IColorPreviewService colorPreviewService,
        IStandardFactory standardFactory,
        ISampleFactory sampleFactory,
        IFormulationService formulationService,
        IFormulationParametersFactory formulationParametersFactory,
        IAssessmentResultDtoCreator assessmentResultDtoCreator,
        IAssessmentSampleEvaluationFactory assessmentSampleEvaluationFactory,
        ICorrectionOptionsService correctionOptionsService,
        ISpectrumHelper spectrumHelper,
        IBatchCorrectionModeService batchCorrectionModeService,
        ICorrectionResultCriteriaService correctionResultCriteriaService,
        IJobConditionFactory jobConditionFactory,
        IFilterMapper filterMapper,
        IGeometryMapper geometryMapper,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        TargetAssessmentMeasurementService targetAssessmentMeasurementService,
        CommonAssessmentJobService commonAssessmentJobService,
        IAssessmentSettingsService assessmentSettingsService,
        JobLimitCreationService jobLimitCreationService,
        AssessmentRequestKeeper assessmentRequestKeeper,
        IAssessmentCustomPropertyService assessmentCustomPropertyService,
        IColorQualityAccessor colorQualityAccessor,
        AssessmentToleranceMerger assessmentToleranceMerger,
        IColorQualityAssessmentJobInternalService colorQualityAssessmentJobInternalService,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        IUserState userState,
        IIngredientCombiListRepository ingredientCombiListRepository,
        ICustomPropertyBizService customPropertyBizService,
        ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
        ICombiParamIngredientFactory combiParamIngredientFactory,
        ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory,
        ISumLimitsFactory sumLimitsFactory,
        IIngredientCombiListDataFactory ingredientCombiListDataFactory) : base(assessmentCustomPropertyService,
        selratiaClaimsPrincipalProvider)
    {
        this.logger = logger;
        this.productionAssessmentClient = productionAssessmentClient;
        this.colorQualityRepository = colorQualityRepository;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.classicMapper = classicMapper;
        this.colormatchTemplateService = colormatchTemplateService;
        this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
        this.sumLimitsFactory = sumLimitsFactory;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.ingredientMapper = ingredientMapper;
        this.jobRecipeCorrector = jobRecipeCorrector;
        this.jobSubstrateFactory = jobSubstrateFactory;
        this.ingredientUserGroupPriceService = ingredientUserGroupPriceService;
        this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
        this.colorPreviewService = colorPreviewService;
        this.standardFactory = standardFactory;
        this.sampleFactory = sampleFactory;
        this.formulationService = formulationService;
        this.formulationParametersFactory = formulationParametersFactory;
        this.assessmentResultDtoCreator = assessmentResultDtoCreator;
        this.assessmentSampleEvaluationFactory = assessmentSampleEvaluationFactory;
        this.correctionOptionsService = correctionOptionsService;
        this.spectrumHelper = spectrumHelper;
        this.batchCorrectionModeService = batchCorrectionModeService;
        this.correctionResultCriteriaService = correctionResultCriteriaService;
        this.jobConditionFactory = jobConditionFactory;
        this.filterMapper = filterMapper;
        this.geometryMapper = geometryMapper;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.targetAssessmentMeasurementService = targetAssessmentMeasurementService;
        this.commonAssessmentJobService = commonAssessmentJobService;
        this.assessmentSettingsService = assessmentSettingsService;
        this.jobLimitCreationService = jobLimitCreationService;
        this.assessmentRequestKeeper = assessmentRequestKeeper;
        this.colorQualityAccessor = colorQualityAccessor;
        this.assessmentToleranceMerger = assessmentToleranceMerger;
        this.colorQualityAssessmentJobInternalService = colorQualityAssessmentJobInternalService;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        this.userState = userState;
        this.ingredientCombiListRepository = ingredientCombiListRepository;
        this.customPropertyBizService = customPropertyBizService;
    }

    /// <summary>
    /// Returns whatever CreateAssessmentPhysical builds from the properties, measurement, optional
    /// recipe components and illuminant/observer. The cancellation token is not passed on.
    /// </summary>
    public override IAssessmentPhysical CreatePhysical(
        IAssessmentPhysicalProperties physicalProperties,
        IAssessmentMeasurement measurement,
        IAssessmentRecipeComponents optionalRecipeComponents,
        IlluminantObserverEnum illuminantObserver,
        CancellationToken ct = default)
    {
        return CreateAssessmentPhysical(physicalProperties, measurement, optionalRecipeComponents, illuminantObserver);
    }

    /// <summary>
    /// Hands the work, including the cancellation token, to AddPhysicalInternalAsync and returns
    /// its job unchanged.
    /// </summary>
    public override async Task<IAssessmentJobBase> AddPhysicalAsync(
        IAssessmentJobWithTarget assessmentJobWithTarget,
        IAssessmentPhysical physical,
        CancellationToken ct = default)
    {
        return await AddPhysicalInternalAsync(assessmentJobWithTarget, physical, ct);

    }

    public override async Task<IAssessmentJobBase> EditPhysicalAsync(
        IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted,
        IAssessmentPhysical physical,
        CancellationToken ct = default)
    {
        // Stores the edited physical as a new sequence on the ColorQuality for this job and gets
        // back the updated entity. The job view is then rebuilt from that entity, so it reflects
        // what was stored rather than the caller's object.
        var colorQuality = await AddSequenceInColorQualityAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, physical, ct);

        var tmp = await ToAssessmentAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier,
            assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Properties.TargetId, colorQuality, ct);

        // The prediction-bearing shape is matched first. A job that already had substrate and
        // prediction data comes back at the target-and-physical stage after an edit.
        switch (tmp)
        {
            case IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted with:
                {
                    // Copies identifier, properties, target, physical, evaluations and status into
                    // a new target-and-physical job. Substrate and predicted data from the rebuilt
                    // job are not carried over.
                    return new AssessmentJobWithTargetAndPhysical(with.Identifier, with.Properties, with.Target, with.Physical, with.PhysicalEvaluations, with.Status);
                }
            case IAssessmentJobWithTargetAndPhysical with:
                return with;
            // Any other shape from ToAssessmentAsync is logged with the job's display string and
            // ends the edit with a general exception.
            default:
                logger.ErrorFormat("The job '{0}' is not of the expected internal type.", assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier.ToDisplayString());
                throw new Exception("Assessment creation error.");
        }
    }

    /// <summary>
    /// Does the same as EditPhysicalAsync but works on a ColorQuality the caller has already
    /// loaded. It returns the updated entity together with the job, so a caller can chain further
    /// steps on that entity without loading it again.
    /// </summary>
    private async Task<(ColorQuality, IAssessmentJobBase)> AddOrEditPhysicalCoreAsync(
        ColorQuality colorQuality,
        IAssessmentJobBase job,
        IAssessmentPhysical physical,
        CancellationToken ct = default)
    {
        // The sequence is added before the job is rebuilt because ToAssessmentAsync reads the new
        // physical from the updated entity.
        var updated = await AddSequenceInColorQualityCoreAsync(colorQuality, job, physical, ct);
        var result = await ToAssessmentAsync(job.Identifier, job.Properties.TargetId, updated, ct);

        switch (result)
        {
            // As in EditPhysicalAsync, a result carrying prediction data is narrowed to the
            // target-and-physical stage and keeps identifier, properties, target, physical,
            // evaluations and status.
            case IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted with:
                return
                    (updated, new AssessmentJobWithTargetAndPhysical(with.Identifier, with.Properties, with.Target,
                        with.Physical, with.PhysicalEvaluations, with.Status));
            case IAssessmentJobWithTargetAndPhysical with:
                return (updated, with);
            default:
                logger.ErrorFormat("The job '{0}' is not of the expected internal type.", job.Identifier.ToDisplayString());
                throw new Exception("Assessment creation error.");
        }
    }
    
    /// <summary>
    /// Passes the measurement, illuminant/observer and target properties to CreateAssessmentTarget
    /// in that order. The cancellation token is not passed on.
    /// </summary>
    public override IAssessmentTarget CreateTarget(
        IAssessmentTargetProperties targetProperties,
        IAssessmentMeasurement measurement,
        IlluminantObserverEnum illuminantObserverEnum,
        CancellationToken ct = default)
    {
        return CreateAssessmentTarget(
            measurement,
            illuminantObserverEnum,
            targetProperties);
    }

    /// <summary>
    /// Attaches a target the caller built. The settings come from the stored request for this job
    /// identifier.
    /// </summary>
    public override async Task<IAssessmentJobBase> AddTargetAsync(IAssessmentJobStarter jobStarter,
        IAssessmentTarget target, CancellationToken ct = default)
    {
        // If no request is kept for this identifier, the call stops here with the identifier in
        // the message, and nothing is added.
        var request = assessmentRequestKeeper.Get(jobStarter.Identifier) ??
                      throw new ProductionAssessmentException($"Assessment request not found. Id: {jobStarter.Identifier}");
        // AddTargetInternalAsync returns a pair. Only its second item, the resulting job, is
        // returned, and the first item is dropped.
        return (await AddTargetInternalAsync(null, jobStarter, request, target, ct)).Item2;
    }

    /// <summary>
    /// Builds the target from the stored request plus a raw measurement, then follows the same path
    /// as AddTargetAsync.
    /// </summary>
    public override async Task<IAssessmentJobBase> AddTargetMeasurementAsync(IAssessmentJobWithNoTargetMeasurement jobWithNoTargetMeasurement,
        IAssessmentMeasurement measurement, CancellationToken ct = default)
    {
        var request = assessmentRequestKeeper.Get(jobWithNoTargetMeasurement.Identifier) ??
                      throw new ProductionAssessmentException($"Assessment request not found. Id: {jobWithNoTargetMeasurement.Identifier}");

        // Target custom properties are worked out from the request before the properties object is
        // built, because they are one of its constructor arguments.
        var targetCustomProperties = await GetTargetCustomPropertiesAsync(request, ct);
        // Sample thickness comes from the request's physical sample, while contrast and target id
        // come from the request's target. For example, a request with a 0.5 mm physical sample
        // gives a target whose thickness is 0.5.
        var targetProperties = new AssessmentTargetProperties(request.PhysicalSample.SampleThicknessInMm, request.Target.Contrast, request.Target.Id, targetCustomProperties);

        // The request's evaluation default sets the illuminant/observer, so the caller does not
        // choose it for this path.
        var assessmentTarget = CreateTarget(targetProperties, measurement, request.Evaluation.DefaultIlluminantObserver, ct);
        return (await AddTargetInternalAsync(null, jobWithNoTargetMeasurement, request, assessmentTarget, ct)).Item2;
    }

    /// <summary>
    /// Approval with correction builds the result DTO only from the job object passed in and sends
    /// it. No stored ColorQuality data is touched here.
    /// </summary>
    public override async Task ApproveWithCorrectionAsync(
        IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted,
        CancellationToken ct = default)
    {
        // A null job fails at once, before any DTO is built or anything is sent.
        ArgumentNullException.ThrowIfNull(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted);
        var resultDto = assessmentResultDtoCreator.BuildWithCorrection(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted);
        await this.productionAssessmentClient.SendResultsAsync(resultDto, ct);
    }

    /// <summary>
    /// Approval without correction. The result DTO is built from the passed-in job object, not from
    /// the entity the mono branch may have just saved.
    /// </summary>
    public override async Task ApproveWithoutCorrectionAsync(
        IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(assessmentJob);

        // Only mono assessments take this branch. Other assessment types go straight to building
        // and sending the DTO.
        if (assessmentJob.Identifier.AssessmentType == AssessmentTypeEnum.MonoAssessment)
        {
            // Runs and saves before the DTO is sent. If sending then fails, the overwritten
            // predicted recipe stays stored.
            await OverwritePredictedSampleWithPhysicalSampleAsync(assessmentJob.Identifier, ct);
        }

        var resultDto = assessmentResultDtoCreator.BuildWithoutCorrection(assessmentJob);
        await this.productionAssessmentClient.SendResultsAsync(resultDto, ct);
    }

    /// <summary>
    /// For the job's batch, replaces the predicted measurement's recipe with one created from the
    /// physical measurement's recipe, then saves the whole ColorQuality.
    /// </summary>
    private async Task OverwritePredictedSampleWithPhysicalSampleAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        // Loads by BatchId with full data, because both the predicted and the physical
        // measurements of this identifier are read below.
        var colorQuality = await colorQualityAssessmentJobInternalService.GetColorQualityFullLoadedAsync(identifier.BatchId, ct) ??
                           throw new Exception("Could not find ColorQuality job '" + identifier.ToDisplayString() + "'.");
        // A missing predicted or physical measurement throws a general exception that names the
        // job, and nothing is saved in that case.
        var predicted = colorQualityAccessor.TryGetPredicted(colorQuality, identifier) ??
                        throw new Exception("Could not find predicted job measurement '" + identifier.ToDisplayString() + "'.");
        var physical = colorQualityAccessor.TryGetPhysical(colorQuality, identifier) ??
                       throw new Exception("Could not find physical job measurement '" + identifier.ToDisplayString() + "'.");

        // The factory creates a separate JobMeasurementRecipe from the physical one. Predicted and
        // physical therefore each hold their own recipe object after the save.
        var predictedJobMeasurementRecipe = jobMeasurementRecipeFactory.Create(physical.MeasurementRecipe);
        predicted.SetJobMeasurementRecipe(predictedJobMeasurementRecipe);
        await colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);
    }

    /// <summary>
    /// Replaces the physical sample's job measurement in the current sequence with a new one built
    /// from the given sample. The target link and recipe of the old measurement are kept.
    /// </summary>
    private async Task OverwritePhysicalSample(ColorQuality colorQuality, IAssessmentIdentifier identifier, Sample physicalSample, CancellationToken ct = default)
    {
        // Sequence, physical measurement, its target measurement and its recipe are all resolved
        // before the deletion below. The target and recipe are read from the measurement that is
        // about to be removed.
        var currentJobSequence = colorQualityAccessor.GetJobSequence(colorQuality, identifier);
        var physicalSampleJobMeasurement = colorQualityAccessor.GetPhysicalSampleJobMeasurement(currentJobSequence, identifier);
        var targetMeasurement = colorQualityAccessor.GetTargetJobMeasurement(colorQuality, physicalSampleJobMeasurement, identifier);
        var jobMeasurementRecipe = colorQualityAccessor.GetJobMeasurementRecipe(physicalSampleJobMeasurement, identifier);

        // The old physical measurement is removed first, so the sequence holds only the new
        // physical measurement afterward.
        colorQualityAccessor.DeleteMeasurements(currentJobSequence, [physicalSampleJobMeasurement]);

        // The colorant set is looked up by the kept recipe's ColorantSetOid through the cache,
        // which the measurement factory needs.
        var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(jobMeasurementRecipe.ColorantSetOid, ct);
        // The new measurement is classified as Physical and tied to the same identifier,
        // ColorQuality, recipe, colorant set and target measurement as the one it replaces.
        var jobMeasurement = CreateJobMeasurement(identifier, colorQuality, physicalSample, jobMeasurementRecipe, colorantSet, targetMeasurement, MeasurementClassification.Physical);
        // It is added under the ColorQuality's default condition, then the whole entity is saved
        // in one call.
        currentJobSequence.AddMeasurement(jobMeasurement, colorQuality.DefaultCondition);
        await colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);
    }

    /// <summary>
    /// Loads the ColorQuality for the job's identifier, then runs the prediction with the caller's
    /// correction options in place of the stored ones. Only the job part of the result pair is
    /// returned.
    /// </summary>
    public override async Task<IAssessmentJobBase> CalculatePredictionAsync(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        IAssessmentCorrectionOptions correctionOptionsOverride,
        CancellationToken ct = default)
    {
        var colorQuality = await GetEntityInternalAsync(assessmentJobWithTargetAndPhysical.Identifier, ct);
        return (await CalculatePredictionCoreAsync(colorQuality, assessmentJobWithTargetAndPhysical, correctionOptionsOverride, ct)).Item2;
    }
}
