/*
 * Maps a stored Standard onto the staged assessment job model and writes changes back through the
 * classical standard accessor. A job moves through these stages: starter, with target, with target
 * and physical, and finally with target, physical, substrate and predicted. The private
 * ProcessDetailedAsync walks a job through those stages in one call. No job state is kept in the
 * class. Each lookup fetches the Standard by identifier and rebuilds the job from its latest
 * measurement. The request keeper is the only shared cache: CreateCoreAsync stores a request
 * there, and GetRequest later reads tolerances back from it. Approval can push the standard to a
 * configured collection, and it then sends the result DTO.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Domain.Values;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

/// <summary>
/// Assessment job service whose backing entity is a Standard rather than a sample, with the
/// assessment type fixed to StandardCreation. The base class receives the custom property service
/// and the claims principal provider.
/// </summary>
public class ClassicalStandardCreationAssessmentJobService : AssessmentJobService, IClassicalStandardCreationAssessmentJobService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IProductionAssessmentFactory productionAssessmentFactory;
    private readonly IAssessmentResultDtoCreator assessmentResultDtoCreator;
    private readonly IProductionAssessmentClient productionAssessmentClient;
    private readonly IAssessmentSampleEvaluationFactory assessmentSampleEvaluationFactory;
    private readonly IPushStandardService pushStandardService;
    private readonly IAssessmentSettingsService assessmentSettingsService;
    private readonly IColibriStatusPoco selratiaStatusPoco;
    /// <summary>
    /// Shared helper that builds facts conditions from spectrum conditions and builds an assessment
    /// physical directly from a Standard.
    /// </summary>
    private readonly CommonAssessmentJobService commonAssessmentJobService;
    private readonly IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    /// <summary>
    /// Request cache keyed by identifier. CreateCoreAsync writes to it and GetRequest reads from
    /// it, so tolerances given at creation reappear when a job is rebuilt from storage.
    /// </summary>
    private readonly AssessmentRequestKeeper assessmentRequestKeeper;
    /// <summary>
    /// Combines the tolerances known for an identifier with those in the job properties whenever a
    /// measurement is added or replaced.
    /// </summary>
    private readonly AssessmentToleranceMerger assessmentToleranceMerger;
    /// <summary>
    /// The only persistence path for Standard entities used here: get, create, add measurement and
    /// delete measurements. Mutating calls return the updated Standard, which callers keep using.
    /// </summary>
    private readonly IClassicalStandardAccessor classicalStandardAccessor;

    /// <summary>
    /// The custom property service goes only to the base constructor. This class keeps no field for
    /// it.
    /// </summary>
    public ClassicalStandardCreationAssessmentJobService(
        IColibriLoggerSingleton logger,
        IProductionAssessmentFactory productionAssessmentFactory,
        IAssessmentResultDtoCreator assessmentResultDtoCreator,
        IProductionAssessmentClient productionAssessmentClient,
        IAssessmentSampleEvaluationFactory assessmentSampleEvaluationFactory,
        IPushStandardService pushStandardService,
        IAssessmentSettingsService assessmentSettingsService,
        IColibriStatusPoco selratiaStatusPoco,
        CommonAssessmentJobService commonAssessmentJobService,
        IAssessmentCustomPropertyService assessmentCustomPropertyService,
        IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        AssessmentRequestKeeper assessmentRequestKeeper,
        AssessmentToleranceMerger assessmentToleranceMerger,
        IClassicalStandardAccessor classicalStandardAccessor
        ) : base(assessmentCustomPropertyService, selratiaClaimsPrincipalProvider)
    {
        this.logger = logger;
        this.productionAssessmentFactory = productionAssessmentFactory;
        this.assessmentResultDtoCreator = assessmentResultDtoCreator;
        this.productionAssessmentClient = productionAssessmentClient;
        this.assessmentSampleEvaluationFactory = assessmentSampleEvaluationFactory;
        this.pushStandardService = pushStandardService;
        this.assessmentSettingsService = assessmentSettingsService;
        this.selratiaStatusPoco = selratiaStatusPoco;
        this.commonAssessmentJobService = commonAssessmentJobService;
        this.assessmentCustomPropertyFactory = assessmentCustomPropertyFactory;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        this.assessmentRequestKeeper = assessmentRequestKeeper;
        this.assessmentToleranceMerger = assessmentToleranceMerger;
        this.classicalStandardAccessor = classicalStandardAccessor;
    }

    /// <summary>
    /// Returns null when no standard exists for the identifier. Otherwise the job is reconstructed
    /// from the stored standard on every call.
    /// </summary>
    public override async Task<IAssessmentJobBase?> FindAsync(IAssessmentIdentifier identifier,
        CancellationToken ct = default)
    {
        Standard? standard = await classicalStandardAccessor.GetStandardAsync(identifier, ct);

        return standard == null ? null : ProjectToJob(identifier, standard);
    }

    /// <summary>
    /// Rebuilds the job stage from stored data. A standard with no measurements stops at
    /// AssessmentJobWithTarget. Any measurement moves the job straight to the predicted stage.
    /// Request data is synthesized by GetRequest because nothing here stores the original job.
    /// </summary>
    private IAssessmentJobBase ProjectToJob(IAssessmentIdentifier identifier, Standard standard)
    {
        IAssessmentRequest request = GetRequest(identifier, standard);
        IAssessmentCorrectionOptions correctionOptions = request.CorrectionOptions;
        AssessmentJobProperties properties = CreateProperties(request.Properties, request.Evaluation.Tolerances, correctionOptions, standard);
        IAssessmentTarget target = GetTarget(standard);

        // In this branch the target is the placeholder built by GetTarget, with empty spectra and
        // a zero color preview.
        if (standard.Measurements.Count == 0)
        {
            return new AssessmentJobWithTarget(identifier, properties, target, GetStatus());
        }

        // Physical properties carry only the standard's thickness and no custom properties.
        var physicalProperties = new AssessmentPhysicalProperties(standard.Thickness, new List<IAssessmentCustomProperty>().AsReadOnly());
        // Only the most recent measurement counts. GetTarget also uses Last, so with three
        // measurements the third becomes both the target measurement and the physical measurement.
        var measurement = CreateMeasurement(standard.Measurements.Last());
        // No recipe components are passed. CreatePhysical would ignore them anyway and always
        // supplies an empty component list.
        IAssessmentPhysical physical = CreatePhysical(physicalProperties, measurement, null, GetIlluminantObserver());

        return StandardToAssessment(identifier, properties, target, physical);
    }

    /// <summary>
    /// Public entry with no preloaded standard. Later steps fetch or create the standard
    /// themselves, and the result step looks up the Oid when none was loaded.
    /// </summary>
    public override Task<AssessmentProcessResult> ProcessDetailedAsync(IAssessmentRequest? request, IAssessmentJobBase? job, IAssessmentTarget? target, IAssessmentPhysical? physical, IAssessmentCorrectionOptions? correctionOptions,
        CancellationToken ct = default)
    {
        return ProcessDetailedAsync(null, request, job, target, physical, correctionOptions, ct);
    }

    /// <summary>
    /// Runs the stages in a fixed order: create, add target, add or edit physical, predict, and
    /// build the result. Each stage applies only when the current job has the matching type. A
    /// caller that already loaded the standard passes it in to avoid a second fetch. The standard
    /// that comes back from creation or measurement changes supplies the result's Oid.
    /// </summary>
    private async Task<AssessmentProcessResult> ProcessDetailedAsync(
        Standard? standard,
        IAssessmentRequest request,
        IAssessmentJobBase job,
        IAssessmentTarget? target,
        IAssessmentPhysical? physical,
        IAssessmentCorrectionOptions? correctionOptions,
        CancellationToken ct)
    {
        IAssessmentJobBase current;
        // Without an existing job, the request is the only source for creating one, so at least
        // one of the two must be present.
        if (job == null)
        {
            if (request == null)
            {
                throw new Exception($"Either request or job must be defined");
            }

            // Creation returns the Standard alongside the job, so the result can use its Oid
            // without another lookup.
            var (newStandard, newJob) = await CreateCoreAsync(request, ct);
            standard = newStandard;
            current = newJob;
        }
        else
        {
            current = job;
        }

        // Add target
        if (current is IAssessmentJobStarter starter && target != null)
        {
            current = await AddTargetAsync(starter, target, ct);
        }

        // Add/edit physical
        if (current is IAssessmentJobWithTarget withTarget && physical != null)
        {
            (standard, current) = await AddPhysicalCoreAsync(standard, withTarget, physical, ct);
        }
        else if (current is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted withTargetAndPhysicalAndSubstrateAndPredicted && physical != null)
        {
            (standard, current) = await EditPhysicalCoreAsync(standard, withTargetAndPhysicalAndSubstrateAndPredicted, physical, ct);
        }

        // Predict
        if (current is IAssessmentJobWithTargetAndPhysical withTargetAndPhysical)
        {
            current = await CalculatePredictionAsync(withTargetAndPhysical, correctionOptions, ct);
        }

        // Result
        if (standard == null)
        {
            (string sampleId, Guid oid) = await GetEntityOpeningInfoAsync(current.Identifier, ct);
            // The category returned by GetEntityOpeningInfoAsync is always an empty string, so the
            // sample id slot ends up empty on this path as well.
            return new AssessmentProcessResult(current, sampleId, oid, true, null);
        }
        else
        {
            return new AssessmentProcessResult(current, string.Empty, standard.Oid, true, null);
        }
    }

    /// <summary>
    /// Same projection as FindAsync, wrapped in a process result that carries the standard's Oid
    /// and an empty sample id.
    /// </summary>
    public override async Task<AssessmentProcessResult?> FindDetailedAsync(IAssessmentIdentifier identifier,
        CancellationToken ct = default)
    {
        Standard? standard = await classicalStandardAccessor.GetStandardAsync(identifier, ct);
        if (standard == null)
        {
            return null;
        }

        IAssessmentJobBase job = ProjectToJob(identifier, standard);
        return new AssessmentProcessResult(job, string.Empty, standard.Oid, true, null);
    }

    /// <summary>
    /// Unlike FindAsync, a missing standard throws AssessmentJobNotFoundException. The measurement
    /// source is converted into a physical by the base helper, and then the core pipeline runs with
    /// the standard already loaded.
    /// </summary>
    public override async Task<AssessmentProcessResult> AssociateMeasurementAsync(
        IAssessmentIdentifier identifier, 
        IAssessmentMeasurementSource measurementSource, 
        CancellationToken ct = default)
    {
        Standard standard = await classicalStandardAccessor.GetStandardAsync(identifier, ct)
                             ?? throw new AssessmentJobNotFoundException(identifier);

        IAssessmentJobBase job = ProjectToJob(identifier, standard);

        IAssessmentPhysical physical = CreatePhysicalToAssociate(job, measurementSource, ct);

        // No request is needed because the job is non-null, so the request argument is never read.
        // A standard without measurements takes the add-measurement path; one with measurements
        // takes the replace path.
        return await ProcessDetailedAsync(standard, null!, job, null, physical, null, ct);
    }

    /// <summary>
    /// Converts a stored measurement into an assessment measurement. Its shape depends on the
    /// specular geometry and on whether over-black spectra exist. A missing spectrum condition
    /// throws, carrying the measurement's Oid.
    /// </summary>
    private IAssessmentMeasurement CreateMeasurement(Measurement measurement)
    {
        IReadonlyCommonSpectrumConditionWithOid condition = measurement.SpectrumCondition() ?? throw new MeasurementSpectrumConditionMissingException(measurement.Oid);

        AssessmentFactsCondition factsCondition = commonAssessmentJobService.CreateAssessmentFactsCondition(condition);

        var spectraOverWhite = measurement.SpectraOverWhite;

        // D8SciSce geometry expects two over-white spectra, read at positions 0 and 1. ElementAt
        // throws ArgumentOutOfRangeException if fewer than two are stored.
        if (condition.GetSpecularGeometryType() == SpecularGeometryType.D8SciSce)
        {
            OverwhiteSpectrum upperOverwhite = spectraOverWhite.ElementAt(0);
            OverwhiteSpectrum lowerOverwhite = spectraOverWhite.ElementAt(1);

            // The over-black variant is chosen by checking only the first over-white spectrum. The
            // second entry's over-black spectrum is then read in the following branch.
            if (upperOverwhite.OverblackSpectrum == null)
            {
                // Gloss comes from the measurement extension and falls back to NaN when the
                // extension is absent.
                return new AssessmentMeasurement(new AssessmentSpectralDataOverWhite(
                        new List<IReadOnlyCollection<double>>
                        {
                        upperOverwhite.SpectralData,
                        lowerOverwhite.SpectralData
                        }, factsCondition,
                        measurement.MeasurementExt?.Gloss ?? double.NaN));
            }

            // The over-black half reuses the same facts condition as the over-white half, and its
            // gloss is always NaN.
            return new AssessmentMeasurement(new AssessmentSpectralDataOverWhiteAndOverBlack(
                    new List<IReadOnlyCollection<double>>
                    {
                    upperOverwhite.SpectralData,
                    lowerOverwhite.SpectralData
                    }, factsCondition,
                    measurement.MeasurementExt?.Gloss ?? double.NaN,
                    new List<IReadOnlyCollection<double>>
                    {
                    upperOverwhite.OverblackSpectrum.SpectralData,
                    lowerOverwhite.OverblackSpectrum.SpectralData
                    }, factsCondition, double.NaN));
        }

        // For every other geometry only the first over-white spectrum is used; any further entries
        // are ignored.
        OverwhiteSpectrum overwhite = spectraOverWhite.ElementAt(0);
        if (overwhite.OverblackSpectrum != null)
        {
            return new AssessmentMeasurement(new AssessmentSpectralDataOverWhiteAndOverBlack(
                    new List<IReadOnlyCollection<double>> { overwhite.SpectralData },
                    factsCondition, measurement.MeasurementExt?.Gloss ?? double.NaN,
                    new List<IReadOnlyCollection<double>> { overwhite.OverblackSpectrum.SpectralData }, factsCondition, double.NaN));
        }

        return new AssessmentMeasurement(new AssessmentSpectralDataOverWhite(
                new List<IReadOnlyCollection<double>> { overwhite.SpectralData },
                factsCondition, measurement.MeasurementExt?.Gloss ?? double.NaN));
    }

    /// <summary>
    /// Status for jobs with no measurement yet, always a freshly constructed default status.
    /// </summary>
    private IAssessmentStatus GetStatus()
    {
        return new AssessmentStatus();
    }

    /// <summary>
    /// With no measurements, returns a placeholder target: empty spectra, a default D8SciSce
    /// condition with undefined filter and unknown bandpass state, NaN gloss and a zero color
    /// preview. Otherwise the target uses the last measurement, and its preview is computed under
    /// the default illuminant and observer. Contrast is null in both cases.
    /// </summary>
    private IAssessmentTarget GetTarget(Standard standard)
    {
        if (standard.Measurements.Count == 0)
        {
            return new AssessmentTarget(new AssessmentTargetProperties(standard.Thickness, null, "", Array.Empty<IAssessmentCustomProperty>()),
                                        new AssessmentMeasurement(new AssessmentSpectralDataOverWhite(new List<IReadOnlyCollection<double>>(),
                                                     new AssessmentFactsCondition("", GeometryTypeEnum.D8SciSce, "",
                                                                                  FilterTypeEnum.Undefined, "", ProductionAssessmentBandpassCorrectedState.Unknown), double.NaN)),
                                        new AssessmentColorPreview("", 0, 0, 0));
        }

        IAssessmentMeasurement measurement = CreateMeasurement(standard.Measurements.Last());
        IAssessmentColorPreview colorPreview = productionAssessmentFactory.CreateColorPreview(measurement, GetIlluminantObserver());
        return new AssessmentTarget(new AssessmentTargetProperties(standard.Thickness, null, "", new List<IAssessmentCustomProperty>().AsReadOnly()),
            measurement,
            colorPreview);
    }

    /// <summary>
    /// Synthesizes a request for a stored standard. The request has a fixed type and container, no
    /// batch correction, auto formulation and an empty template. Thickness defaults to 0 when
    /// missing. Hiding is true exactly when contrast has a value: contrast 0.98 gives hiding true,
    /// while null contrast gives false.
    /// </summary>
    private IAssessmentRequest GetRequest(IAssessmentIdentifier identifier, Standard standard)
    {
        AssessmentTypeEnum type = GetAssessmentType();
        AssessmentContainerTypeEnum container = CreateContainerType();
        BatchCorrectionTypeEnum batchType = CreateBatchCorrectionType();
        FormulationTypeEnum formulationType = CreateFormulationType();
        AssessmentCorrectionOptions correctionOptions = new AssessmentCorrectionOptions(batchType, formulationType, targetAmount: null, maxAdditionAmount: null, maxAdditionDeltaE: null, maximumCapacity: null,
            contrastLowerLimit: new ContrastLowerLimit(null), contrastUpperLimit: new ContrastUpperLimit(null));
        string batchId = identifier.BatchId;
        string sampleId = identifier.SampleId;
        AssessmentRequestTemplateSelection templateData = new AssessmentRequestTemplateSelection(Guid.Empty, "");
        string id = "";
        double? contrast = standard.Contrast;
        AssessmentRequestTarget target = new AssessmentRequestTarget(id, null, null, contrast, null, null);
        double sampleThicknessInMm = standard.Thickness ?? 0;
        bool hiding = standard.Contrast.HasValue;
        IlluminantObserverEnum illuminantObserverEnum = GetIlluminantObserver();
        // The tolerance list is empty when no request is cached for the identifier.
        var tolerances = assessmentRequestKeeper.Get(identifier)?.Evaluation.Tolerances;
        // The cast gives both operands of ?? a common type, so either the cached tolerances or an
        // empty array are copied into a new list.
        AssessmentRequest request = new AssessmentRequest(type, container, correctionOptions, batchId, sampleId, null, templateData, target,
            physicalSample: new AssessmentRequestPhysicalSample(null, sampleThicknessInMm, hiding),
            evaluation: new AssessmentRequestEvaluation(illuminantObserverEnum, new List<IAssessmentTolerance>((IEnumerable<IAssessmentTolerance>?)tolerances ?? Array.Empty<IAssessmentTolerance>()),
                new AssessmentFactsCondition("", GeometryTypeEnum.D8SciSce, "",
                    FilterTypeEnum.Undefined, "", ProductionAssessmentBandpassCorrectedState.Unknown)),
            properties: GetCustomProperties(standard));
        return request;
    }

    /// <summary>
    /// Stored custom properties with a null Type are skipped, and a null value becomes an empty
    /// string before the factory runs.
    /// </summary>
    private IReadOnlyCollection<IAssessmentCustomProperty> GetCustomProperties(Standard standard)
    {
        return standard.CustomProperties.Where(i => i.Value.Type != null)
                       .Select(i => assessmentCustomPropertyFactory.Create(new CustomPropertyReadWriteModel(i.Value.Type!, i.Value.PropertyValue ?? "")))
                       .ToList();
    }

    /// <summary>
    /// Resolved from the status object's default standard illuminant and observer on every call, so
    /// a change there affects the next projection.
    /// </summary>
    private IlluminantObserverEnum GetIlluminantObserver()
    {
        return IlluminantObserverMapper.MapIlluminantObserverEnum(StdIlluminantObserver.TryFromIllAndObs(selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver));
    }

    /// <summary>
    /// Fixed choices that match the values hard-coded in CreateCorrectionOptions.
    /// </summary>
    private FormulationTypeEnum CreateFormulationType()
    {
        return FormulationTypeEnum.Auto;
    }

    private static BatchCorrectionTypeEnum CreateBatchCorrectionType()
    {
        return BatchCorrectionTypeEnum.None;
    }

    private static AssessmentContainerTypeEnum CreateContainerType()
    {
        return AssessmentContainerTypeEnum.ClassicalStandard;
    }

    /// <summary>
    /// Same as the core creation, with the created Standard discarded.
    /// </summary>
    public override async Task<IAssessmentJobBase> CreateAsync(IAssessmentRequest request, CancellationToken ct = default)
    {
        return (await CreateCoreAsync(request, ct)).Job;
    }

    /// <summary>
    /// The request is cached only when none exists yet for the identifier, so a repeated create
    /// keeps the first request's tolerances. Settings are read before the accessor creates the
    /// standard, and a null result from the accessor throws. The target comes from the request's
    /// thickness, contrast, id, filter condition and gloss, not from stored measurements.
    /// </summary>
    private async Task<(Standard Standard, IAssessmentJobBase Job)> CreateCoreAsync(IAssessmentRequest request, CancellationToken ct)
    {
        // Add request into cache 
        if (assessmentRequestKeeper.Get(request.Identifier) == null)
        {
            assessmentRequestKeeper.Add(request);
        }

        IAssessmentSettings settings = await assessmentSettingsService.GetSettingsAsync(ct);
        Standard standard = await classicalStandardAccessor.CreateStandardAsync(request, settings, ct) ?? throw new Exception($"Standard creation for '{request.Identifier.ToDisplayString()}' failed.");

        IAssessmentCorrectionOptions correctionOptions = request.CorrectionOptions;
        AssessmentJobProperties properties = CreateProperties(request.Properties, request.Evaluation.Tolerances, correctionOptions, standard);

        // Create target
        AssessmentTarget target = new AssessmentTarget(new AssessmentTargetProperties(request.PhysicalSample.SampleThicknessInMm, request.Target.Contrast, request.Target.Id, Array.Empty<IAssessmentCustomProperty>()),
            new AssessmentMeasurement(new AssessmentSpectralDataOverWhite(Array.Empty<List<double>>(),
                request.Evaluation.FilterCondition, request.Target.Gloss60 ?? double.NaN)),
            new AssessmentColorPreview("", 0, 0, 0));

        // If standard already with measurements -> Create predicted.
        // If standard without measurements -> End here.
        IAssessmentJobBase job = standard.Measurements.Any()
            ? StandardToAssessment(request.Identifier, properties, target, commonAssessmentJobService.CreateAssessmentPhysical(standard, AmountType.Formulation))
            : new AssessmentJobWithTarget(request.Identifier, properties, target, new AssessmentStatus());
        return (standard, job);
    }

    /// <summary>
    /// Merges the supplied custom properties with the standard's stored ones that have a non-null
    /// Type, through the base EnhanceCustomProperties; null inputs become empty arrays. Priority is
    /// fixed at medium and origin at inline. The user id comes from the current claims principal.
    /// The facts condition, the over-white-only flag, thickness and illuminant all come from the
    /// standard's blob sample rather than the request.
    /// </summary>
    private AssessmentJobProperties CreateProperties(IReadOnlyCollection<IAssessmentCustomProperty>? properties,
        IReadOnlyCollection<IAssessmentTolerance>? tolerances,
        IAssessmentCorrectionOptions correctionOptions,
        Standard standard)
    {
        IAssessmentCorrectionOptions assessmentCorrectionOptions = correctionOptions;

        var enhancedCustomProperties = EnhanceCustomProperties(
            properties ?? new AssessmentCustomProperty[] { },
            standard.CustomProperties.Values.Where(i => i.Type != null)
                  .Select(i => new CustomPropertyReadWriteModel(i.Type!, i.PropertyValue ?? ""))
                  .ToArray());

        IAssessmentTolerance[] assessmentTolerances = tolerances?.ToArray() ?? new AssessmentTolerance[] { };
        return new AssessmentJobProperties(assessmentCorrectionOptions,
                                           enhancedCustomProperties,
                                           assessmentTolerances,
                                           Array.Empty<IAssessmentLimitTemplate>(),
                                           (int)JobPriorityForHub.Medium,
                                           selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId(),
                                           (int)JobOriginMode.Inline,
                                           commonAssessmentJobService.CreateAssessmentFactsCondition(standard.BlobSample.GetFactsConditionFilter()),
                                           standard.BlobSample.OnlyOverWhiteMeasurement,
                                           standard.Thickness,
                                           IlluminantObserverMapper.MapIlluminantObserverEnum(standard.BlobSample.GetStdIlluminantObserver()),
                                           "");
    }

    private static AssessmentTypeEnum GetAssessmentType()
    {
        return AssessmentTypeEnum.StandardCreation;
    }

    /// <summary>
    /// The illuminant argument is unused and the color preview is left blank. The target is never
    /// persisted here.
    /// </summary>
    public override IAssessmentTarget CreateTarget(IAssessmentTargetProperties targetProperties,
                                                   IAssessmentMeasurement measurement, IlluminantObserverEnum illuminantObserverEnum,
                                                   CancellationToken ct = default)
    {
        return new AssessmentTarget(targetProperties, measurement,
            new AssessmentColorPreview("", 0, 0, 0));
    }

    /// <summary>
    /// Completes synchronously and stores nothing. It only re-wraps the starter's identifier and
    /// properties with the given target.
    /// </summary>
    public override Task<IAssessmentJobBase> AddTargetAsync(IAssessmentJobStarter jobStarter, IAssessmentTarget target, CancellationToken ct = default)
    {
        return Task.FromResult<IAssessmentJobBase>(
            new AssessmentJobWithTarget(jobStarter.Identifier, jobStarter.Properties, target, new AssessmentStatus()));
    }

    public override Task<IAssessmentJobBase> AddTargetMeasurementAsync(IAssessmentJobWithNoTargetMeasurement jobWithNoTargetMeasurement,
                                                                       IAssessmentMeasurement measurement, CancellationToken ct = default)
    {
        throw new NotImplementedException("Target measurements not required for classical standard assessments.");
    }

    /// <summary>
    /// The optional recipe components argument is ignored and an empty component list is always
    /// used. The color preview is computed from the measurement under the given illuminant and
    /// observer.
    /// </summary>
    public override IAssessmentPhysical CreatePhysical(IAssessmentPhysicalProperties physicalProperties,
        IAssessmentMeasurement measurement, IAssessmentRecipeComponents? optionalRecipeComponents,
        IlluminantObserverEnum illuminantObserver,
        CancellationToken ct = default)
    {
        return new AssessmentPhysical(physicalProperties, measurement,
                                      new AssessmentRecipeComponents(new IAssessmentRecipeComponent[] { }),
                                      productionAssessmentFactory.CreateColorPreview(measurement, illuminantObserver));
    }

    /// <summary>
    /// Public wrapper that forces the core to load the standard itself and drops the returned
    /// Standard.
    /// </summary>
    public override async Task<IAssessmentJobBase> AddPhysicalAsync(IAssessmentJobWithTarget assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct = default)
    {
        var (_, job) = await AddPhysicalCoreAsync(null, assessmentJobWithTarget, physical, ct);
        return job;
    }

    /// <summary>
    /// Loads the standard unless one was preloaded, then appends the new measurement through the
    /// accessor and continues with the returned entity. Properties are rebuilt with merged
    /// tolerances and fixed correction options. The job's existing target is carried over
    /// unchanged.
    /// </summary>
    private async Task<(Standard Standard, IAssessmentJobBase Job)> AddPhysicalCoreAsync(Standard? preloadedStandard, IAssessmentJobWithTarget assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct)
    {
        IAssessmentIdentifier identifier = assessmentJobWithTarget.Identifier;
        Standard? standard = preloadedStandard ?? await classicalStandardAccessor.GetStandardAsync(identifier, ct);
        if (standard == null)
        {
            // The message names only the batch id, although lookup uses the full identifier.
            throw new Exception($"Could not find standard with ID '{identifier.BatchId}'.");
        }

        standard = await classicalStandardAccessor.AddMeasurementAsync(standard, physical.Measurement, ct);

        AssessmentJobProperties properties = CreateProperties(assessmentJobWithTarget.Properties.CustomProperties,
                                                              assessmentToleranceMerger.GetMergedTolerances(assessmentJobWithTarget.Identifier, assessmentJobWithTarget.Properties), CreateCorrectionOptions(), standard);
        IAssessmentTarget target = assessmentJobWithTarget.Target;
        IAssessmentJobBase job = StandardToAssessment(identifier, properties, target, physical);
        return (standard, job);
    }

    public override async Task<IAssessmentJobBase> EditPhysicalAsync(
        IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted,
        IAssessmentPhysical physical, CancellationToken ct = default)
    {
        var (_, job) = await EditPhysicalCoreAsync(null, assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, physical, ct);
        return job;
    }

    /// <summary>
    /// Same flow as AddPhysicalCoreAsync, except that existing measurements are deleted first. A
    /// missing standard throws with the batch id.
    /// </summary>
    private async Task<(Standard Standard, IAssessmentJobBase Job)> EditPhysicalCoreAsync(Standard? preloadedStandard, IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, IAssessmentPhysical physical, CancellationToken ct)
    {
        IAssessmentIdentifier identifier = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier;
        Standard standard = preloadedStandard ?? await classicalStandardAccessor.GetStandardAsync(identifier, ct) ?? throw new Exception($"Standard not found. Batch Id: {identifier.BatchId}.");

        // Update measurements
        standard = await classicalStandardAccessor.DeleteMeasurementsAsync(standard, ct);
        standard = await classicalStandardAccessor.AddMeasurementAsync(standard, physical.Measurement, ct);

        AssessmentJobProperties properties = CreateProperties(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Properties.CustomProperties,
                                                              assessmentToleranceMerger.GetMergedTolerances(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier,
                                                              assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Properties), CreateCorrectionOptions(), standard);
        IAssessmentTarget target = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Target;
        IAssessmentJobBase job = StandardToAssessment(identifier, properties, target, physical);
        return (standard, job);
    }

    /// <summary>
    /// The same fixed options as GetRequest: no batch correction, auto formulation, and no amount
    /// or contrast limits.
    /// </summary>
    private AssessmentCorrectionOptions CreateCorrectionOptions()
    {
        return new AssessmentCorrectionOptions(BatchCorrectionTypeEnum.None, FormulationTypeEnum.Auto, targetAmount: null, maxAdditionAmount: null, maxAdditionDeltaE: null, maximumCapacity: null, contrastLowerLimit: new ContrastLowerLimit(null),
            contrastUpperLimit: new ContrastUpperLimit(null));
    }

    /// <summary>
    /// Jumps straight to the final stage. The predicted part mirrors the physical measurement,
    /// components and preview with an empty correction info, and the sample evaluation list after
    /// the substrate is empty.
    /// </summary>
    private IAssessmentJobBase StandardToAssessment(IAssessmentIdentifier identifier,
        IAssessmentJobProperties properties,
        IAssessmentTarget target,
        IAssessmentPhysical physical
        )

    {
        var evaluations = CreateEvaluations(identifier, properties, target, physical);
        var substrate = CreateFakeAssessmentSubstrate(physical);

        return new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(identifier,
         properties,
         target,
         physical,
         evaluations,
         substrate,
         new AssessmentPredicted(physical.Measurement, physical.RecipeComponents, physical.ColorPreview, new AssessmentCorrectionInfo("")),
         Array.Empty<IAssessmentSampleEvaluation>(),
         new AssessmentStatus());
    }

    /// <summary>
    /// The correction options override is not read. Evaluations and the placeholder substrate are
    /// rebuilt from the current physical, the same way as in StandardToAssessment.
    /// </summary>
    public override Task<IAssessmentJobBase> CalculatePredictionAsync(IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical, IAssessmentCorrectionOptions? correctionOptionsOverride, CancellationToken ct = default)
    {
        IAssessmentPhysical physical = assessmentJobWithTargetAndPhysical.Physical;
        var evaluations = CreateEvaluations(assessmentJobWithTargetAndPhysical.Identifier,
                                            assessmentJobWithTargetAndPhysical.Properties, assessmentJobWithTargetAndPhysical.Target, physical);
        var substrate = CreateFakeAssessmentSubstrate(physical);

        // Predicted corrections currently not used. Just calling agent to fill in values.
        return Task.FromResult<IAssessmentJobBase>(new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(assessmentJobWithTargetAndPhysical.Identifier,
                           assessmentJobWithTargetAndPhysical.Properties,
                           assessmentJobWithTargetAndPhysical.Target,
                           physical,
                           evaluations,
                           substrate,
                           new AssessmentPredicted(physical.Measurement, physical.RecipeComponents, physical.ColorPreview, new AssessmentCorrectionInfo("")),
                           Array.Empty<IAssessmentSampleEvaluation>(),
                           new AssessmentStatus()));
    }

    /// <summary>
    /// Only the physical's measurement reaches the factory; its recipe components and preview are
    /// not used here.
    /// </summary>
    private List<IAssessmentSampleEvaluation> CreateEvaluations(IAssessmentIdentifier identifier, IAssessmentJobProperties assessmentJobProperties,
                                                                IAssessmentTarget assessmentTarget,
                                                                IAssessmentPhysical physical)
    {
        return assessmentSampleEvaluationFactory.Create(identifier, assessmentJobProperties, assessmentTarget, physical.Measurement);
    }

    /// <summary>
    /// Custom properties of these jobs cannot be changed, so every call throws with the identifier.
    /// </summary>
    public override Task UpdateAndSaveCustomPropertiesAsync(IAssessmentIdentifier identifier, IEnumerable<AssessmentCustomPropertyUpd> newCustomProperties,
                                                            CancellationToken ct = default)
    {
        throw new CustomPropertiesUpdNotAllowedException(identifier);
    }

    /// <summary>
    /// Always reports valid custom properties without looking anything up.
    /// </summary>
    public override Task<bool> HasValidCustomPropertiesAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// The substrate has no spectra. Its condition is the physical's over-white condition when the
    /// spectral data is over-white data, otherwise null. Its preview is the factory's empty
    /// preview.
    /// </summary>
    private AssessmentSubstrate CreateFakeAssessmentSubstrate(IAssessmentPhysical physical)
    {
        return new AssessmentSubstrate(
            new AssessmentMeasurement(
                new AssessmentSpectralDataOverWhite(
                    new List<IReadOnlyCollection<double>>(), (physical.Measurement.SpectralData as IAssessmentSpectralDataOverWhite)?.ConditionOverWhite,
                    double.NaN)), productionAssessmentFactory.CreateEmptyAssessmentColorPreview());
    }

    /// <summary>
    /// Returns the Standard entity, or null when none exists, typed as object.
    /// </summary>
    public override async Task<object?> GetEntityAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        return await classicalStandardAccessor.GetStandardAsync(identifier, ct);
    }

    /// <summary>
    /// The category is always empty. The Oid is Guid.Empty when no standard is found.
    /// </summary>
    public override async Task<(string Category, Guid Oid)> GetEntityOpeningInfoAsync(IAssessmentIdentifier identifier,
                                                                                      CancellationToken ct = default)
    {
        Standard? standard = await classicalStandardAccessor.GetStandardAsync(identifier, ct);

        return (string.Empty, standard?.Oid ?? Guid.Empty);
    }

    /// <summary>
    /// Always null: these jobs expose no formulation decimals.
    /// </summary>
    public override Task<int?> GetFormulationDecimalsAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        return Task.FromResult<int?>(default);
    }

    /// <summary>
    /// Both approve variants run the same ApproveAsync, so the result DTO is always built with
    /// correction.
    /// </summary>
    public override Task ApproveWithCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted,
        CancellationToken ct = default)
    {
        return ApproveAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, ct);
    }

    public override Task ApproveWithoutCorrectionAsync(
       IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, CancellationToken ct = default)
    {
        return ApproveAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, ct);
    }

    public override Task<IAssessmentJobBase> RefreshAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob,
        CancellationToken ct = default)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// A null request yields an empty list. Otherwise the base filters the request's properties to
    /// the ColorQualityTarget type.
    /// </summary>
    public override async Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetTargetCustomPropertiesAsync(IAssessmentRequest? request,
                                                                                                              CancellationToken ct = default)
    {
        if (request == null)
        {
            return new List<IAssessmentCustomProperty>().AsReadOnly();
        }

        return await GetCustomPropertiesInRequestByCustomPropertiesType(request, CustomPropertyEntityTypeEnum.ColorQualityTarget);
    }

    /// <summary>
    /// Always an empty read-only list, whatever the request contains.
    /// </summary>
    public override Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetSampleCustomPropertiesAsync(IAssessmentRequest request,
                                                                                                        CancellationToken ct = default)
    {
        return Task.FromResult((IReadOnlyCollection<IAssessmentCustomProperty>)new List<IAssessmentCustomProperty>().AsReadOnly());
    }

    /// <summary>
    /// Pushes the standard only when a non-empty collection Oid is configured, reloading it by
    /// identifier first. Results are built and sent after the push step.
    /// </summary>
    private async Task ApproveAsync(
        IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted,
        CancellationToken ct = default)
    {
        IAssessmentSettings settings = await assessmentSettingsService.GetSettingsAsync(ct);
        if (settings.CollectionOidForStandardPush != Guid.Empty)
        {
            IAssessmentIdentifier identifier = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier;
            Standard standard = await classicalStandardAccessor.GetStandardAsync(identifier, ct) ?? throw new Exception($"Could not find standard with ID '{identifier.BatchId}'.");
            try
            {
                await pushStandardService.PushStandards(new List<Guid> { standard.Oid }, HubStandardPushMode.CreateNew, settings.CollectionOidForStandardPush, ct);
            }
            catch (Exception e)
            {
                // The failure is logged with batch and sample id and rethrown, so the results
                // below are not sent when the push fails.
                logger.ErrorFormat("Standard push for assessment '{0}/{1}' failed. Error: {2}", identifier.BatchId, identifier.SampleId, e);
                throw;
            }
        }

        // Built from the job passed in, not from the reloaded standard.
        AssessmentResultDto resultDto = assessmentResultDtoCreator.BuildWithCorrection(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted);
        await productionAssessmentClient.SendResultsAsync(resultDto, ct);
    }

    /// <summary>
    /// Ignores the requested entity types and always maps to the Standard context.
    /// </summary>
    protected override AssessmentCustomPropertyContextEnum? MapTableName(IReadOnlyCollection<CustomPropertyEntityTypeEnum> listCustomPropertiesType)
    {
        return AssessmentCustomPropertyContextEnum.Standard;
    }
}
