/*
 * Serves the production assessment screens. It loads assessment requests and jobs, attaches
 * instrument, library or target measurements, and approves jobs with or without correction. It
 * also turns each job into an AssessmentJobDetail for the client. Every job operation first picks
 * an IAssessmentJobService from assessmentProviderService by the container type of the request,
 * identifier or job. Most paths end in BuildAssessmentJobDetailAsync, which adds permission flags,
 * recipe ingredient rows, attribute rows per spectrum evaluation column and Lab/LCh coordinates
 * under the default illuminant and observer. User settings, grid cell settings and custom property
 * editing, validation and enumeration paging go through the settings and property type services.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Permissions;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Produce.ProductionAssessment.Client.Mappers;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
    public class ProductionAssessmentBffService : IProductionAssessmentBffService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IAssessmentRequestService assessmentRequestService;
        private readonly IProductionAssessmentFactory productionAssessmentFactory;
        private readonly IAssessmentProviderService assessmentProviderService;
        private readonly IGeometryMapper geometryMapper;
        private readonly IFilterMapper filterMapper;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IAssessmentSettingsService assessmentSettingsService;
        private readonly IPropertyTypeCache propertyTypeCache;
        private readonly IPermissionChecker permissionChecker;
        private readonly IPropertyTypeService propertyTypeService;
        private readonly IUserState userState;
        private readonly IColibriStatusPoco colibriStatusPoco;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IAssessmentEvaluationService assessmentEvaluationService;
        private readonly IClassicalStandardAccessor classicalStandardAccessor;
        /// <summary>
        /// Concrete registry of assessment requests looked up by identifier; DetailsAsync adds a
        /// loaded request only when Get finds nothing under its identifier, so repeated detail
        /// calls add no duplicates.
        /// </summary>
        private readonly AssessmentRequestKeeper assessmentRequestKeeper;
        private readonly IAssessmentMeasurementSourceFactory measurementSourceFactory;
        // ctor
        public ProductionAssessmentBffService(IColibriLoggerSingleton logger, IAssessmentRequestService assessmentRequestService, IProductionAssessmentFactory productionAssessmentFactory, IAssessmentProviderService assessmentProviderService, IGeometryMapper geometryMapper, IFilterMapper filterMapper, IColorCoordinateCalculator colorCoordinateCalculator, IAssessmentSettingsService assessmentSettingsService, IPropertyTypeCache propertyTypeCache, IPermissionChecker permissionChecker, IPropertyTypeService propertyTypeService, IColibriStatusPoco colibriStatusPoco, IUserState userState, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, IDataBrowserBizService dataBrowserBizService, IAssessmentEvaluationService assessmentEvaluationService, IClassicalStandardAccessor classicalStandardAccessor, AssessmentRequestKeeper assessmentRequestKeeper, IAssessmentMeasurementSourceFactory measurementSourceFactory)
        {
            this.logger = logger;
            this.assessmentRequestService = assessmentRequestService;
            this.productionAssessmentFactory = productionAssessmentFactory;
            this.assessmentProviderService = assessmentProviderService;
            this.geometryMapper = geometryMapper;
            this.filterMapper = filterMapper;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.assessmentSettingsService = assessmentSettingsService;
            this.propertyTypeCache = propertyTypeCache;
            this.permissionChecker = permissionChecker;
            this.propertyTypeService = propertyTypeService;
            this.colibriStatusPoco = colibriStatusPoco;
			this.userState = userState;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.dataBrowserBizService = dataBrowserBizService;
            this.assessmentEvaluationService = assessmentEvaluationService;
            this.classicalStandardAccessor = classicalStandardAccessor;
            this.assessmentRequestKeeper = assessmentRequestKeeper;
            this.measurementSourceFactory = measurementSourceFactory;
            // Blocks until the status object has finished initializing, running the async call on
            // the thread pool and waiting on its result, so DefaultStdIlluminant and
            // DefaultStdObserver are ready when BuildAssessmentJobDetailAsync reads them;
            // CancellationToken.None means this wait cannot be cancelled.
            Task.Run(() => colibriStatusPoco.AssureInitializationAsync(CancellationToken.None)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Resolves a request id to a full detail view; a missing request is logged and yields null
        /// despite the non-nullable return type, so callers must check the result.
        /// </summary>
        public async Task<AssessmentJobDetail> DetailsAsync(string id, CancellationToken ct = default)
        {
            var request = await assessmentRequestService.GetAssessmentRequestAsync(id, ct);
            if (request == null)
            {
                logger.InfoFormat("No request found for '{0}'.", id);
                return null!;
            }

            if (assessmentRequestKeeper.Get(request.Identifier) == null)
            {
                assessmentRequestKeeper.Add(request);
            }

            var jobService = GetJobService(request);
            var processJobResult = await jobService.FindDetailedAsync(request.Identifier, ct);
            // A null from FindDetailedAsync means the request has not been processed yet, so
            // ProcessDetailedAsync builds the job from the request alone with no job, target,
            // physical or correction options; an existing result is reused and only has its
            // prediction completed when needed.
            processJobResult = processJobResult == null
            ? await jobService.ProcessDetailedAsync(request,
                        job: null, target: null, physical: null, correctionOptions: null, ct)
            : await CompletePredictionIfRequiredAsync(jobService, processJobResult, ct);
            var processJobResultRoot = ToProcessJobResult(processJobResult);
            // Set only when the request reports no target spectra (compared with == false) and the
            // resulting job is of the kind that still lacks a target measurement, so the detail
            // marks that a target measurement must be supplied.
            processJobResultRoot.RequiresTargetMeasurement =
                request.HasTargetSpectra == false
                && processJobResultRoot.AssessmentJob is IAssessmentJobWithNoTargetMeasurement;

            return await BuildAssessmentJobDetailAsync(processJobResultRoot, ct);
        }

        /// <summary>
        /// Unlike DetailsAsync this starts from an identifier, picks the job service by its
        /// container type and throws AssessmentJobNotFoundException instead of returning null when
        /// no detailed result exists.
        /// </summary>
        public async Task<AssessmentJobDetail> JobDetailsAsync(AssessmentIdentifier identifier, CancellationToken ct = default)
        {
            var assessmentJobService = GetJobService(identifier.AssessmentContainerType);
            var assessmentProcessResult = await assessmentJobService.FindDetailedAsync(identifier, ct)
                ?? throw new AssessmentJobNotFoundException(identifier);

            var processJobResult = ToProcessJobResult(await CompletePredictionIfRequiredAsync(assessmentJobService, assessmentProcessResult, ct));
            return await BuildAssessmentJobDetailAsync(processJobResult, ct);
        }

        /// <summary>
        /// Does prediction if needed.
        /// </summary>
        private static Task<AssessmentProcessResult> CompletePredictionIfRequiredAsync(
            IAssessmentJobService jobService, AssessmentProcessResult result, CancellationToken ct)
        {

            // Only jobs that already have both target and physical data are reprocessed, passing
            // the job itself and no request so the prediction is computed from them;
            // AcceptExisting jobs and jobs lacking target or physical data come back unchanged as
            // a completed task.
            if (
                result.Job is not IAssessmentJobWithTargetAndPhysical jobWithTargetAndPhysical
                || jobWithTargetAndPhysical.Identifier.AssessmentType == AssessmentTypeEnum.AcceptExisting
                )
            {
                return Task.FromResult(result);
            }
            return jobService.ProcessDetailedAsync(request: null, jobWithTargetAndPhysical, target: null, physical: null, correctionOptions: null, ct);
        }

        /// <summary>
        /// These four settings methods only forward to the settings service, whose method names
        /// scope grid and recipe grid cell settings to the current user.
        /// </summary>
        public async Task<IEnumerable<SampleAssessmentCellSettings>> RetrieveCellSettings(CancellationToken ct = default)
        {
            return await assessmentSettingsService.LoadCellSettingsForCurrentUserAsync(ct);
        }

        public async Task UpdateCellSettingsAsync(IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct = default)
        {
            await assessmentSettingsService.SaveCellSettingsForCurrentUserAsync(cellSettings, ct);
        }

        public async Task<IEnumerable<SampleAssessmentCellSettings>> RetrieveRecipeCellSettings(CancellationToken ct = default)
        {
            return await assessmentSettingsService.LoadRecipeCellSettingsForCurrentUserAsync(ct);
        }

        public async Task UpdateRecipeCellSettingsAsync(IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct = default)
        {
            await assessmentSettingsService.SaveRecipeCellSettingsForCurrentUserAsync(cellSettings, ct);
        }

        public async Task<UserSettings> RetrieveUserSettingsAsync(CancellationToken ct = default)
        {

            // Starts from the default language so that a missing, blank or unusable language claim
            // still yields a result.
            var language = ColibriLanguage.Default();
            // Takes the first language claim of the current principal; a null principal or an
            // absent claim becomes an empty string, which keeps the default.
            var culture = userState.Principal?.Claims.FirstOrDefault(x => x.Type == "http://cyvavo.com/claims/language")?.Value ?? "";
            if (!string.IsNullOrWhiteSpace(culture))
            {
                // A failure while converting the claim value is logged as a warning and the
                // default language is kept instead of failing the whole settings request.
                try
                {
                    language = ColibriLanguage.FromCodeOrDefault(culture);
                }
                catch (Exception e)
                {
                    logger.Warn($"Could not create CultureInfo for culture {culture}. Will attempt to use default", e);
                }
            }

            var settingsModel = await assessmentSettingsService.GetSettingsAsync(ct);
            // Permissions are checked against userState.Principal; the two flags, the language
            // code and the settings model are combined by the mapper into the returned
            // UserSettings.
            var isProductionAssessmentEditSampleAllowed = permissionChecker.HasColibriPermission(
                userState.Principal,
                Permission.ProductionAssessmentEditSampleAllowed);
            var isProductionAssessmentVisualAssessmentAllowed = permissionChecker.HasColibriPermission(
                userState.Principal, Permission.ProductionAssessmentVisualAssessmentAllowed);
            return ProductionAssessmentBffMapper.BuildUserSettings(language.LanguageCode, isProductionAssessmentEditSampleAllowed
            , isProductionAssessmentVisualAssessmentAllowed, settingsModel);
        }

        public async Task<SampleAssessmentSearchResult> SearchAsync(string searchQuery, CancellationToken ct = default)
        {
            // Search is refused with ProductionAssessmentSearchModeNotEnabledException unless the
            // settings enable search mode, and this check runs before any query is executed.
            var settingsModel = await assessmentSettingsService.GetSettingsAsync(ct);
            if (!settingsModel.UseSearchMode)
            {
                throw new ProductionAssessmentSearchModeNotEnabledException();
            }
            var searchResults = await assessmentRequestService
                .SearchAssessmentRequestsAsync(searchQuery, ct);
            // The current user's cell settings are loaded so the result can carry column widths,
            // visibility, sorting and positions next to the rows.
            var cellSettings = await assessmentSettingsService.LoadCellSettingsForCurrentUserAsync(ct);
            return await BuildSampleAssessmentSearchResultWithSettingsAsync(searchResults
            , cellSettings.ToList(), ct);
        }

        /// <summary>
        /// Wraps the instrument measurement as a measurement source and lets the job service for
        /// the identifier's container type attach it; assessmentKind, which may be null, is carried
        /// into the detail as the assessment type.
        /// </summary>
        public async Task<AssessmentJobDetail> AssociateMeasurementAsync(IAssessmentIdentifier identifier,
                    AveragedMeasurement measurement, Selratia.Produce.ProductionAssessment.Domain.Enums.AssessmentTypeEnum? assessmentKind, CancellationToken ct = default)
        {
            var result = await GetJobService(identifier.AssessmentContainerType)
                .AssociateMeasurementAsync(
                identifier, measurementSourceFactory.FromInstrument(measurement), ct);
            var processJobResult = ToProcessJobResult(result, assessmentKind);
            return await BuildAssessmentJobDetailAsync(processJobResult, ct);
        }

        public async Task<AssessmentJobDetail> AssociateTargetMeasurementAsync(IAssessmentIdentifier identifier,
                    AveragedMeasurement measurement, Selratia.Produce.ProductionAssessment.Domain.Enums.AssessmentTypeEnum? assessmentKind, CancellationToken ct = default)
        {

            // Classical standards keep their measurements on the standard itself, so they take a
            // separate path that replaces the stored measurement.
            if (identifier.AssessmentContainerType == AssessmentContainerTypeEnum.ClassicalStandard)
            {
                return await AssociateClassicalStandardMeasurementAsync(identifier, measurement
                , assessmentKind, ct);
            }

            // Only jobs still lacking a target measurement qualify; a missing job and a job of any
            // other shape both raise AssessmentJobNotFoundException.
            var job = await FindJobAsync(identifier, ct) as IAssessmentJobWithNoTargetMeasurement
                ?? throw new AssessmentJobNotFoundException(identifier);
            // The spectral data is derived from the measurement source relative to this job before
            // AddTargetMeasurementAsync stores it.
            var spectralData = measurementSourceFactory.FromInstrument(measurement).GetSpectralData(job);
            // This result is not built by ToProcessJobResult, the only place here that marks
            // entity details as precomputed, so BuildAssessmentJobDetailAsync may fetch
            // formulation decimals, entity link and custom property validity itself.
            var result = new ProcessJobResult(await GetJobService(job)
                        .AddTargetMeasurementAsync(job, new AssessmentMeasurement(spectralData), ct), assessmentKind);
            return await BuildAssessmentJobDetailAsync(result, ct);
        }

        private async Task<AssessmentJobDetail> AssociateClassicalStandardMeasurementAsync(IAssessmentIdentifier identifier,
                    AveragedMeasurement measurement, Selratia.Produce.ProductionAssessment.Domain.Enums.AssessmentTypeEnum? assessmentKind, CancellationToken ct)
        {
            // The standard must exist before anything changes; a null from the accessor raises
            // AssessmentJobNotFoundException.
            var dbConnection = await classicalStandardAccessor.GetStandardAsync(identifier, ct);
            var standard = dbConnection ?? throw new AssessmentJobNotFoundException(identifier);

            var assessmentJobTargetService = assessmentProviderService.GetJobService(AssessmentContainerTypeEnum.ClassicalStandard);
            // The job is loaded before the old measurements are deleted, because the new spectral
            // data is derived against it.
            var reloadedJob = (await assessmentJobTargetService.FindAsync(identifier, ct))! ?? throw new AssessmentJobNotFoundException(identifier);
            var spectralData = measurementSourceFactory.FromInstrument(measurement).GetSpectralData(reloadedJob);
            // Existing measurements are removed first, and the standard returned by the delete
            // call is the one passed to the add, so the new measurement takes the place of the old
            // ones.
            dbConnection = await classicalStandardAccessor.DeleteMeasurementsAsync(standard, ct);
            standard = dbConnection;
            await classicalStandardAccessor.AddMeasurementAsync(standard, new AssessmentMeasurement(spectralData), ct);
            // The job is read again after the change so the detail reflects the newly stored
            // measurement rather than the copy loaded before the delete.
            reloadedJob = (await assessmentJobTargetService.FindAsync(identifier, ct))! ?? throw new AssessmentJobNotFoundException(identifier);
            var result = new ProcessJobResult()
            {
                AssessmentJob = reloadedJob,
                AssessmentType = assessmentKind.GetValueOrDefault()
            };
            return await BuildAssessmentJobDetailAsync(result, ct);
        }

        public async Task<AssessmentJobDetail> AssociateLibraryElementAsMeasurementAsync(AssessmentIdentifier identifier,
                                Guid elementOid, LibraryElementTypeEnum elementType, AssessmentTypeEnum? assessmentKind = null, CancellationToken ct = default)
        {

            var libraryElementsResult = await dataBrowserBizService.LoadDbElementsAsync(
                elementType,
                [elementOid],
                new List<IPreviewSearchResult>().AsReadOnly(),
                false, ct);
            // Only a Sample is accepted, so a missing element and an element of another type both
            // end in LibraryElementNotFoundException after a warning with the oid and type.
            var sample = libraryElementsResult?.FirstOrDefault() as Sample;
            if (sample == null)
            {
                logger.WarnFormat("Could not load sample '{0}' of type '{1}'.", elementOid, elementType);
                throw new LibraryElementNotFoundException();
            }
            // The library sample becomes the measurement source instead of an instrument
            // measurement; the rest follows AssociateMeasurementAsync.
            var result = ToProcessJobResult(await GetJobService(identifier.AssessmentContainerType)
                .AssociateMeasurementAsync(identifier, measurementSourceFactory.FromLibrarySample(sample), ct), assessmentKind);

            return await BuildAssessmentJobDetailAsync(result, ct);
        }

        /// <summary>
        /// Checks run in a fixed order: the job must exist (AssessmentJobNotFoundException), must
        /// have target, physical, substrate and predicted data
        /// (InvalidProductionAssessmentStateException), and the user must hold the send-results
        /// permission (NotEnoughPermissionsException), before approval without correction.
        /// </summary>
        public async Task AcceptExistingAsync(AssessmentIdentifier identifier, CancellationToken ct = default)
        {

            var job = await FindJobAsync(identifier, ct);
            if (job == null)
            {
                throw new AssessmentJobNotFoundException(identifier);
            }
            if (job is not IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted jobToFinish)
            {
                throw new InvalidProductionAssessmentStateException();
            }

            if (!permissionChecker.HasColibriPermission(userState.Principal, Permission.ProductionAssessmentSendResultsAllowed))
            {
                throw new NotEnoughPermissionsException();
            }
            await ApproveWithoutCorrectionCoreAsync(jobToFinish, identifier, ct);
        }

        /// <summary>
        /// Runs the same checks in the same order and the same approval without correction as
        /// AcceptExistingAsync.
        /// </summary>
        public async Task SendResultAsync(AssessmentIdentifier identifier, CancellationToken ct = default)
        {
            var job = await FindJobAsync(identifier, ct);
            if (job == null)
            {
                throw new AssessmentJobNotFoundException(identifier);
            }
            if (job is not IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted jobToFinish)
            {
                throw new InvalidProductionAssessmentStateException();
            }

            if (!permissionChecker.HasColibriPermission(userState.Principal, Permission.ProductionAssessmentSendResultsAllowed))
            {
                throw new NotEnoughPermissionsException();
            }

            await ApproveWithoutCorrectionCoreAsync(jobToFinish, identifier, ct);
        }

        /// <summary>
        /// Any failure from the job service is logged with its full exception and rethrown as
        /// AcceptExistingException carrying only the message, so callers of both
        /// AcceptExistingAsync and SendResultAsync see that type.
        /// </summary>
        private async Task ApproveWithoutCorrectionCoreAsync(
                IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted job, AssessmentIdentifier identifier, CancellationToken ct)
        {
            try
            {
                await GetJobService(identifier.AssessmentContainerType).ApproveWithoutCorrectionAsync(job, ct);
            }
            catch (Exception e)
            {
                logger.Error(e);
                throw new AcceptExistingException(e.Message);
            }
        }
        /// <summary>
        /// Same existence, state and permission checks as the approval paths, plus a capacity check
        /// placed before the permission check: a predicted recipe whose amounts exceed the maximum
        /// capacity raises CanCapacityExceededException even for a user without the send
        /// permission.
        /// </summary>
        public async Task SendCorrectionAsync(AssessmentIdentifier identifier, CancellationToken ct = default)
        {
            var job = await FindJobAsync(identifier, ct);
            if (job == null)
            {
                throw new AssessmentJobNotFoundException(identifier);
            }
            if (job is not IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted jobToFinish)
            {
                throw new InvalidProductionAssessmentStateException();
            }
            var isOverFilled = CanIsOverFilled(job);
            if (isOverFilled)
            {
                throw new CanCapacityExceededException();
            }

            if (!permissionChecker.HasColibriPermission(userState.Principal, Permission.ProductionAssessmentSendResultsAllowed))
            {
                throw new NotEnoughPermissionsException();
            }

            try
            {
                await GetJobService(identifier.AssessmentContainerType).ApproveWithCorrectionAsync(jobToFinish, ct);
            }
            catch (Exception e)
            {
                logger.Error(e);
                throw new SendCorrectionException(e.Message);
            }
        }

        /// <summary>
        /// Only reads the stored detailed result; the new assessment type is passed into
        /// ProcessJobResult and shapes this returned detail, with no save call made here.
        /// </summary>
        public async Task<AssessmentJobDetail> UpdateJobFlagsInfoAsync(AssessmentIdentifier identifier, AssessmentTypeEnum newAssessmentType, CancellationToken ct = default)
        {
            var assessmentProcessResult = await GetJobService(identifier.AssessmentContainerType)
                                .FindDetailedAsync(identifier, ct)
                                ?? throw new AssessmentJobNotFoundException(identifier);

            var processJobResult = ToProcessJobResult(assessmentProcessResult, newAssessmentType);
            return await BuildAssessmentJobDetailAsync(processJobResult, ct);
        }

        public async Task<AssessmentJobDetail> UpdateCustomPropertiesAsync(AssessmentIdentifier identifier, IEnumerable<AssessmentCustomPropertyUpd> customPropertiesUpd, CancellationToken ct = default)
        {
            var assessmentJobService = GetJobService(identifier.AssessmentContainerType);
            // Property types are keyed by id, with a null id mapped to an empty string;
            // ToDictionary throws if two cached types end up with the same key.
            var foundProperties = (await propertyTypeCache.GetAllAsync(ct)).ToDictionary(i => i.PropertyTypeId ?? "", j => j);
            var normalizedProperties = new List<AssessmentCustomPropertyUpd>();

            // Each update is normalized on its own: a known Date, Time or DateTime property whose
            // value parses in its fixed invariant-culture pattern is rewritten into the internal
            // string format, while unknown ids and values that fail to parse pass through
            // unchanged.
            foreach (var property in customPropertiesUpd)
            {
                var key = property.PropertyTypeId ?? "";
                if (!foundProperties.TryGetValue(key, out var foundPropertyType))
                {
                    normalizedProperties.Add(property);
                    continue;
                }

                // Dates must match yyyy-MM-dd exactly; a null value is parsed as an empty string,
                // fails, and falls through to the unchanged case.
                if (foundPropertyType.DataType == CustomPropertyDataTypeEnum.Date
                    && DateOnly.TryParseExact(property.Value ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedDate))
                {
                    var normalizedDate = CustomPropertyDateTimeFormat.ToInternalDateString(parsedDate);
                    normalizedProperties.Add(new AssessmentCustomPropertyUpd(key, normalizedDate));
                    continue;
                }

                // Times must be 24-hour HH:mm:ss with seconds present.
                if (foundPropertyType.DataType == CustomPropertyDataTypeEnum.Time
                    && TimeOnly.TryParseExact(property.Value ?? "", "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedTime))
                {
                    var normalizedTime = CustomPropertyDateTimeFormat.ToInternalTimeString(parsedTime);
                    normalizedProperties.Add(new AssessmentCustomPropertyUpd(key, normalizedTime));
                    continue;
                }

                // Date-times must follow the pattern with a literal T separator and a trailing Z,
                // and are parsed with AdjustToUniversal before conversion to the internal string.
                if (foundPropertyType.DataType == CustomPropertyDataTypeEnum.DateTime
                    && DateTime.TryParseExact(property.Value ?? "", "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var parsedDateTime))
                {
                    var normalizedDateTime = CustomPropertyDateTimeFormat.ToInternalDateTimeString(parsedDateTime);
                    normalizedProperties.Add(new AssessmentCustomPropertyUpd(key, normalizedDateTime));
                    continue;
                }
                normalizedProperties.Add(property);
            }

            // Persists the normalized list, then reloads the job through JobDetailsAsync so the
            // returned detail shows the saved values.
            await assessmentJobService.UpdateAndSaveCustomPropertiesAsync(identifier, normalizedProperties, ct);

            return await JobDetailsAsync(identifier, ct);
        }

        public async Task<bool> ValidateCustomPropertyAsync(AssessmentCustomPropertyUpd customPropertyUpd, CancellationToken ct = default)
        {
            var all = await propertyTypeService.GetAllCustomPropertiesAsync(ct);
            // An id with no matching property type is treated as valid; SingleOrDefault throws if
            // more than one type shares the id.
            var foundPropertyType = all.SingleOrDefault(cp => cp.PropertyTypeId == customPropertyUpd.PropertyTypeId);
            if (foundPropertyType == null)
            {
                return true;
            }

            // Validation uses the claims principal from the provider rather than
            // userState.Principal, and only the IsValid flag of its result is returned.
            var validateResult = foundPropertyType.Validate(colibriClaimsPrincipalProvider.ClaimsPrincipal, customPropertyUpd.Value);
            return validateResult.IsValid;
        }

        /// <summary>
        /// An enumeration matches when its non-null value or its display label contains the search
        /// term, ignoring case; matches are sorted by value and the total counts all matches before
        /// paging. Pages are 1-based: page 3 with a size of 20 skips 40 items and takes up to 20.
        /// </summary>
        public async Task<ProductionAssessmentPageResponse<IEnumerable<AssessmentCustomPropertyEnumItem>>> RetrieveCustomPropertyEnumValuesPagedAsync(string propertyTypeId, string searchTerm, int pageSize, int pageNum, CancellationToken ct = default)
        {
            var propertyTypes = await propertyTypeService.GetAllCustomPropertiesAsync(ct);
            var propertyType = propertyTypes.SingleOrDefault(cp => cp.PropertyTypeId == propertyTypeId);
            if (propertyType == null)
            {
                // An unknown property type gives an empty page with a total of 0 that echoes the
                // requested page size and number.
                return new ProductionAssessmentPageResponse<IEnumerable<AssessmentCustomPropertyEnumItem>>(
                    new List<AssessmentCustomPropertyEnumItem>(),
                    0,
                    pageSize,
                    pageNum);
            }

            // Filter enumerations by search term
            var filteredEnumerations = propertyType.PropertyEnumerations?
                .Where(p => p.PropertyValue != null && p.PropertyValue.Contains(searchTerm, StringComparison.InvariantCultureIgnoreCase)
                    || p.DisplayLabel().Contains(searchTerm, StringComparison.InvariantCultureIgnoreCase))
                .ToList() ?? new List<CustomPropertyEnumerationReadOnlyModel>();

            // Map to AssessmentCustomPropertyEnumItem
            var mappedItems = filteredEnumerations
                .OrderBy(p => p.PropertyValue)
                .Skip((pageNum - 1) * pageSize)
                .Take(pageSize)
                .Select(pe => new AssessmentCustomPropertyEnumItem(pe.PropertyValue ?? "", pe.DisplayLabel()))
                .ToList();

            // Return paginated result
            return new ProductionAssessmentPageResponse<IEnumerable<AssessmentCustomPropertyEnumItem>>(
                mappedItems,
                totalRecords: filteredEnumerations.Count,
                pageSize: pageSize,
                currentPage: pageNum
            );
        }

        /// <summary>
        /// Column settings come from the properties of the first search result only. Each column
        /// takes its stored width, visibility, sort and position when a saved setting has the same
        /// column id, and otherwise uses the property's index as its position. An empty result list
        /// returns the new result without setting Settings or Items.
        /// </summary>
        private async Task<SampleAssessmentSearchResult> BuildSampleAssessmentSearchResultWithSettingsAsync(IReadOnlyCollection<IAssessmentSearchResult> searchResults, IList<SampleAssessmentCellSettings> cellSettingsFromDb, CancellationToken ct = default)
        {
            var result = new SampleAssessmentSearchResult();

            if (searchResults.Count > 0)
            {
                IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes = await propertyTypeCache.GetAllAsync(ct);
                // Maps a (property, index) pair to a column setting; IsInDB records whether a
                // stored setting was found, and Type comes from the cached property type's data
                // type, or Object when the type is not in the cache.
                SampleAssessmentCellSettings SampleAssessmentCellSettingsMapping(Tuple<IAssessmentCustomProperty, int> item)
                {
                    var specificCellSettingFromDb = cellSettingsFromDb.FirstOrDefault(p => item.Item1.PropertyTypeId == p.ColId);
                    var property = propertyTypes?.FirstOrDefault(i => i.PropertyTypeId == item.Item1.PropertyTypeId);
                    var dataType = GetDataType(property);
                    var cellSettingField = new SampleAssessmentCellSettings
                    {
                        ColId = item.Item1.PropertyTypeId,
                        Width = specificCellSettingFromDb?.Width,
                        Hide = specificCellSettingFromDb?.Hide,
                        Sort = specificCellSettingFromDb?.Sort,
                        SortIndex = specificCellSettingFromDb?.SortIndex,
                        Position = specificCellSettingFromDb?.Position ?? item.Item2,
                        IsInDB = specificCellSettingFromDb != null,
                        Type = dataType.Type
                    };
                    return cellSettingField;
                }

                // The Id column is always present: it reuses the stored setting when one exists,
                // updating that object in place, and otherwise gets a fresh setting at position 0;
                // either way it is typed as a string column.
                var cellId = (cellSettingsFromDb.FirstOrDefault(p => p.ColId == "Id"));

                if (cellId == null)
                {
                    cellId = new SampleAssessmentCellSettings
                    {
                        ColId = "Id",
                        Position = 0,
                        IsInDB = false,
                    };
                }
                else
                {
                    cellId.IsInDB = true;
                }

                cellId.Type = UiGridDataType.String.Type;


                var cellSettings = new List<SampleAssessmentCellSettings>
                {
                    (cellId)
                };
                {
                    cellSettings.AddRange(
                    searchResults.First().Properties.Select((property, index) => new Tuple<IAssessmentCustomProperty, int>(property, index))
                    .Select(SampleAssessmentCellSettingsMapping));
                }
                // Columns are ordered by Position; this deferred query is enumerated again for
                // every property lookup below.
                result.Settings = cellSettings.ToReadOnly().OrderBy(cellSetting => cellSetting.Position);
                result.Items = searchResults.Select(sr =>
                    {
                        // Properties are sorted by their column's position, and properties with no
                        // matching column go last through int.MaxValue.
                        var properties = sr.Properties.OrderBy(property => result.Settings.FirstOrDefault(setting => setting.ColId == property.PropertyTypeId)?.Position ?? int.MaxValue)
                            .ThenBy(property => result.Settings.FirstOrDefault(setting => setting.ColId == property.PropertyTypeId)?.IsInDB ?? false ? 0 : 1); //renders the attributes not in database as last.
                        // The mapper turns the ordered properties into a dictionary row for the
                        // result id, using the Id column's position, or 0 when it has none.
                        return ProductionAssessmentBffMapper.ConvertAssessmentSearchResultPropertiesToDictionary(properties.ToList(), sr.Id, cellId.Position ?? default);
                    }
                    );
            }
            return result;
        }


        /// <summary>
        /// Maps a custom property type to a grid column type: Integer and Real to Number, Text and
        /// Url to String, Date, Time and DateTime to Date, and Bool to Boolean; a missing type
        /// yields Object and any other data type throws ArgumentOutOfRangeException, which aborts
        /// building the search grid.
        /// </summary>
        private UiGridDataType GetDataType(CustomPropertyTypeReadOnlyModel? foundPropertyType)
        {
            if (foundPropertyType == null)
            {
                return UiGridDataType.Object;
            }

            switch (foundPropertyType.DataType)
            {
                case CustomPropertyDataTypeEnum.Integer:
                case CustomPropertyDataTypeEnum.Real:
                    return UiGridDataType.Number;

                case CustomPropertyDataTypeEnum.Text:
                case CustomPropertyDataTypeEnum.Url:
                    return UiGridDataType.String;

                case CustomPropertyDataTypeEnum.Date:
                case CustomPropertyDataTypeEnum.Time:
                case CustomPropertyDataTypeEnum.DateTime:
                    return UiGridDataType.Date;

                case CustomPropertyDataTypeEnum.Bool:
                    return UiGridDataType.Boolean;

                default:
                    throw new ArgumentOutOfRangeException(nameof(foundPropertyType.DataType), foundPropertyType.DataType, "Unknown property data type");
            }

        }

        /// <summary>
        /// Same mapping for the PropertyType model, where LongText is also treated as a string
        /// column.
        /// </summary>
        private UiGridDataType GetDataType(PropertyType? foundPropertyType)
        {
            if (foundPropertyType == null)
            {
                return UiGridDataType.Object;
            }

            switch (foundPropertyType.DataType)
            {
                case PropertyDataType.REAL:
                case PropertyDataType.INTEGER:
                    return UiGridDataType.Number;

                case PropertyDataType.Text:
                case PropertyDataType.LongText:
                case PropertyDataType.URL:
                    return UiGridDataType.String;

                case PropertyDataType.DATE:
                case PropertyDataType.TIME:
                case PropertyDataType.DATETIME:
                    return UiGridDataType.Date;

                case PropertyDataType.BOOL:
                    return UiGridDataType.Boolean;

                default:
                    throw new ArgumentOutOfRangeException(nameof(foundPropertyType.DataType), foundPropertyType.DataType, "Unknown property data type");
            }

        }


        /// <summary>
        /// Rejects a null job with InvalidOperationException. Fills processJobResult with
        /// permission flags, filter text, warnings, ingredient rows, attribute columns and rows,
        /// and confirmation and capacity flags. The mapper then converts it, together with the
        /// color coordinates and the preview, geometry and filter callbacks.
        /// </summary>
        private async Task<AssessmentJobDetail> BuildAssessmentJobDetailAsync(ProcessJobResult processJobResult, CancellationToken ct = default)
        {
            var assessmentJob = processJobResult.AssessmentJob ?? throw new InvalidOperationException("The assessment job cannot be null.");
            // Default filter text kept when the job properties carry no filter.
            string filterCondition = "[*, *, *, , ]";
            var isProductionAssessmentSelectMeasurementsAllowed = permissionChecker.HasColibriPermission(userState.Principal, Permission.ProductionAssessmentSelectMeasurementsAllowed);
            var isProductionAssessmentEditRecipeAllowed = permissionChecker.HasColibriPermission(
                userState.Principal,
                Permission.RecipeW);
            var isProductionAssessmentEditSampleAllowed = permissionChecker.HasColibriPermission(
                userState.Principal,
                Permission.ProductionAssessmentEditSampleAllowed);
            var isProductionAssessmentSendResultsAllowed = permissionChecker.HasColibriPermission(userState.Principal, Permission.ProductionAssessmentSendResultsAllowed);

            if (assessmentJob.Properties.Filter != null)
            {
                // With a filter, the text is the display string of the facts condition the factory
                // creates, using the wildcard spectrum format.
                filterCondition = productionAssessmentFactory.CreateFactsCondition(assessmentJob.Properties.Filter, SpectrumFormat.Wildcard).FactsDisplayString();
            }

            processJobResult.SEWarningMessage = ProductionAssessmentBffMapper.MapAssessmentJobWarningMessages(processJobResult);

            // Results from ToProcessJobResult already carry formulation decimals, entity link and
            // custom property validity, so the job service is asked only when those were not
            // precomputed.
            if (!processJobResult.EntityDetailsPrecomputed)
            {
                processJobResult.FormulationDecimals = await GetJobService(assessmentJob).GetFormulationDecimalsAsync(assessmentJob.Identifier, ct);
            }

            // Only jobs with target, physical, substrate and predicted data keep an opening link
            // and entity oid; every other job shape is given an empty link and an empty Guid, even
            // when precomputed values were copied in.
            if (assessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
            {
                if (!processJobResult.EntityDetailsPrecomputed)
                {
                    var openingEntityLinkAndOid = await GetEntityOpeningLinkAndOidAsync(assessmentJob, ct);
                    processJobResult.OpeningLink = openingEntityLinkAndOid.Item1;
                    processJobResult.EntityOid = openingEntityLinkAndOid.Item2;
                }
            }
            else
            {
                processJobResult.OpeningLink = string.Empty;
                processJobResult.EntityOid = Guid.Empty;
            }

            processJobResult.FilterCondition = filterCondition;
            processJobResult.IsProductionAssessmentSelectMeasurementsAllowed = isProductionAssessmentSelectMeasurementsAllowed;
            processJobResult.IsProductionAssessmentEditRecipeAllowed = isProductionAssessmentEditRecipeAllowed;
            processJobResult.IsProductionAssessmentEditSampleAllowed = isProductionAssessmentEditSampleAllowed;
            processJobResult.IsProductionAssessmentSendResultsAllowed = isProductionAssessmentSendResultsAllowed;
            // HasSpectrum requires the job to carry physical data and gates the physical Lab/LCh
            // calculation below.
            processJobResult.HasSpectrum = assessmentJob is IAssessmentHasPhysical;

            if (!processJobResult.EntityDetailsPrecomputed)
            {
                processJobResult.HasValidCustomProperties = await HasValidCustomPropertiesAsync(assessmentJob, ct);
            }

            // Missing physical or predicted data becomes an empty component list, so a job without
            // a prediction gets HasCorrection false.
            var physical = (assessmentJob as IAssessmentHasPhysical)?.Physical.RecipeComponents.Components
            ?? Array.Empty<IAssessmentRecipeComponent>();

            var predicted = (assessmentJob as IAssessmentHasPredicted)?.Predicted?.RecipeComponents?.Components
            ?? Array.Empty<IAssessmentRecipeComponent>();
            processJobResult.HasCorrection = predicted.Count > 0;
            processJobResult.RecipeIngredients = GetIngredientModels(physical, predicted);
            processJobResult.AttributeFactsConditionColumns = GetAttributeConditions(assessmentJob);
            processJobResult.AttributeRows = GetAttributes(assessmentJob, processJobResult.AttributeFactsConditionColumns);
            // CorrectionPassed is null when the job has no prediction or no predicted evaluations,
            // and true when every predicted evaluation is marked passed (including an empty list);
            // if any predicted evaluation is not marked passed it is false.
            processJobResult.CorrectionPassed = (assessmentJob as IAssessmentHasPredicted)?.PredictedEvaluations?.All(i => i.PassedInfo?.IsPassed == true);
            // The same value feeds both NeedConfirmationToSend and
            // AskForConfirmationForAcceptExisting.
            var askForConfirmationForAcceptExisting = AskForConfirmationForAcceptExisting(assessmentJob as IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted);
            processJobResult.NeedConfirmationToSend = askForConfirmationForAcceptExisting;
            processJobResult.CannotSendBecauseCanIsOverFilled = CanIsOverFilled(assessmentJob);
            processJobResult.AskForConfirmationForSendCorrection = AskForConfirmationForSendCorrection(assessmentJob as IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted);
            processJobResult.AskForConfirmationForAcceptExisting = askForConfirmationForAcceptExisting;

            // The minimum number of averages comes from the settings, while MaxAverage is left
            // unset.
            var settingsModel = await assessmentSettingsService.GetSettingsAsync(ct);
            processJobResult.MinAverage = settingsModel.MinimumNumberOfAverages;
            processJobResult.MaxAverage = null;

            Tuple<IColorCoordLabCh, StdIlluminantObserver, SpectrumEvaluationTypeEnum>? bandPassCorrectedColorCoordLabCh = null;
            // The default illuminant and observer from the status object must form a supported
            // pair or NotSupportedException is thrown; the pair is used for both the physical and
            // the target coordinates.
            var stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(
                colibriStatusPoco.DefaultStdIlluminant,
                colibriStatusPoco.DefaultStdObserver) ?? throw new NotSupportedException("Unsupported default illuminant or observer");
            if (processJobResult.HasSpectrum)
            {
                var jobWithPhysical = (IAssessmentHasPhysical)assessmentJob;
                var overWhiteSpectrumCondition = (jobWithPhysical.Physical.Measurement.SpectralData as IAssessmentSpectralDataOverWhite)?.ConditionOverWhite;

                // The physical Lab/LCh is computed from the first over-white spectrum, with the
                // condition's bandpass-corrected state (or its default when there is no condition)
                // converted for the spectrometer library.
                var physicalColorCoordLabCh = colorCoordinateCalculator.LabChFromSpectrum(
                    ((IAssessmentSpectralDataOverWhite)jobWithPhysical.Physical.Measurement.SpectralData).SpectraOverWhite.ElementAtOrDefault(0)?.ToArray()!,
                    stdIlluminantObserver.Illuminant,
                    stdIlluminantObserver.Observer,
                    (overWhiteSpectrumCondition?.BandpassCorrectedState ?? default(ProductionAssessmentBandpassCorrectedState)).ConvertToSpectrometer()
                );
                // GeometricResponse geometry is reported as Gloss, any other present condition has
                // its geometry mapped, and no condition at all gives NoGeometry.
                var specularType = overWhiteSpectrumCondition?.GeometryType == GeometryTypeEnum.GeometricResponse
                    ? SpectrumEvaluationTypeEnum.Gloss
                    : overWhiteSpectrumCondition != null
                        ? SpectrumEvaluationMapper.ToProductionAssessmentSpectrumEvaluationTypeEnum(overWhiteSpectrumCondition.GeometryType)
                        : SpectrumEvaluationTypeEnum.NoGeometry;
                bandPassCorrectedColorCoordLabCh = new(physicalColorCoordLabCh, stdIlluminantObserver, specularType);
            }
            // One target coordinate is computed for each attribute column whose spectrum
            // evaluation has a target spectrum.
            var targetColorCoordLabChPerCondition = CalculateTargetColorCoordLabChPerCondition(assessmentJob,
                processJobResult.AttributeFactsConditionColumns, stdIlluminantObserver);
            return ProductionAssessmentBffMapper.ConvertProcessJobResultToSampleAssessmentDetails(
                processJobResult, SplitWhiteBlackColorPreview, MapGeometryTypeToSpecular,
                MapFilterTypeEnumToFilterType,
                bandPassCorrectedColorCoordLabCh,
                targetColorCoordLabChPerCondition, stdIlluminantObserver
                );
        }

        /// <summary>
        /// Returns an empty list when the job has no target or its spectral data is not over-white
        /// data. Otherwise each condition with a matching over-white spectrum yields one coordinate
        /// tagged with the illuminant-observer value and the evaluation. Conditions without a
        /// spectrum are skipped, so the list can be shorter than the conditions.
        /// </summary>
        private List<AssessmentColorCoordLabCh> CalculateTargetColorCoordLabChPerCondition(IAssessmentJobBase? assessmentJob, IReadOnlyCollection<ProductionAssessmentColumnAttributeFactsCondition> conditions, StdIlluminantObserver stdIlluminantObserver)
        {
            if ((assessmentJob as IAssessmentHasTarget)?.Target.Measurement.SpectralData is not IAssessmentSpectralDataOverWhite spectralDataOverWhite)
            {
                return new List<AssessmentColorCoordLabCh>();
            }

            // The bandpass state and illuminant-observer value are taken once, from the target's
            // condition and the given pair, and reused for every condition.
            var bandpassCorrectedState = spectralDataOverWhite.ConditionOverWhite.BandpassCorrectedState.ConvertToSpectrometer();
            var illuminantObserver = IlluminantObserverMapper.ToProductionAssessmentIlluminantObserverEnum(stdIlluminantObserver);
            var targetColorCoordinates = new List<AssessmentColorCoordLabCh>();
            foreach (var productionAssessmentColumnAttributeFactsCondition in conditions)
            {
                var spectrumOverWhiteFor = spectralDataOverWhite.GetSpectrumOverWhiteFor(productionAssessmentColumnAttributeFactsCondition.SpectrumEvaluation);
                if (spectrumOverWhiteFor != null)
                {
                    var colorCoord = colorCoordinateCalculator.LabChFromSpectrum(spectrumOverWhiteFor.ToArray(),
                        stdIlluminantObserver.Illuminant, stdIlluminantObserver.Observer,
                        bandpassCorrectedState);

                    targetColorCoordinates.Add(new AssessmentColorCoordLabCh(colorCoord.L, colorCoord.a, colorCoord.b, colorCoord.C, colorCoord.h,
                        illuminantObserver, productionAssessmentColumnAttributeFactsCondition.SpectrumEvaluation
                        ));
                }
            }
            return targetColorCoordinates;
        }

        /// <summary>
        /// Compares the total predicted amount with the correction options' maximum capacity:
        /// components of 40, 35 and 30 sum to 105, which exceeds a capacity of 100 and returns
        /// true. Jobs without a prediction and jobs without a capacity return false.
        /// </summary>
        private bool CanIsOverFilled(IAssessmentJobBase? assessmentJob)
        {
            var hasPredicted = assessmentJob is not null and IAssessmentHasPredicted;
            if (hasPredicted == false)
            {
                return false;
            }

            var sum = ((IAssessmentHasPredicted)assessmentJob!).Predicted.RecipeComponents.Components
                .Sum(i => i.Amount);
            var canCapacity = assessmentJob!.Properties.CorrectionOptions.MaximumCapacity;
            if (canCapacity == null)
            {
                return false;
            }
            return sum > canCapacity.Value;
        }

        /// <summary>
        /// Confirmation is needed when any predicted evaluation is not marked passed; a job without
        /// full prediction data arrives here as null and needs none.
        /// </summary>
        private bool AskForConfirmationForAcceptExisting(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted? assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
        {
            if (assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted == null)
            {
                return false;
            }

            return assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.PredictedEvaluations
                    .Any(i => i.PassedInfo.IsPassed == false);
        }


        /// <summary>
        /// Asks for confirmation unless any of these holds: only physical evaluations fail while
        /// all predicted ones pass, the correction type is Absolute, or the assessment type is
        /// BatchCorrectionColoristFormulation. Example: all predicted passing with one physical
        /// failure gives false. With no failures at all, a non-Absolute type and another assessment
        /// type, it still gives true.
        /// </summary>
        private bool AskForConfirmationForSendCorrection(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted? assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
        {
            if (assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted == null)
            {
                return false;
            }
            var askForConfirmationForAcceptExisting = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.PredictedEvaluations
                .Any(i => i.PassedInfo.IsPassed == false);
            var askForConfirmationForRejectedIfAccept = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.PhysicalEvaluations
                .Any(i => i.PassedInfo.IsPassed == false);
            var ignorePreviousApproveState = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Properties.CorrectionOptions.BatchCorrectionTypeEnum == BatchCorrectionTypeEnum.Absolute;
            var isDigitalFiveVersion = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier.AssessmentType == AssessmentTypeEnum.BatchCorrectionColoristFormulation;
            return !((askForConfirmationForRejectedIfAccept && !askForConfirmationForAcceptExisting) || ignorePreviousApproveState || isDigitalFiveVersion);
        }

        /// <summary>
        /// All three overloads resolve the job service by container type through the provider
        /// service; the request and job overloads only extract that type.
        /// </summary>
        private IAssessmentJobService GetJobService(IAssessmentRequest request)
        {
            return GetJobService(request.AssessmentContainerType);
        }

        private IAssessmentJobService GetJobService(IAssessmentJobBase job)
        {
            return GetJobService(job.Identifier.AssessmentContainerType);
        }

        private IAssessmentJobService GetJobService(AssessmentContainerTypeEnum assessmentContainerType)
        {
            return assessmentProviderService.GetJobService(assessmentContainerType);
        }

        /// <summary>
        /// Copies the entity details already computed by the job service and marks them
        /// precomputed, so BuildAssessmentJobDetailAsync skips fetching them again; the optional
        /// assessment type goes to the ProcessJobResult constructor.
        /// </summary>
        private static ProcessJobResult ToProcessJobResult(AssessmentProcessResult result, Selratia.Produce.ProductionAssessment.Domain.Enums.AssessmentTypeEnum? assessmentType = null)
        {
            return new ProcessJobResult(result.Job, assessmentType)
            {
                OpeningLink = result.OpeningLink,
                EntityOid = result.EntityOid,
                HasValidCustomProperties = result.HasValidCustomProperties,
                FormulationDecimals = result.FormulationDecimals,
                EntityDetailsPrecomputed = true
            };
        }
        /// <summary>
        /// A null job yields an empty link and an empty Guid; otherwise the job service supplies
        /// the opening link and oid for the job's identifier.
        /// </summary>
        private async Task<Tuple<string, Guid>> GetEntityOpeningLinkAndOidAsync(IAssessmentJobBase assessmentJob, CancellationToken ct = default)
        {
            if (assessmentJob == null)
            {
                return Tuple.Create<string, Guid>("", Guid.Empty);
            }
            var (openingLink, oid) = await GetJobService(assessmentJob).GetEntityOpeningInfoAsync(assessmentJob.Identifier, ct);
            return Tuple.Create(openingLink, oid);
        }

        /// <summary>
        /// A null job counts as having valid custom properties; otherwise the job service decides
        /// for the job's identifier.
        /// </summary>
        private async Task<bool> HasValidCustomPropertiesAsync(IAssessmentJobBase assessmentJob, CancellationToken ct = default)
        {
            if (assessmentJob == null)
            {
                return true;
            }
            return await GetJobService(assessmentJob).HasValidCustomPropertiesAsync(assessmentJob.Identifier, ct);
        }

        /// <summary>
        /// Callback handed to the mapper that splits a combined color preview into its white and
        /// black parts through the color coordinate calculator, returned as (white, black).
        /// </summary>
        private Func<string, Tuple<string, string>> SplitWhiteBlackColorPreview => colorPreview =>
                    {
                        colorCoordinateCalculator.SplitWhiteBlackColorPreview(colorPreview, out var whiteColorPreview, out var blackColorPreview);
                        return Tuple.Create(whiteColorPreview, blackColorPreview);
                    };

        /// <summary>
        /// Builds one ingredient row per sequence number from 1 to the larger of the two list
        /// counts, so 3 physical and 4 predicted components give 4 rows. The predicted component is
        /// found by Sequence and the physical one by that component's Sku. Names, SKUs and color
        /// previews prefer the physical component, with '&lt;?&gt;' for name and SKU when neither
        /// has one.
        /// </summary>
        private List<RecipeIngredientJob> GetIngredientModels(IReadOnlyCollection<IAssessmentRecipeComponent> physical, IReadOnlyCollection<IAssessmentRecipeComponent> predicted)
        {
            var ingredientModels = new List<RecipeIngredientJob>();
            var count = Math.Max(physical?.Count ?? 0, predicted?.Count ?? 0);
            for (var sequence = 1; sequence <= count; sequence++)
            {

                var predictedSampleSolidRecipe = predicted?.FirstOrDefault(sr => sr.Sequence == sequence);
                var sampleSolidRecipe = physical?.FirstOrDefault(sr => sr.Sku == predictedSampleSolidRecipe?.Sku);
                string ingredient = sampleSolidRecipe?.Name ?? predictedSampleSolidRecipe?.Name ?? "<?>";
                string sku = sampleSolidRecipe?.Sku ?? predictedSampleSolidRecipe?.Sku ?? "<?>";
                int base_sequence = sequence;
                string ingredientColor = sampleSolidRecipe?.ColorPreview.SelratiaColorPreview ?? predictedSampleSolidRecipe?.ColorPreview.SelratiaColorPreview ?? "";
                double base_req_per_100_parts_base = 0;
                // Amounts are rounded to 4 decimals with midpoints away from zero; base_current is
                // additionally clamped at 0.
                double sample_amount = Math.Round(sampleSolidRecipe?.Amount ?? 0, 4, MidpointRounding.AwayFromZero);
                double base_current = Math.Max(0, Math.Round(sampleSolidRecipe?.Amount ?? 0, 4, MidpointRounding.AwayFromZero));
                double req = Math.Round(predictedSampleSolidRecipe?.Amount ?? 0, 4, MidpointRounding.AwayFromZero);
                // Each row uses the addition mode flag of BatchAbsoluteWithBinder and fixed values
                // for the per-100-parts base (0), the cap flag (false) and both oids (empty Guid).
                var addition = BatchCorrectionModeTypeSafe.BatchAbsoluteWithBinder.IsAdditionMode;
                // Needed is predicted minus physical, rounded and clamped at 0: predicted 12.34567
                // against physical 10 gives 2.3457, and predicted 5 against physical 7 gives 0.
                double needed = Math.Max(0, (Math.Round((predictedSampleSolidRecipe?.Amount ?? 0) - (sampleSolidRecipe?.Amount ?? 0), 4, MidpointRounding.AwayFromZero)));
                bool isCap = false;
                Guid paintBomItemOid = Guid.Empty;
                var ingredientModel = new RecipeIngredientJob(
                    ingredient,
                    sku,
                    base_sequence,
                    ingredientColor,
                    paintBomItemOid,
                    base_req_per_100_parts_base,
                    sample_amount,
                    base_current,
                    req,
                    addition,
                    needed,
                    isCap,
                    Guid.Empty
                );
                ingredientModels.Add(ingredientModel);
            }

            return ingredientModels;
        }

        /// <summary>
        /// Collapses the job's tolerances into one column per distinct spectrum evaluation, ordered
        /// by the evaluation's enum value and numbered from 0. Example: tolerances for evaluations
        /// B, A, A, C with A &lt; B &lt; C give columns A=0, B=1, C=2. No job, properties or
        /// tolerances gives an empty list.
        /// </summary>
        public List<ProductionAssessmentColumnAttributeFactsCondition> GetAttributeConditions(IAssessmentJobBase? assessmentJob)
        {
            var unionSpectrumEvaluation = new Dictionary<int, ProductionAssessmentColumnAttributeFactsCondition>();
            var index = 0;
            foreach (var assessmentTolerance in (assessmentJob?.Properties?.Tolerances ?? new List<IAssessmentTolerance>()).OrderBy(i => i.SpectrumEvaluation))
            {
                var key = (int)assessmentTolerance.SpectrumEvaluation;
                // A tolerance whose evaluation was already seen adds no further column.
                if (!unionSpectrumEvaluation.ContainsKey(key))
                {
                    var displayName = GetDisplayName(assessmentTolerance);
                    unionSpectrumEvaluation.Add(key, new ProductionAssessmentColumnAttributeFactsCondition(index, displayName, assessmentTolerance.SpectrumEvaluation));
                    ++index;
                }
            }

            return unionSpectrumEvaluation.Values.OrderBy(i => i.Index).ToList();
        }


        /// <summary>
        /// NoGeometry gets an empty label; other evaluations use their specular type's display
        /// name, or an empty string when that is null.
        /// </summary>
        private string GetDisplayName(IAssessmentTolerance assessmentTolerance)
        {
            if (assessmentTolerance.SpectrumEvaluation == SpectrumEvaluationTypeEnum.NoGeometry)
            {
                return "";
            }
            var displayText = assessmentTolerance.SpectrumEvaluation.ToSpecularType().DisplayName;
            return displayText ?? "";
        }


        /// <summary>
        /// Builds one row per distinct combination of tolerance attribute oid and both
        /// illuminant-observers, with one cell per condition column. Each cell shows the first
        /// physical and the first predicted evaluation that match the tolerance and the condition,
        /// coloured through the limit templates.
        /// </summary>
        public List<ProductionAssessmentAttributeRow> GetAttributes(IAssessmentJobBase? assessmentJob,
                    IReadOnlyCollection<ProductionAssessmentColumnAttributeFactsCondition> conditions)
        {
            Dictionary<string, Dictionary<int, ProductionAssessmentAttributeValue>> rows = new Dictionary<string, Dictionary<int, ProductionAssessmentAttributeValue>>();
            var values = 0;
            var limitTemplates = assessmentJob?.Properties?.LimitTemplates ?? Array.Empty<IAssessmentLimitTemplate>();
            foreach (var tolerance in assessmentJob?.Properties?.Tolerances ?? new List<IAssessmentTolerance>())
            {
                foreach (var condition in conditions)
                {
                    var attributeOid = tolerance.ToleranceAttributeOid;
                    // Tolerances that differ only in spectrum evaluation share this key and so
                    // land in the same row.
                    var rowKey = $"{attributeOid}_{tolerance.IlluminantObserver1}_{tolerance.IlluminantObserver2}";
                    // Attribute oids with no known attribute type fall back to DeltaE for the row
                    // label.
                    var attributeType = AttributeType.GetAttributeType(attributeOid) ?? AttributeType.DeltaE;

                    // A job without physical or predicted data contributes an empty evaluation
                    // list, leaving those values null.
                    var evaluationsPhysical = (assessmentJob as IAssessmentHasPhysical)?.PhysicalEvaluations ?? new List<IAssessmentSampleEvaluation>();
                    var evaluationsPredicted = (assessmentJob as IAssessmentHasPredicted)?.PredictedEvaluations ?? new List<IAssessmentSampleEvaluation>();


                    var assessmentSampleEvaluationPhysical = evaluationsPhysical?.FirstOrDefault(i => FitsAssessmentEvaluation(i, condition, tolerance));
                    var assessmentSampleEvaluationPredicted = evaluationsPredicted?.FirstOrDefault(i => FitsAssessmentEvaluation(i, condition, tolerance));
                    // GetHtmlColor is also called with a null evaluation, which leaves the colour
                    // for a missing value to the evaluation service.
                    var firstHtmlColor = GetHtmlColor(limitTemplates, assessmentSampleEvaluationPhysical);
                    var secondHtmlColor = GetHtmlColor(limitTemplates, assessmentSampleEvaluationPredicted);
                    var displayName = CreateRowDisplayName(attributeType, tolerance);
                    var attributeValue = new ProductionAssessmentAttributeValue(
                        values,
                        attributeOid,
                        condition.Index,
                        condition.DisplayName,
                        displayName,
                        assessmentSampleEvaluationPhysical?.AssessmentValue?.ValueAsObject,
                        firstHtmlColor,
                        assessmentSampleEvaluationPredicted?.AssessmentValue?.ValueAsObject,
                        secondHtmlColor,
                        tolerance.Limits
                    );
                    // values counts every tolerance-condition pair and becomes the cell's
                    // SortOrder.
                    values++;

                    if (!rows.ContainsKey(rowKey))
                    {
                        rows.Add(rowKey, new Dictionary<int, ProductionAssessmentAttributeValue>());
                    }

                    // The first visit to a row cell stores a placeholder with no values and
                    // half-opacity undefined colours, so every condition column gets a cell even
                    // without evaluations.
                    if (!rows[rowKey].ContainsKey(condition.Index))
                    {
                        rows[rowKey].Add(
                            condition.Index,
                            new ProductionAssessmentAttributeValue(
                                attributeValue.SortOrder,
                                attributeOid,
                                condition.Index,
                                condition.DisplayName,
                                displayName,
                                null,
                                ColorConstants.UndefinedWithHalfOpacity,
                                null,
                                ColorConstants.UndefinedWithHalfOpacity,
                                tolerance.Limits
                            )
                        );
                    }

                    // A cell with a physical or predicted value replaces whatever is stored, so
                    // among tolerances sharing a row, the last one with values wins.
                    if (attributeValue.ValuePhysical != null || attributeValue.ValuePredicted != null)
                    {
                        rows[rowKey][condition.Index] = attributeValue;
                    }
                }
            }

            // This Select overload passes each row's position in the sequence as the index used
            // for the row.
            return rows.Where(a => a.Value.Count > 0).Select((k, v) => CreateProductionAssessmentAttributeRow(k, v)).ToList();
        }

        private string GetHtmlColor(IReadOnlyCollection<IAssessmentLimitTemplate> limitTemplates, IAssessmentSampleEvaluation? assessmentSampleEvaluation)
        {
            return assessmentEvaluationService.GetHtmlColor(limitTemplates, assessmentSampleEvaluation);
        }

        /// <summary>
        /// An evaluation fits when its own tolerance matches the given tolerance's attribute oid
        /// and both illuminant-observers, and matches the condition's spectrum evaluation rather
        /// than the tolerance's.
        /// </summary>
        private bool FitsAssessmentEvaluation(IAssessmentSampleEvaluation assessmentSampleEvaluation, ProductionAssessmentColumnAttributeFactsCondition condition, IAssessmentTolerance tolerance)
        {
            return FitsAssessmentEvaluation(assessmentSampleEvaluation, tolerance.ToleranceAttributeOid, tolerance.IlluminantObserver1, tolerance.IlluminantObserver2, condition.SpectrumEvaluation);
        }

        private static bool FitsAssessmentEvaluation(IAssessmentSampleEvaluation actual, Guid attributeOid, IlluminantObserverEnum illuminantObserver1, IlluminantObserverEnum illuminantObserver2, SpectrumEvaluationTypeEnum spectrumEvaluation)
        {
            return actual.AssessmentTolerance.ToleranceAttributeOid == attributeOid
                && actual.AssessmentTolerance.SpectrumEvaluation == spectrumEvaluation
                && actual.AssessmentTolerance.IlluminantObserver1 == illuminantObserver1
                && actual.AssessmentTolerance.IlluminantObserver2 == illuminantObserver2;
        }

        /// <summary>
        /// The label is the attribute type's display name followed by the illuminant-observers in
        /// parentheses: one name when both map to the same value, otherwise the first and second
        /// names separated by a comma.
        /// </summary>
        private string CreateRowDisplayName(AttributeType attributeType, IAssessmentTolerance tolerance)
        {
            var title = attributeType.DisplayName;
            var stdIlluminantObserverFirst = tolerance.IlluminantObserver1.MapIlluminantObserverEnum();
            var stdIlluminantObserverSecond = tolerance.IlluminantObserver2.MapIlluminantObserverEnum();
            var itemDisplay = (stdIlluminantObserverFirst == stdIlluminantObserverSecond) ? ("(" + stdIlluminantObserverFirst.DisplayName + ")") : $"({stdIlluminantObserverFirst.DisplayName}, {stdIlluminantObserverSecond.DisplayName})";
            return title + " " + itemDisplay;
        }

        /// <summary>
        /// The row takes its attribute oid and label from the first cell of its dictionary and
        /// carries all cells as a list.
        /// </summary>
        private static ProductionAssessmentAttributeRow CreateProductionAssessmentAttributeRow(KeyValuePair<string, Dictionary<int, ProductionAssessmentAttributeValue>> i, int j)
        {
            var dictionary = i.Value;
            var productionAssessmentAttributeValue = dictionary.Values.First();
            return new ProductionAssessmentAttributeRow(i.Key, productionAssessmentAttributeValue.AttributeOid, productionAssessmentAttributeValue.Label, j, dictionary.Values.ToList());
        }

        /// <summary>
        /// Callback for the mapper that converts the assessment geometry type through the geometry
        /// mapper.
        /// </summary>
        private Spectrometer.Abstractions.Constants.SpecularGeometryType MapGeometryTypeToSpecular(Produce.ProductionAssessment.Domain.Enums.GeometryTypeEnum type)
        {
            return geometryMapper.MapGeometryType(type);
        }

        private Spectrometer.Abstractions.Constants.FilterType MapFilterTypeEnumToFilterType(
            Selratia.Produce.ProductionAssessment.Domain.Enums.FilterTypeEnum filterTypeEnum)
        {
            // Only the first item of the filter mapper's pair is used.
            return filterMapper.MapFilterType(filterTypeEnum).Item1;
        }


        // PRIVATE
        private async Task<IAssessmentJobBase?> FindJobAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
        {
            // Returns null when the container's job service finds no job; the public callers turn
            // that into AssessmentJobNotFoundException.
            return await GetJobService(identifier.AssessmentContainerType).FindAsync(identifier, ct);
        }

    }
}
