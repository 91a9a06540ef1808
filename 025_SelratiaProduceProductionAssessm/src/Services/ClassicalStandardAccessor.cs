/*
 * Finds or creates the persisted standard for a production assessment batch, keyed by the
 * request's batch id, and manages its single measurement. When no standard exists, a template is
 * loaded and a folder path is built from settings or defaults. The template is then cloned into
 * that folder with custom properties, sample flags and tolerance limits. Incoming assessment
 * spectra and gloss are turned into a measurement that replaces any earlier ones. Each write goes
 * through one save helper that reloads the standard by id, so callers get the stored state rather
 * than the object they passed in.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.SampleUtils;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

/// <summary>
/// Holds only injected collaborators and keeps no mutable state of its own, so each call works
/// purely from its arguments and the repositories.
/// </summary>
public class ClassicalStandardAccessor : IClassicalStandardAccessor
{
    private readonly IColibriLoggerSingleton          logger;
    private readonly IStandardFactory                 standardFactory;
    private readonly IStandardRepository              standardRepository;
    private readonly IStandardService                 standardService;
    private readonly JobLimitCreationService          jobLimitCreationService;
    private readonly ILimitFactory                    limitFactory;
    private readonly IJobLimitTemplateFactory         jobLimitTemplateFactory;
    private readonly IJobLimitValueTemplateFactory    jobLimitValueTemplateFactory;
    private readonly ToleranceMappingService          toleranceMappingService;
    private readonly IFolderRepository                folderRepository;
    private readonly IPropertyFactory                 propertyFactory;
    private readonly IStandardPathBuilder             standardPathBuilder;
    private readonly IPathBuilderService              pathBuilderService;
    private readonly IUserState                       userState;
    private readonly IIfrxImporterMeasurementFactory  ifrxImporterMeasurementFactory;
    private readonly ISpectrumConditionFactory        spectrumConditionFactory;
    private readonly IMeasurementExtFactory           measurementExtFactory;
    private readonly IProductionAssessmentFactory      productionAssessmentFactory;
    private readonly IColorCoordinateCalculator        colorCoordinateCalculator;
    private readonly IFolderFactory                    folderFactory;
    private readonly IUserGroupFolderFactory           userGroupFolderFactory;
    private readonly CommonAssessmentJobService        commonAssessmentJobService;

    /// <summary>
    /// Stores the injected services without validation; the methods below assume none of them is
    /// null.
    /// </summary>
    public ClassicalStandardAccessor
    (
        IColibriLoggerSingleton logger,
        IStandardFactory        standardFactory,
        IStandardRepository     standardRepository,
        IStandardService        standardService,
        JobLimitCreationService jobLimitCreationService,
        ILimitFactory           limitFactory,
        IJobLimitTemplateFactory jobLimitTemplateFactory,
        IJobLimitValueTemplateFactory jobLimitValueTemplateFactory,
        ToleranceMappingService toleranceMappingService,
        IFolderRepository       folderRepository,
        IPropertyFactory        propertyFactory,
        IStandardPathBuilder    standardPathBuilder,
        IPathBuilderService     pathBuilderService,
        IUserState              userState,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
        ISpectrumConditionFactory       spectrumConditionFactory,
        IMeasurementExtFactory          measurementExtFactory,
        IProductionAssessmentFactory     productionAssessmentFactory,
        IColorCoordinateCalculator      colorCoordinateCalculator,
        IFolderFactory                  folderFactory,
        IUserGroupFolderFactory         userGroupFolderFactory,
        CommonAssessmentJobService      commonAssessmentJobService
    )
    {
        this.logger                      = logger;
        this.standardFactory             = standardFactory;
        this.standardRepository          = standardRepository;
        this.standardService             = standardService;
        this.jobLimitCreationService     = jobLimitCreationService;
        this.limitFactory                = limitFactory;
        this.jobLimitTemplateFactory     = jobLimitTemplateFactory;
        this.jobLimitValueTemplateFactory = jobLimitValueTemplateFactory;
        this.toleranceMappingService     = toleranceMappingService;
        this.folderRepository            = folderRepository;
        this.propertyFactory             = propertyFactory;
        this.standardPathBuilder         = standardPathBuilder;
        this.pathBuilderService          = pathBuilderService;
        this.userState                   = userState;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.spectrumConditionFactory    = spectrumConditionFactory;
        this.measurementExtFactory       = measurementExtFactory;
        this.productionAssessmentFactory  = productionAssessmentFactory;
        this.colorCoordinateCalculator   = colorCoordinateCalculator;
        this.folderFactory               = folderFactory;
        this.userGroupFolderFactory      = userGroupFolderFactory;
        this.commonAssessmentJobService  = commonAssessmentJobService;
    }

    /// <summary>
    /// Returns the existing standard untouched when one already has the batch id, so properties,
    /// folder and limits from a later request are not applied to it; only a missing standard goes
    /// through template, folder and limit creation.
    /// </summary>
    public async Task<Standard> CreateStandardAsync(IAssessmentRequest request, IAssessmentSettings settings, CancellationToken ct = default)
    {
        Standard? standard = await GetStandardAsync(request.Identifier, ct).ConfigureAwait(false);
        if (standard != null)
        {
            logger.DebugFormat("Found standard with ID '{0}' and will use this. Measurements associated {1}", request.Identifier.BatchId, standard.Measurements.Count);
            return standard;
        }
        // The template is loaded only on the creation path; an existing standard is returned
        // before this point.
        Standard standardTemplate = await GetStandardTemplateAsync(ct).ConfigureAwait(false);
        // A request without properties yields an empty array; two properties with the same
        // PropertyTypeId make ToDictionary throw an ArgumentException.
        var customProperties = request.Properties?.Select(CreateProperty).ToArray() ?? [];
        Dictionary<string, Property> customPropertiesDictionary = customProperties.ToDictionary(i => i.PropertyTypeId, j => j);

        FolderType folderType = FolderType.Standard;
        // An override that is null or empty falls back to the "ProductionAssessment" folder; a
        // non-empty override replaces it completely.
        var folderName = !string.IsNullOrEmpty(settings.StandardSaveDestinationPathOverride) ? settings.StandardSaveDestinationPathOverride : "ProductionAssessment";
        // The default schema nests the standard under year, month and day folders with a
        // time-based name, so each creation normally gets its own dated location.
        var schema = !string.IsNullOrEmpty(settings.StandardSavePathSchemaOverride) ? settings.StandardSavePathSchemaOverride : "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>";
        var folderNameAndSchema = await standardPathBuilder.GetPathAndNameAsync(standardTemplate, folderName, schema, ct).ConfigureAwait(false);
        // A path builder result that is null or empty aborts creation before any folder is
        // created.
        if (string.IsNullOrEmpty(folderNameAndSchema))
        {
            throw new Exception($"Could not get folder for path '{folderName}' and schema '{schema}'.");
        }
        string? folderPath = null, folderAndName = null;
        // The combined result is split into the folder path, used to create folders, and a
        // trailing name, which becomes the standard's name.
        pathBuilderService.SplitPathAndName(folderNameAndSchema, out folderPath, out folderAndName);
        // A desired container name replaces only the generated name; the folder path still comes
        // from the schema.
        if (!string.IsNullOrEmpty(request.DesiredContainerName))
        {
            logger.Debug("The request defines a desired container name, we use this instead of the schema.");
            folderAndName = request.DesiredContainerName;
        }

        // Creates any missing folders along the path and returns the leaf; new folders get only
        // the default folder access group instead of inheriting groups.
        Folder? folder = await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(
            userState: userState,
            folderPath: folderPath, 
            folderType: folderType,
            folderCreationOption: new FolderCreationOption(FolderCreationGroupInheritanceEnum.UseOnlyDefaultFolderAccessGroup),
            logger: logger, 
            entityFactory: folderFactory, 
            userGroupFolderFactory: userGroupFolderFactory, 
            cancellationToken: ct
        );
        if (folder == null)
        {
            throw new Exception($"Could not create folder with path '{folderPath}'.");
        }

        // Hands over the resolved folder and final name to the private overload, which builds,
        // saves and reloads the standard.
        return await CreateStandardAsync(request, standardTemplate, customPropertiesDictionary, folder, folderAndName, ct);
    }

    /// <summary>
    /// Looks up by batch id only, with the same rules as the string overload: null when none
    /// exists, an exception when several share the id.
    /// </summary>
    public async Task<Standard?> GetStandardAsync(IAssessmentIdentifier assessmentIdentifier, CancellationToken ct = default)
    {
        return await GetStandardAsync(assessmentIdentifier.BatchId, ct);
    }

    /// <summary>
    /// Deletes every existing measurement first, so the saved standard holds exactly the new one.
    /// Lab and colour preview are recalculated after adding it, so they describe the new
    /// measurement when saved.
    /// </summary>
    public async Task<Standard> AddMeasurementAsync(Standard standard, IAssessmentMeasurement assessmentMeasurement, CancellationToken ct = default)
    {
        Measurement measurement = CreateMeasurement(assessmentMeasurement); 
        standard.Measurements.DeleteAllItems();
        standard.AddMeasurement(measurement);
        standard.CalculateLabAndColorPreview(colorCoordinateCalculator, logger);
        return await SaveStandardAsync(standard, ct);
    }

    /// <summary>
    /// Only marks the measurements as deleted; the removal reaches storage through the save and
    /// reload that follow.
    /// </summary>
    public async Task<Standard> DeleteMeasurementsAsync(Standard standard, CancellationToken ct = default)
    {
        standard.SetMeasurementTrackingStateToDeleted();
        return await SaveStandardAsync(standard, ct);
    }

    /// <summary>
    /// Builds one measurement from the assessment's spectral data. The condition and gloss come
    /// only from over-white data, and over-black spectra only from over-white-and-over-black data.
    /// </summary>
    private Measurement CreateMeasurement(IAssessmentMeasurement assessmentMeasurement)
    {
        List<double[]>? overWhiteSpectra = GetOverWhiteSpectra(assessmentMeasurement);
        List<double[]>? overBlackSpectra = GetOverBlackSpectra(assessmentMeasurement);
        double? gloss60 = (assessmentMeasurement.SpectralData as IAssessmentSpectralDataOverWhite)?.Gloss60;

        // The condition needs the over-white spectra to pick the spectrum format, so they are
        // converted first.
        IFactsCondition ifactsCondition = CreateFactsCondition(assessmentMeasurement, overWhiteSpectra);
        Measurement measurement = ifrxImporterMeasurementFactory.Create(spectrumConditionFactory.Create(ifactsCondition), overWhiteSpectra, overBlackSpectra, null);
        // The gloss extension is attached only when the converted gloss has a value; otherwise the
        // measurement stays without an extension.
        double? sqlCompatibleGloss60 = gloss60.GetSqlCompatibleValue();
        if (sqlCompatibleGloss60.HasValue)
        {
            // Gloss is passed as the nineteenth positional argument and every other argument is
            // null, so the argument order must match the factory signature exactly.
            var measurementExt = measurementExtFactory.Create(
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                null, null, null, null, null, null,
                sqlCompatibleGloss60,
                null
            );
            measurement.SetMeasurementExt(measurementExt);
        }
        return measurement;
    }

    /// <summary>
    /// Copies each over-white spectrum into its own array, one list entry per spectrum, in the
    /// source order.
    /// </summary>
    private static List<double[]>? GetOverWhiteSpectra(IAssessmentMeasurement assessmentMeasurement)
    {
        return ((assessmentMeasurement.SpectralData as IAssessmentSpectralDataOverWhite)?.SpectraOverWhite).Select(
            s => s.ToArray()
            ).ToList();
    }

    /// <summary>
    /// Returns null when the spectral data is not of the over-white-and-over-black kind, and the
    /// measurement is then created without over-black spectra.
    /// </summary>
    private static List<double[]>? GetOverBlackSpectra(IAssessmentMeasurement assessmentMeasurement)
    {
        IReadOnlyCollection<IReadOnlyCollection<double>>? spectraOverBlack = (assessmentMeasurement.SpectralData as IAssessmentSpectralDataOverWhiteAndOverBlack)?.SpectraOverBlack;
        return spectraOverBlack?.Select(
            s => s.ToArray()
        ).ToList();
    }

    /// <summary>
    /// Combines the request's over-white condition with a spectrum format derived from the data. A
    /// missing condition throws a plain Exception before the format is looked up.
    /// </summary>
    private IFactsCondition CreateFactsCondition(IAssessmentMeasurement assessmentMeasurement, List<double[]>? overWhiteSpectra)
    {
        IAssessmentFactsCondition? assessmentFactsCondition = (assessmentMeasurement.SpectralData as IAssessmentSpectralDataOverWhite)?.ConditionOverWhite;
        if (assessmentFactsCondition == null)
        {
            throw new Exception("Could not get measurement condition.");
        }
        IAssessmentFactsCondition factsCondition = assessmentFactsCondition;
        // The format is chosen only by how many values the first over-white spectrum holds; other
        // spectra are not checked. An empty list makes First throw InvalidOperationException.
        SpectrumFormat? spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(overWhiteSpectra!.First().Length);
        if (spectrumFormat == null)
        {
            // A value count with no matching format throws, carrying that count, so an unsupported
            // spectrum length stops measurement creation.
            throw new UnsupportedSpectrumFormatException(overWhiteSpectra!.First().Length);
        }

        return productionAssessmentFactory.CreateFactsCondition(factsCondition, spectrumFormat);
    }

    /// <summary>
    /// Saves, then reloads by MyId so callers receive the repository's version of the standard. If
    /// the reload finds nothing, it throws instead of returning the unsaved object.
    /// </summary>
    private async Task<Standard> SaveStandardAsync(Standard standard, CancellationToken ct = default)
    {
        await standardRepository.SaveAsync(standard, ct).ConfigureAwait(false);

        return await GetStandardAsync(standard.MyId, ct) ?? throw new Exception($"Could not reload standard with ID '{standard.MyId}' after save.");
    }

    /// <summary>
    /// Uses the standard stored under the fixed default id as the template. When that is absent, a
    /// fresh template is created in memory and is not saved here.
    /// </summary>
    private async Task<Standard> GetStandardTemplateAsync(CancellationToken ct = default)
    {
        var standardTemplateOid = DEFAULT_ITEMS.DEFAULT_STANDARD_OID;
        Standard? standardTemplate = await standardRepository.GetSingleAsync(standardTemplateOid, ct);
        if (standardTemplate == null)
        {
            logger.InfoFormat("Could not load standard template '{0}'. Create a new one.", standardTemplateOid);
            standardTemplate = standardFactory.CreateTemplate();
        }
        return standardTemplate;
    }

    /// <summary>
    /// A second standard with the same id throws DuplicateNameException; zero matches return null;
    /// exactly one is returned.
    /// </summary>
    private async Task<Standard?> GetStandardAsync(string id, CancellationToken ct = default)
    {
        IList<Standard> standards = await GetStandardsAsync(id, ct);
        if (standards.Count > 1)
        {
            throw new Selratia.Produce.ProductionAssessment.Domain.Exceptions.DuplicateNameException(id);
        }

        if (standards.Count == 0)
        {
            return null;
        }
        return standards.Single();
    }

    /// <summary>
    /// Filters standards by sample id, which is where the batch id is stored through MyId.
    /// </summary>
    private async Task<IList<Standard>> GetStandardsAsync(string id, CancellationToken ct = default)
    {
        var standardFilterSet = new SampleFilterSet();
        standardFilterSet.AddSampleIds(id);
        return await standardRepository.GetByFilterAsync(standardFilterSet, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Creates the standard from the template with no measurements; those are added later through
    /// AddMeasurementAsync.
    /// </summary>
    private async Task<Standard> CreateStandardAsync
    (
        IAssessmentRequest request,
        Standard standardTemplate,
        Dictionary<string, Property> customProperties,
        Folder destinationFolder,
        string standardName,
        CancellationToken ct = default
    )
    {
        // elementName receives the desired container name, which may be null or empty; the final
        // name is set on the next lines regardless.
        Standard standard = await standardService.CreateStandardAsync(
            standardTemplate: standardTemplate,
            newMeasurements: new List<Measurement>(),
            optionalCustomProperties: customProperties,
            folderType: destinationFolder.FolderTypeClass,
            folderOid: destinationFolder.Oid,
            elementName: request.DesiredContainerName,
            ct: ct
        );
        // Setting MyId to the batch id is what lets later lookups by the request identifier find
        // this standard.
        standard.MyId = request.Identifier.BatchId;
        standard.Name = standardName;
        // Copies the over-white-only flag and the evaluation's condition filter onto the sample
        // data before the first save.
        standard.BlobSample.OnlyOverWhiteMeasurement = request.PhysicalSample.OnlyOverWhiteMeasurement;
        standard.BlobSample.FactsConditionFilter = commonAssessmentJobService.CreateSampleFactsConditionFilter(request.Evaluation.FilterCondition);

        // Limits are added before saving, so the reloaded standard already carries them.
        IList<Limit> limits = CreateLimits(request.Evaluation.Tolerances);
        standard.AddLimits(limits);

        return await SaveStandardAsync(standard, ct);
    }

    /// <summary>
    /// Builds one Limit per distinct IlluminantObserver1 value among the tolerances. A null or
    /// empty collection returns an empty list without touching the mapping services.
    /// </summary>
    private IList<Limit> CreateLimits(IReadOnlyCollection<IAssessmentTolerance> tolerances)
    {
        List<Limit> limits = new List<Limit>();
        if (tolerances == null || tolerances.Count == 0)
        {
            return limits;
        }
        // Only tolerances whose limit attribute is in this set are stored, because other
        // attributes cannot be held on a classical standard.
        HashSet<Guid> attributeOidsWithClassicalRepresentation = toleranceMappingService.GetAttributeOidsWithClassicalRepresentation();
        // One passed, borderline and failed template is shared by every job limit built in this
        // call.
        JobLimitTemplate jobLimitTemplate = jobLimitTemplateFactory.Create(jobLimitValueTemplateFactory.CreatePassedBorderlineFailed()); 
        // Starts at -1 so the first group gets index 0; for example three illuminant groups get
        // counters 0, 1 and 2.
        var limitCounter = -1;
        foreach (IGrouping<IlluminantObserverEnum, IAssessmentTolerance> grouping in tolerances.GroupBy(i => i.IlluminantObserver1))
        {
            limitCounter++;
            
            StdIlluminantObserver stdIlluminantObserver = IlluminantObserverMapper.MapIlluminantObserverEnum(grouping.Key);
            // The limit's calculation condition takes the illuminant and observer mapped from the
            // group key.
            Limit limit = limitFactory.Create(new CoordCalcConditionPoco
            {
                Illuminant = stdIlluminantObserver.Illuminant,
                Observer = stdIlluminantObserver.Observer
            });

            // Each tolerance is skipped, with a log entry, when it has no attribute type, no limit
            // identifier, or no classical representation. A group whose tolerances are all skipped
            // still adds a limit with no job limits.
            foreach (IAssessmentTolerance assessmentTolerance in grouping)
            {
                AttributeType? attributeType = AttributeType.GetAttributeType(assessmentTolerance.ToleranceAttributeOid);
                if (attributeType == null)
                {
                    logger.WarnFormat("No tolerance for attribute '{0}' available.", assessmentTolerance.ToleranceAttributeOid);
                    continue;
                }
                LimitIdentifier? limitIdentifier = LimitIdentifier.FromAttributeType(attributeType);
                if (limitIdentifier == null)
                {
                    logger.InfoFormat("Cannot find limit identifier for '{0}'.", assessmentTolerance.ToleranceAttributeOid);
                    continue;
                }
                if (!attributeOidsWithClassicalRepresentation.Contains(limitIdentifier.AttributeTypeOid))
                {
                    logger.DebugFormat("Cannot store attribute '{0}' on standard.", limitIdentifier.AttributeTypeOid);
                    continue;
                }
                JobLimit jobLimit = jobLimitCreationService.CreateLimit(jobLimitTemplate, limitIdentifier, limitCounter, assessmentTolerance);
                // Indices 0 and 1 select the passed and borderline positions of the shared
                // template.
                limit.SetJobLimit(jobLimit, passedIndex: 0, borderlineIndex: 1);
            }

            limits.Add(limit);
        }

        return limits;
    }

    /// <summary>
    /// Wraps a request property in a domain property with the same type id and value, passing false
    /// as the third factory argument.
    /// </summary>
    private Property CreateProperty(IAssessmentCustomProperty customProperty)
    {
        return propertyFactory.Create(customProperty.PropertyTypeId, customProperty.Value, false);
    }
}
