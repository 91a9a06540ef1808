/*
 * Translates between saved grid column layouts and assessment cell settings, and builds the
 * client-facing detail, flag, instrument, warning and user-settings models for a production
 * assessment job. The main path is ConvertProcessJobResultToSampleAssessmentDetails, which first
 * asks BuildAssessmentJobFlagInfo for per-assessment-type flags. It then merges those flags with
 * the result's permission flags and with whether messages, links and ingredient amounts are
 * present. Color previews are split into over-white and over-black parts by a function the caller
 * supplies, and instrument details come from the physical sample's over-white spectral data. Every
 * member is static, and the only shared state is the read-only warning-code table used by
 * MapAssessmentJobWarningMessages.
 */
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Localization.Abstractions;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Services.Concerns.Abstractions.DTOs;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public class ProductionAssessmentBffMapper
{
    /// <summary>
    /// Serves as both the key and, upper-cased to "ID", the display name of the synthetic
    /// identifier column that ConvertAssessmentSearchResultPropertiesToDictionary inserts into each
    /// search row.
    /// </summary>
    public const string IdCol = "Id";
    /// <summary>
    /// Used when the process result carries no FormulationDecimals value.
    /// </summary>
    private const int DefaultFormulationDecimals = 2;
    
    /// <summary>
    /// Keys are the codes that appear before "|@|" on each warning line, and values are the codes
    /// sent to the client. Most keys map to themselves, but camel-case keys become upper snake case
    /// (for example "ViscosityWarning" becomes "VISCOSITY_WARNING"), and
    /// "DOSAGE_WARNING_ADAPTED_TO_FIT_MAX_PIGMENTLOAD" loses its "WARNING_" part. Lookups are
    /// ordinal and case-sensitive, so "formulation" does not match. Any code missing here makes
    /// MapAssessmentJobWarningMessages throw.
    /// </summary>
    private static readonly Dictionary<string, string> SeDomainWarningCodeMapping = new Dictionary<string, string>
    {
        { "DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED", "DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED" },
        { "DOSAGE_WARNING_CORRECTION_NOT_POSSIBLE", "DOSAGE_WARNING_CORRECTION_NOT_POSSIBLE" },
        { "DOSAGE_WARNING_ADAPTED_TO_FIT_MAX_PIGMENTLOAD", "DOSAGE_ADAPTED_TO_FIT_MAX_PIGMENTLOAD" },
        { "ONLY_1_BINDER_WARNING", "ONLY_1_BINDER_WARNING" },
        { "Formulation", "FORMULATION" },
        { "ViscosityInfluencedBinderWarning", "VISCOSITY_INFLUENCED_BINDER_WARNING" },
        { "ViscosityWarning", "VISCOSITY_WARNING" },
        { "InkFilmThicknessWarning", "INK_FILM_THICKNESS_WARNING" },
        { "COMBINATORICS_WARNING_1_CORRECTION_NOT_POSSIBLE", "COMBINATORICS_WARNING_1_CORRECTION_NOT_POSSIBLE" },
        { "COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE", "COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE" },
        { "ALLFIXED_WARNING", "ALLFIXED_WARNING" },
        { "BINDER_SET_TO_ZERO", "BINDER_SET_TO_ZERO" },
        { "LEFTOVER_NO_BACKING", "LEFTOVER_NO_BACKING" },
        { "LEFTOVER_NO_RECIPE", "LEFTOVER_NO_RECIPE" },
        { "LEFTOVER_NO_OPTICAL_DATA", "LEFTOVER_NO_OPTICAL_DATA" },
        { "CannotReachDeltaELimitWarning", "CANNOT_REACH_DELTA_E_LIMIT_WARNING" }
    };
    
    /// <summary>
    /// A null input returns an empty sequence straight away. Otherwise each dictionary entry
    /// becomes a cell setting with its key as ColId, ordered by Position. OrderBy is stable, so
    /// entries with equal positions keep the dictionary's enumeration order. The conversion is
    /// deferred, so the dictionary is read only when the result is enumerated.
    /// </summary>
    public static IEnumerable<SampleAssessmentCellSettings> ConvertGridColumnDefinitionsToSampleAssessmentCellSettings(GridColumnDefinitions columnDefinitions) =>
        columnDefinitions == null
            ? Enumerable.Empty<SampleAssessmentCellSettings>()
            : columnDefinitions.ColumnSettingsByPropertyName
                .Select(cd => ConvertGridColumnDefinitionToSampleAssessmentCellSettings(cd))
                .OrderBy(cellSetting => cellSetting.Position);

    /// <summary>
    /// Does the reverse of ConvertGridColumnDefinitionsToSampleAssessmentCellSettings, keying each
    /// column model by the cell setting's ColId.
    /// </summary>
    public static Dictionary<string, GridColumnDefinitionModel> ConvertSampleAssessmentCellSettingsToGridColumnDefinitionModels(IList<SampleAssessmentCellSettings> assessmentCellSettings)
    {
        var gridColumnDefinitionModels = new Dictionary<string, GridColumnDefinitionModel>();

        // A null or empty list gives an empty dictionary, never null, so callers can enumerate the
        // result without checking.
        if (assessmentCellSettings == null || !assessmentCellSettings.Any())
        {
            return gridColumnDefinitionModels;
        }

        foreach (var cellSetting in assessmentCellSettings)
        {
            // A Sort tuple is built only when the Sort text has non-whitespace content, and a
            // missing SortIndex becomes 0. For example, Sort "asc" with SortIndex null gives
            // ("asc", 0), while Sort " " gives no sort.
            var gridColumnDefinitionModel = new GridColumnDefinitionModel
            {
                Hidden = cellSetting.Hide,
                Position = cellSetting.Position,
                Width = cellSetting.Width,
                Sort = !string.IsNullOrWhiteSpace(cellSetting.Sort)
                    ? new Tuple<string, int>(cellSetting.Sort, cellSetting.SortIndex ?? 0)
                    : null
            };
            // Dictionary.Add throws on a duplicate ColId and on a null ColId, so the column ids in
            // the input must be unique and set.
            gridColumnDefinitionModels.Add(cellSetting.ColId, gridColumnDefinitionModel);
        }

        return gridColumnDefinitionModels;
    }

    /// <summary>
    /// Only the two recipe-backed assessment types count as having a recipe; Physical, Thickness
    /// and any other type do not.
    /// </summary>
    private static bool HasRecipe(AssessmentTypeEnum assessmentTypeEnum) =>
        assessmentTypeEnum is AssessmentTypeEnum.ColorimetricWithRecipe or AssessmentTypeEnum.VisualWithRecipe;
    
    /// <summary>
    /// For non-recipe types, a new empty list replaces whatever RecipeIngredients holds. The
    /// ingredient list, total addition and physical-amount check downstream then work only on
    /// recipe ingredients.
    /// </summary>
    private static List<RecipeIngredientJob> GetRecipeIngredients(ProcessJobResult processJobResult) =>
        !HasRecipe(processJobResult.AssessmentType)
            ? new List<RecipeIngredientJob>()
            : processJobResult.RecipeIngredients;
    
    /// <summary>
    /// A correction is reported only when the type is recipe-backed and the result itself says it
    /// has one.
    /// </summary>
    private static bool IsCorrectionAvailable(ProcessJobResult processJobResult) =>
        HasRecipe(processJobResult.AssessmentType) && processJobResult.HasCorrection;

    /// <summary>
    /// The nullable flags follow one rule: false forces the item hidden, while null leaves the
    /// decision to data checks that the detail builder applies with "?? true". Traced through:
    /// Physical gives ShowSend true, ShowAttributes true and ShowOpen false. ColorimetricWithRecipe
    /// gives ShowOpen null, ShowCorrection true, and ShowMaxCapacity only when maximumCapacity has
    /// a value. VisualWithRecipe disables measurement and spectrum condition and hides attributes.
    /// </summary>
    public static AssessmentJobFlagsInfo BuildAssessmentJobFlagInfo(AssessmentTypeEnum assessmentTypeEnum, double? maximumCapacity)
    {
        var recipeExists = HasRecipe(assessmentTypeEnum);
        // Attributes appear for ColorimetricWithRecipe, Physical and Thickness, but not for
        // VisualWithRecipe.
        var showAttributes = assessmentTypeEnum is AssessmentTypeEnum.ColorimetricWithRecipe or AssessmentTypeEnum.Physical or AssessmentTypeEnum.Thickness;
        // Physical is the only type that shows attributes but still forces ShowOpen to false;
        // Thickness leaves ShowOpen null.
        var showPhysical = assessmentTypeEnum is AssessmentTypeEnum.Physical;

        return new AssessmentJobFlagsInfo
        {
            // Allow measurement only for non-visual assessments.
            AllowMeasurement = assessmentTypeEnum != AssessmentTypeEnum.VisualWithRecipe,
            ShowSpectrumCondition = assessmentTypeEnum != AssessmentTypeEnum.VisualWithRecipe,
            ShowTargetAmount = recipeExists ? null : false,
            ShowMaxCapacity = recipeExists && maximumCapacity.HasValue,
            ShowWarningMessage = recipeExists ? null : false,
            ShowSeWarning = recipeExists ? null : false,
            ShowSendCorrection = recipeExists,
            ShowAcceptExisting = recipeExists ? null : false,
            ShowSend = assessmentTypeEnum == AssessmentTypeEnum.Physical || assessmentTypeEnum == AssessmentTypeEnum.Thickness,
            ShowOpen = showPhysical ? false : (showAttributes ? null : false),
            ShowIngredients = recipeExists,
            ShowEditRecipeButton = recipeExists ? null : false,
            ShowRefreshRecipeButton = recipeExists,
            ShowAttributes = showAttributes,
            ShowRecipeIngredients = recipeExists,
            ShowCorrection = assessmentTypeEnum == AssessmentTypeEnum.ColorimetricWithRecipe
        };
    }

    /// <summary>
    /// Returns null when the job has no physical sample or its measurement holds no over-white
    /// spectral data. Otherwise the instrument name, serial number, geometry, aperture, filter and
    /// resolution are read from the over-white condition.
    /// </summary>
    public static InstrumentDetails? BuildInstrumentDetails(
        IAssessmentJobBase assessment,
        Func<GeometryTypeEnum, SpecularGeometryType?> geometryTypeMapper,
        Func<FilterTypeEnum, FilterType?> filterTypeMapper)
    {
        if (assessment is not IAssessmentHasPhysical assessmentHasPhysical)
        {
            return null;
        }

        if (assessmentHasPhysical.Physical.Measurement.SpectralData is not IAssessmentSpectralDataOverWhite spectralData)
        {
            return null;
        }

        // The number of values in the first over-white spectrum decides the spectrum format. The
        // count is null when there are no spectra or the list is empty.
        var valuesCount = spectralData.SpectraOverWhite?.FirstOrDefault()?.Count;
        // When the count is unknown, or the lookup by count returns null, the resolution further
        // down falls back to the default max-range format.
        var spectrumFormat = valuesCount.HasValue ? SpectrumFormat.GetSpectrumFormatByValuesCount(valuesCount.Value) : null;
        // Each display value falls back to an empty string when the instrument type id is unknown
        // or a caller's mapper returns null, so the details never carry null text.
        return new InstrumentDetails(
            InstrumentType.FromIdOrDefault(spectralData.ConditionOverWhite.InstrumentType)?.DisplayName ?? "",
            spectralData.ConditionOverWhite.InstrumentSerialNumber ?? "",
            new InstrumentSettings(
                geometryTypeMapper.Invoke(spectralData.ConditionOverWhite.GeometryType)?.DisplayName ?? "",
                spectralData.ConditionOverWhite.Aperture ?? "",
                filterTypeMapper.Invoke(spectralData.ConditionOverWhite.FilterType)?.DisplayName ?? "",
                spectrumFormat?.ResolutionString ?? SpectrumFormat.NewDefaultMaxRange.ResolutionString));
    }

    public static AssessmentJobDetail ConvertProcessJobResultToSampleAssessmentDetails(
        ProcessJobResult processJobResult,
        Func<string, Tuple<string, string>> splitWhiteBlackColorPreviewFunc,
        Func<GeometryTypeEnum, SpecularGeometryType?> geometryTypeMapper,
        Func<FilterTypeEnum, FilterType?> filterTypeMapper,
        Tuple<IColorCoordLabCh, StdIlluminantObserver, SpectrumEvaluationTypeEnum>? assessmentColorCoordLabCh,
        IReadOnlyCollection<AssessmentColorCoordLabCh> targetColorCoordLabChPerCondition,
        StdIlluminantObserver stdIlluminantObserver)
    {
        // Almost every show flag below depends on this type, directly or through
        // BuildAssessmentJobFlagInfo.
        var assessmentType = processJobResult.AssessmentType;
        // Null when the job has no properties or no correction options; the detail then shows a
        // capacity of 0 and the flag hides it.
        var maximumCapacity = processJobResult.AssessmentJob.Properties?.CorrectionOptions?.MaximumCapacity;
        // Example of how the flags are combined below: for a Physical job with a non-empty
        // WarningMessage, the ShowWarningMessage flag is false, so the warning stays hidden. For
        // ColorimetricWithRecipe the flag is null, so the same message is shown.
        var flags = BuildAssessmentJobFlagInfo(assessmentType, maximumCapacity);
        // When no batch correction type is requested, AdjustToBatch is used. ShowTargetAmount
        // needs UseTarget exactly, while ShowAcceptExisting compares against UseTarget by the
        // enum's declared numeric order.
        var requestedBatchCorrectionType = processJobResult.AssessmentJob.Properties?.CorrectionOptions?.BatchCorrectionTypeEnum
            ?? BatchCorrectionTypeEnum.AdjustToBatch;
        // Jobs without a substrate pass an empty string, so the split function must accept "" and
        // still return a pair; the same holds for the target, predicted and physical previews
        // below.
        var (substrateWhiteColorPreview, substrateBlackColorPreview) =
            splitWhiteBlackColorPreviewFunc.Invoke((processJobResult.AssessmentJob as IAssessmentHasSubstrate)?.Substrate?.ColorPreview?.SelratiaColorPreview ?? "");

        var (targetOverWhiteColorPreview, targetOverBlackColorPreview) =
            splitWhiteBlackColorPreviewFunc.Invoke((processJobResult.AssessmentJob as IAssessmentHasTarget)?.Target?.ColorPreview?.SelratiaColorPreview ?? "");

        var (predictedOverWhiteColorPreview, predictedOverBlackColorPreview) =
            splitWhiteBlackColorPreviewFunc.Invoke((processJobResult.AssessmentJob as IAssessmentHasPredicted)?.Predicted?.ColorPreview?.SelratiaColorPreview ?? "");

        var (physicalOverWhiteColorPreview, physicalOverBlackColorPreview) =
            splitWhiteBlackColorPreviewFunc.Invoke((processJobResult.AssessmentJob as IAssessmentHasPhysical)?.Physical?.ColorPreview?.SelratiaColorPreview ?? "");
        // Custom properties are collected in a fixed order: job-level first, then target, then
        // physical. Duplicates are not merged, and this order carries into the detail's
        // Properties.
        var customProperties = new List<IAssessmentCustomProperty>();
        customProperties.AddRange(processJobResult.AssessmentJob.Properties?.CustomProperties ?? []);
        if (processJobResult.AssessmentJob is IAssessmentHasTarget assessmentHasTarget)
        {
            // Target and its Properties are dereferenced without null checks, so they must be set
            // whenever the job implements the target interface; only the CustomProperties list may
            // be null.
            customProperties.AddRange(assessmentHasTarget.Target.Properties.CustomProperties ?? []);
        }

        if (processJobResult.AssessmentJob is IAssessmentHasPhysical assessmentHasPhysical)
        {
            // The same precondition applies here to Physical and its Properties.
            customProperties.AddRange(assessmentHasPhysical.Physical.Properties.CustomProperties ?? []);
        }
        
        // For non-recipe types this is an empty list (see GetRecipeIngredients), and it feeds both
        // the ingredient display and the current total addition.
        var recipeIngredients = GetRecipeIngredients(processJobResult);
        // The 1e-7 threshold treats floating-point residue as no physical amount, so a total such
        // as 1e-9 still hides the physical sample.
        var hidePhysicalAndIngredients = recipeIngredients.TotalPhysicalAmount() < 1e-7;

        // Several values combine a data check with permissions. EnableMeasurement is true when
        // editing is allowed or when the job is not the full target, physical, substrate and
        // predicted shape. RequiresTargetMeasurement falls back to whether the job type needs no
        // target measurement. NeedsOverBlackMeasurement is false only when
        // OnlyOverWhiteMeasurement is explicitly true, so null still asks for over-black. Lab/Ch
        // values are built only when the tuple and its coordinates exist.
        // targetColorCoordLabChPerCondition must not be null.
        var assessmentJobDetail = new AssessmentJobDetail
        {
            Identifier = new AssessmentIdentifier(
                processJobResult.AssessmentJob.Identifier.BatchId,
                processJobResult.AssessmentJob.Identifier.TargetId,
                processJobResult.AssessmentJob.Identifier.SampleId,
                processJobResult.AssessmentJob.Identifier.AssessmentType,
                processJobResult.AssessmentJob.Identifier.AssessmentContainerType),
            AllowMeasurement = assessmentType != AssessmentTypeEnum.VisualWithRecipe,
            AllowMeasurementSelection = assessmentType != AssessmentTypeEnum.VisualWithRecipe &&
                                      processJobResult.IsProductionAssessmentSelectMeasurementsAllowed,
            EnableMeasurement = processJobResult.IsProductionAssessmentEditSampleAllowed ||
                                processJobResult.AssessmentJob is not IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted,
            ShowSpectrumCondition = assessmentType != AssessmentTypeEnum.VisualWithRecipe,
            SpectrumCondition = processJobResult.FilterCondition,
            Properties = customProperties.Select(ConvertIAssessmentCustomPropertyToSampleAssessmentDetailProperty),
            AssessmentTypeChoices = CreateAssessmentTypeChoices(assessmentType),
            ShowTargetAmount = requestedBatchCorrectionType == BatchCorrectionTypeEnum.UseTarget &&
                               (flags.ShowTargetAmount ?? true),
            TargetAmount = processJobResult.AssessmentJob.Properties?.CorrectionOptions?.TargetAmount ?? 0,

            ShowMaxCapacity = flags.ShowMaxCapacity,
            MaximumCanCapacity = maximumCapacity ?? 0,
            ShowSeWarning = !string.IsNullOrEmpty(processJobResult.SEWarningMessage) && (flags.ShowSeWarning ?? true),
            SeWarning = processJobResult.SEWarningMessage,
            WarningMessage = processJobResult.WarningMessage,
            ShowWarningMessage = !string.IsNullOrEmpty(processJobResult.WarningMessage) && (flags.ShowWarningMessage ?? true),
            ShowSendCorrection = flags.ShowSendCorrection && processJobResult.IsProductionAssessmentSendResultsAllowed,
            ShowAcceptExisting = requestedBatchCorrectionType < BatchCorrectionTypeEnum.UseTarget &&
                                 (flags.ShowAcceptExisting ?? true)
                               && processJobResult.IsProductionAssessmentSendResultsAllowed,
            ShowSend = assessmentType == AssessmentTypeEnum.Physical || assessmentType == AssessmentTypeEnum.Thickness,
            HasSpectrum = processJobResult.HasSpectrum,
            HasCorrection = IsCorrectionAvailable(processJobResult),
            ShowOpen = (flags.ShowOpen ?? true) && !string.IsNullOrEmpty(processJobResult.OpeningLink),
            OpeningLink = processJobResult.OpeningLink,
            SubstrateWhiteColorPreview = substrateWhiteColorPreview,
            SubstrateBlackColorPreview = substrateBlackColorPreview,
            TargetOverWhiteColorPreview = targetOverWhiteColorPreview,
            TargetOverBlackColorPreview = targetOverBlackColorPreview,
            PredictedOverWhiteColorPreview = predictedOverWhiteColorPreview,
            PredictedOverBlackColorPreview = predictedOverBlackColorPreview,
            PhysicalOverWhiteColorPreview = physicalOverWhiteColorPreview,
            PhysicalOverBlackColorPreview = physicalOverBlackColorPreview,
            ShowIngredients = flags.ShowIngredients,
            HidePhysicalSample = hidePhysicalAndIngredients,
            ShowEditRecipeButton = (flags.ShowEditRecipeButton ?? true) && processJobResult.IsProductionAssessmentEditRecipeAllowed,
            ShowRefreshRecipeButton = flags.ShowRefreshRecipeButton,
            ShowAttributes = flags.ShowAttributes,
            RequiresTargetMeasurement = processJobResult.RequiresTargetMeasurement ?? processJobResult.AssessmentJob is IAssessmentJobWithNoTargetMeasurement,
            ShowCorrection = assessmentType == AssessmentTypeEnum.ColorimetricWithRecipe,
            CorrectionPassed = processJobResult.CorrectionPassed,
            ShowRecipeIngredients = flags.ShowRecipeIngredients,
            RecipeIngredients = recipeIngredients,
            FormulationDecimals = processJobResult.FormulationDecimals ?? DefaultFormulationDecimals,
            CurrentTotalAddition = recipeIngredients.TotalAdditionAmount(),
            AttributeConditions = processJobResult.AttributeFactsConditionColumns,
            AttributeRows = processJobResult.AttributeRows,
            InstrumentDetails = BuildInstrumentDetails(processJobResult.AssessmentJob, geometryTypeMapper, filterTypeMapper),
            EntityOid = processJobResult.EntityOid,
            NeedConfirmationToSend = processJobResult.NeedConfirmationToSend,
            CannotSendBecauseCanIsOverFilled = processJobResult.CannotSendBecauseCanIsOverFilled = processJobResult.CannotSendBecauseCanIsOverFilled,
            AskForConfirmationForSendCorrection = processJobResult.AskForConfirmationForSendCorrection,
            AskForConfirmationForAcceptExisting = processJobResult.AskForConfirmationForAcceptExisting,
            TargetId = (processJobResult.AssessmentJob as IAssessmentHasTarget)?.Target.Properties.TargetId ?? "",
            NeedsOverBlackMeasurement = processJobResult.AssessmentJob.Properties?.OnlyOverWhiteMeasurement != true,
            MinAverage = processJobResult.MinAverage,
            MaxAverage = processJobResult.MaxAverage,
            SelratiaUserId = processJobResult.AssessmentJob.Properties?.UserId ?? "",
            HasValidCustomProperties = processJobResult.HasValidCustomProperties,
            AssessmentColorCoordLabCh = assessmentColorCoordLabCh?.Item1 != null
                ? new AssessmentColorCoordLabCh(
                    (double?)assessmentColorCoordLabCh.Item1.L,
                    (double?)assessmentColorCoordLabCh.Item1.a,
                    (double?)assessmentColorCoordLabCh.Item1.b,
                    (double?)assessmentColorCoordLabCh.Item1.C,
                    (double?)assessmentColorCoordLabCh.Item1.h,
                    IlluminantObserverMapper.ToProductionAssessmentIlluminantObserverEnum(assessmentColorCoordLabCh.Item2),
                    assessmentColorCoordLabCh.Item3)
                : null,
            TargetColorCoordLabChPerCondition = targetColorCoordLabChPerCondition.ToList()
        };
        return assessmentJobDetail;
    }

    /// <summary>
    /// Maps each Scientific Engine warning line of the predicted correction
    /// through <see cref="SeDomainWarningCodeMapping"/> and returns the codes comma-joined.
    /// </summary>
    public static string MapAssessmentJobWarningMessages(ProcessJobResult processJobResult)
    {
        // Only jobs with target, physical, substrate and predicted data carry a predicted
        // correction; every other job type yields an empty string.
        if (processJobResult.AssessmentJob is not IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
        {
            return string.Empty;
        }

        // Warning lines are split on Environment.NewLine, so the separator must match the running
        // platform ("\n" versus "\r\n"). Each line holds a code, optionally followed by "|@|" and
        // further text.
        var rawWarningsCommaSeparated = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Predicted.CorrectionInfo?.SeWarning ?? "";

        // Empty lines and empty codes are dropped. For example, the lines "ViscosityWarning|@|x"
        // and "ALLFIXED_WARNING" give "VISCOSITY_WARNING,ALLFIXED_WARNING", while an unmapped code
        // throws InvalidOperationException.
        var warningList = rawWarningsCommaSeparated
            .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
            .Select(line => line.Split(new[] { "|@|" }, StringSplitOptions.None).FirstOrDefault())
            .Where(code => !string.IsNullOrEmpty(code))
            .Select(code => SeDomainWarningCodeMapping.TryGetValue(code!, out var mappedCode) ? mappedCode : throw new InvalidOperationException($"Scientific Engine warning code '{code}' not mapped."));

        // The query is lazy, so string.Join is where it actually runs and where an unmapped-code
        // exception surfaces.
        return string.Join(",", warningList);
    }

    /// <summary>
    /// settings is dereferenced directly and must not be null. Its values are passed to the
    /// AssessmentSettings constructor by position, so the argument order must match that
    /// constructor's parameters.
    /// </summary>
    public static UserSettings BuildUserSettings(
        string languageCode,
        bool editSampleAllowed,
        bool visualAssessmentAllowed,
        IAssessmentSettings settings)
    {
        return new UserSettings
        {
            LanguageCode = languageCode,
            EditSampleAllowed = editSampleAllowed,
            VisualAssessmentAllowed = visualAssessmentAllowed,
            AssessmentSettings = new AssessmentSettings(
                settings.MinimumNumberOfAverages,
                settings.UseSearchMode,
                settings.CollectionOidForStandardPush,
                settings.StandardSaveDestinationPathOverride,
                settings.StandardSavePathSchemaOverride,
                settings.ColorQualityTemplateOid,
                settings.ColorQualitySaveDestinationPathOverride,
                settings.ColorQualitySavePathSchemaOverride,
                settings.RecipeSaveDestinationPathOverride,
                settings.RecipeSavePathSchemaOverride)
        };
    }
    
    /// <summary>
    /// An empty or missing sort direction becomes null, and SortIndex is null when there is no Sort
    /// tuple. Whitespace-only sort text is kept here, although the reverse conversion would drop
    /// it.
    /// </summary>
    private static SampleAssessmentCellSettings ConvertGridColumnDefinitionToSampleAssessmentCellSettings(KeyValuePair<string, GridColumnDefinitionModel> columnDefinition,
        string headerName = "") =>
        new()
        {
            ColId = columnDefinition.Key,
            Hide = columnDefinition.Value.Hidden,
            Position = columnDefinition.Value.Position,
            Width = columnDefinition.Value.Width,
            Sort = string.IsNullOrEmpty(columnDefinition.Value.Sort?.Item1) ? null : columnDefinition.Value.Sort.Item1,//since we save on ASC/DESC, handle it as string
            SortIndex = columnDefinition.Value.Sort?.Item2
        };


    /// <summary>
    /// Builds one search row keyed by property type id, with the synthetic "Id" property holding
    /// the row id.
    /// </summary>
    public static Dictionary<string, SampleAssessmentSearchItem> ConvertAssessmentSearchResultPropertiesToDictionary(IReadOnlyCollection<IAssessmentCustomProperty> customProperties, string id, int posId)
    {
        var idColumn = IdCol;
        // A copy is made, so inserting the id column does not change the caller's collection.
        var properties = customProperties.ToList();
        // posId must be between 0 and the property count, or Insert throws. For example,
        // properties [A, B] with posId 1 become [A, Id, B].
        properties.Insert(posId, new AssessmentCustomProperty(idColumn, idColumn.ToUpper(),
            id, null, null, null, null, []));
        // ToDictionary throws on duplicate keys, including a custom property whose type id is
        // already "Id".
        return properties.ToDictionary(prop => prop.PropertyTypeId,
            prop => new SampleAssessmentSearchItem(prop.PropertyTypeDisplayName, prop.Value));
    }
    
    /// <summary>
    /// Maps each listed filter member to its DTO counterpart by name. Any other value, including
    /// null (which only the discard arm matches), throws ArgumentOutOfRangeException, so the method
    /// never returns null despite its nullable return type.
    /// </summary>
    private static FilterTypeDtoEnum? ConvertFilterTypeToConcernsDTO(FilterTypeEnum? filterType) => filterType switch
    {
        // this version's members (the arms that stood here named another version's)
        FilterTypeEnum.Undefined => FilterTypeDtoEnum.Undefined,
        FilterTypeEnum.M0 => FilterTypeDtoEnum.M0,
        FilterTypeEnum.M1 => FilterTypeDtoEnum.M1,
        FilterTypeEnum.M2 => FilterTypeDtoEnum.M2,
        FilterTypeEnum.M3 => FilterTypeDtoEnum.M3,
        FilterTypeEnum.Wildcard => FilterTypeDtoEnum.Wildcard,
        FilterTypeEnum.M2_400 => FilterTypeDtoEnum.M2_400,
        FilterTypeEnum.M2_420 => FilterTypeDtoEnum.M2_420,
        FilterTypeEnum.M2_460 => FilterTypeDtoEnum.M2_460,
        _ => throw new ArgumentOutOfRangeException(nameof(filterType), filterType, null)
    };

    /// <summary>
    /// Maps geometry members one to one; FortyfiveZero becomes FortyFiveZero, and any unlisted
    /// value throws ArgumentOutOfRangeException.
    /// </summary>
    private static GeometryTypeDtoEnum? ConvertGeometryTypeToConcernsDTO(GeometryTypeEnum geometryType) => geometryType switch
    {
        // this version's members (the arms that stood here named another version's)
        GeometryTypeEnum.Undefined => GeometryTypeDtoEnum.Undefined,
        GeometryTypeEnum.FortyfiveZero => GeometryTypeDtoEnum.FortyFiveZero,
        GeometryTypeEnum.D8Sci => GeometryTypeDtoEnum.D8Sci,
        GeometryTypeEnum.D8Sce => GeometryTypeDtoEnum.D8Sce,
        GeometryTypeEnum.D8SciSce => GeometryTypeDtoEnum.D8SciSce,
        GeometryTypeEnum.Transmittance => GeometryTypeDtoEnum.Transmittance,
        _ => throw new ArgumentOutOfRangeException(nameof(geometryType), geometryType, null)
    };

    /// <summary>
    /// Copies the custom property field by field into the detail-property constructor, whose
    /// positional order must match.
    /// </summary>
    private static SampleAssessmentDetailProperty ConvertIAssessmentCustomPropertyToSampleAssessmentDetailProperty(IAssessmentCustomProperty customProperty) =>
        new(customProperty.PropertyTypeId, customProperty.PropertyTypeDisplayName, customProperty.Value,
            customProperty.Datatype, customProperty.Mandatory, customProperty.Editable, customProperty.Context, customProperty.PropertyEnumItems );

    /// <summary>
    /// Recipe-backed types get two choices, colorimetric and visual, with localized labels, and
    /// only the current type is marked selected; every other type gets an empty list, so no switch
    /// is offered.
    /// </summary>
    private static List<AssessmentTypeChoice> CreateAssessmentTypeChoices(AssessmentTypeEnum assessmentType) => assessmentType switch
    {
        AssessmentTypeEnum.ColorimetricWithRecipe or AssessmentTypeEnum.VisualWithRecipe =>
        [
            new AssessmentTypeChoice(AssessmentTypeEnum.ColorimetricWithRecipe, LiteralsResx.Colorimetry, assessmentType == AssessmentTypeEnum.ColorimetricWithRecipe),
            new AssessmentTypeChoice(AssessmentTypeEnum.VisualWithRecipe, LiteralsResx.Visual, assessmentType == AssessmentTypeEnum.VisualWithRecipe)
        ],
        _ => []
    };
}
