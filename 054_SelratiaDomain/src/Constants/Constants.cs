using System;
using System.Collections.Generic;
using Selratia.CustomProperties.Abstractions;
using Selratia.Domain.Computation;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System.IO;
using System.Linq;
using Selratia.ScientificEngine.WebAPI.Contracts;

namespace Selratia.Domain.Constants
{
  /// <summary>
  /// Colibri.Domain.Constants.Constants
  /// </summary>
  public static class Constants
  {
    /// <summary>
    /// Default Uri value
    /// </summary>
    public const string DefaultUri = "http://example.com";

    /// <summary>
    /// Timeout in seconds for SqlConnection.
    /// </summary>
    public const int DefaultConnectionTimeout = 60;

    /// <summary>
    /// Schema version of the price calculator entity refactoring in 2019
    /// </summary>
    public const int SchemaVersionOfPriceCalculatorEntityRefactoringIn2019 = 285;

    /// <summary>
    /// Default value for spectral datapoints.
    /// </summary>
    public const int DEFAULT_SPECTRUM_DATAPOINTS = 31;

    /// <summary>
    /// Default value for number of characters shown for colorants in recipe summary expressions.
    /// </summary>
    public const int COLORANT_STRINGLENGTH_IN_RECIPESUMMARY = 14;

    /// <summary>
    /// Default animation time for spectra of different colors in ms.
    /// </summary>
    public const int DEFAULT_CHART_ANIMATION_DURATION = 250;

    /// <summary>
    /// Default mean instrument correction value
    /// </summary>
    public const double DEFAULT_INSTRUMENT_CORRECTION = 1.0;

    /// <summary>
    /// Default value for Rtotal instrument offsets
    /// </summary>
    public const double DEFAULT_INSTRUMENT_OFFSET = 0.0;

    /// <summary>
    /// Default value for gloss inclusion in combinatorics.  
    /// </summary>
    public const bool DEFAULT_GLOSS_INCLUDED = true;

    /// <summary>
    /// Default value for trend page selection.  
    /// </summary>
    public const string DEFAULT_TREND_ATTRIBUTES = "L,a,b";

    /// <summary>
    /// Maximum number of sequences colibri can download at a time
    /// </summary>
    public const int MaxSequencesToDownload = 1000;

    /// <summary>
    /// Default precision of quality attributes
    /// </summary>
    public const int AttributePrecisionDefault = 2;

    /// <summary>
    /// Small value to emulate zero
    /// </summary>
    public const double EPSILON = 1e-7;

    /// <summary>
    /// Value to attach to Uri when state shall not be restored but instead a new element shall be added
    /// </summary>
    public const string NoStateRestauration = "NoStateRestauration";

    /// <summary>
    /// Default key for substrate filter item
    /// </summary>
    public const string SubstrateFilterItemKey = "Substrate";

    /// <summary>
    /// Default key for geometry filter item
    /// </summary>
    public const string GeometryFilterItemKey = "geometry";

    /// <summary>
    /// Default key for name filter item
    /// </summary>
    public const string NameFilter = "name";

    /// <summary>
    /// Default key for brand filter item
    /// </summary>
    public const string BrandNameFilterItemKey = "brandname";

    /// <summary>
    /// Default key for standard name filter item
    /// </summary>
    public const string StandardNameFilterItemKey = "standardname";

    /// <summary>
    /// Constant to sort the colorant-infos by the PIGMENT_LOAD
    /// </summary>
    public const string PigmentLoad = "PIGMENT_LOAD";

    /// <summary>
    /// Constant to sort the colorant-infos by the AVERAGE_DENSITY
    /// </summary>
    public const string Density = "AVERAGE_DENSITY";

    /// <summary>
    /// Default value for MaxMetamerieRel and MaxMetamerieAbs
    /// </summary>
    public const int DefaultMaxMetamerie = 100;

    /// <summary>
    /// Color preview for bad colorants.
    /// </summary>
    public const string BadColorantColorPreview = "-16777216, -16777216";

    /// <summary>
    /// Default value for web api online datasource resource url.
    /// </summary>
    public const string DefaultColibriWebApiDbAccessUrl = "/WebApiDbAccess";

    /// <summary>
    /// Error description value when login has failed login
    /// </summary>
    public const string LoginFailedErrorDescription = "login failed";

    /// <summary>
    /// Error description value when login has failed due missing permission
    /// </summary>
    public const string NoPermissionErrorDescription = "No Permission";

    /// <summary>
    /// Binder ingredient type value
    /// </summary>
    public const int BINDER_TYPE = 0;

    /// <summary>
    /// Additive ingredient type value
    /// </summary>
    public const int ADDITIVES_TYPE = 1;

    /// <summary>
    /// BlackWhite ingredient type value
    /// </summary>
    public const int BLACK_WHITE_TYPE = 2;

    /// <summary>
    /// Colorant ingredient type value
    /// </summary>
    public const int COLORANT_TYPE = 3;

    /// <summary>
    /// Effect ingredient type value
    /// </summary>
    public const int EFFECT_TYPE = 4;

    /// <summary>
    /// Leftover ingredient type value
    /// </summary>
    public const int LEFTOVER_TYPE = 5;

    /// <summary>
    /// BinderTypeName as in database
    /// </summary>
    public const string BinderTypeName = "Binders";

    /// <summary>
    /// AdditiveTypeName as in database
    /// </summary>
    public const string AdditiveTypeName = "Additives";

    /// <summary>
    /// BlackWhiteTypeName as in database
    /// </summary>
    public const string BlackWhiteTypeName = "Black & White";

    /// <summary>
    /// ColorantTypeName as in database
    /// </summary>
    public const string ColorantTypeName = "Colorants";

    /// <summary>
    /// EffectTypeName as in database
    /// </summary>
    public const string EffectTypeName = "Effects";

    /// <summary>
    /// LeftoverTypeName as in database
    /// </summary>
    public const string LeftoverTypeName = "Leftovers";

    /// <summary>
    /// Index of the binder type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderBinder = 0;

    /// <summary>
    /// Index of the additive type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderAdditive = 20;

    /// <summary>
    /// Index of the leftover type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderLeftover = 40;

    /// <summary>
    /// Index of the effect type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderEffect = 60;

    /// <summary>
    /// Index of the black&amp;white type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderBlackWhite = 80;

    /// <summary>
    /// Index of the colorant type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderColorant = 100;

    /// <summary>
    /// Index of the solvent type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderSolvent = 120;

    /// <summary>
    /// Index of the techbinder type in <see cref="CombiParamViewModel"/>
    /// </summary>
    public const int CombiParamOrderTechBinder = 10000;

    /// <summary>
    /// Index of the binder type in <see cref="PropertiesSectionGroupGridViewModel"/>
    /// </summary>
    public const int FormulationDataOrderBinder = 0;

    /// <summary>
    /// Index of the leftover type in <see cref="PropertiesSectionGroupGridViewModel"/>
    /// </summary>
    public const int FormulationDataOrderLeftover = 20;

    /// <summary>
    /// Index of the additive type in <see cref="PropertiesSectionGroupGridViewModel"/>
    /// </summary>
    public const int FormulationDataOrderAdditive = 40;

    /// <summary>
    /// Index of the effect type in <see cref="PropertiesSectionGroupGridViewModel"/>
    /// </summary>
    public const int FormulationDataOrderEffect = 60;

    /// <summary>
    /// Index of the colorant type in <see cref="PropertiesSectionGroupGridViewModel"/>
    /// </summary>
    public const int FormulationDataOrderColorant = 80;

    /// <summary>
    /// Index of the solvent type in <see cref="PropertiesSectionGroupGridViewModel"/>
    /// </summary>
    public const int FormulationDataOrderSolvent = 100;

    /// <summary>
    /// Index of the techbinder type in <see cref="PropertiesSectionGroupGridViewModel"/>
    /// </summary>
    public const int FormulationDataOrderTechBinder = 120;

    #region Range Check Keys
    /// <summary>
    /// Resource key for range definition "dosage is unrealistic"
    /// </summary>
    public const string DosageUnrealisticKey = "DOSAGE_UNREALISTIC";

    /// <summary>
    /// Resource key for range definition "dosage is not realistic"
    /// </summary>
    public const string SeDosageWarningKey = "SE_DOSAGE_WARNING";

    /// <summary>
    /// Resource key for range definition "Correction is not recommended(Dosage too high)"
    /// </summary>
    public const string DosageWarningCorrectionNotRecommendedKey = "DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED";

    /// <summary>
    /// Resource key for range definition "Correction is not possible(Dosage too high)"
    /// </summary>
    public const string DosageWarningCorrectionNotPossibleKey = "DOSAGE_WARNING_CORRECTION_NOT_POSSIBLE";

    /// <summary>
    /// Resource key for range definition "Dosages were adapted to fit max pigment load. Target will not be matched well"
    /// </summary>
    public const string DosageWarningAdaptedToFitMaxPigmentLoadKey = "DOSAGE_WARNING_ADAPTED_TO_FIT_MAX_PIGMENTLOAD";

    /// <summary>
    /// Resource key for range definition "Maximum one binder allowed in technical formulation"
    /// </summary>
    public const string Only1BinderWarningKey = "ONLY_1_BINDER_WARNING";

    /// <summary>
    /// Resource key for range definition "Master batch pigment load is too high"
    /// </summary>
    public const string MbPigmentLoadKey = "MB_PIGMENT_LOAD";

    /// <summary>
    /// Resource key for range definition "Concentrate pigment load is too high"
    /// </summary>
    public const string ConcentratePigmentLoadKey = "CONCENTRATE_PIGMENT_LOAD";

    /// <summary>
    /// Resource key for the dosage text
    /// </summary>
    public const string DosageKey = "DOSAGE";

    /// <summary>
    /// Resource key for the text before formulation
    /// </summary>
    public const string FormulationKey = "Formulation";

    /// <summary>
    /// Resource key for viscosity influenced binders warning
    /// </summary>
    public const string ViscosityInfluencedBinderWarningKey = "ViscosityInfluencedBinderWarning";

    /// <summary>
    /// Resource key for the viscosity warning
    /// </summary>
    public const string ViscosityWarningKey = "ViscosityWarning";

    /// <summary>
    /// Resource key for ink film thickness warning
    /// </summary>
    public const string InkFilmThicknessWarningKey = "InkFilmThicknessWarning";
    #endregion

    #region Display label keys
    /// <summary>
    /// Resource key for the average density display label
    /// </summary>
    public const string AverageDensityKey = "AVERAGE_DENSITY";

    /// <summary>
    /// Resource key for the pigment load display label
    /// </summary>
    public const string PigmentLoadKey = "PIGMENT_LOAD";
    #endregion

    #region Blob Constants
    /// <summary>
    /// SQL Sever parameter count limit
    /// </summary>
    public const int SqlParameterLimit = 2100;

    /// <summary>
    /// Blob type value of QC job
    /// </summary>
    public const string BlobTypeQcJob = "QCJob";

    /// <summary>
    /// Blob type value of QC sample
    /// </summary>
    public const string BlobTypeSample = "Sample";

    /// <summary>
    /// Blob type value for the formulation parameters of a sample
    /// </summary>
    public const string BlobTypeSampleFormulationParameters = "Sample.FormulationParameters";

    /// <summary>
    /// Blob type value for the calculation parameters of a result
    /// </summary>
    public const string BlobTypeResultCalculationParameters = "Result.CalculationParameters";

    /// <summary>
    /// Blob type value for the combinatorics parameters of a result
    /// </summary>
    public const string BlobTypeResultCombinatoricsParameters = "Result.CombinatoricsParameters";

    /// <summary>
    /// Blob type value for the formulation parameters of a result
    /// </summary>
    public const string BlobTypeResultFormulationParameters = "Result.FormulationParameters";

    /// <summary>
    /// Blob type value for the template data of a result
    /// </summary>
    public const string BlobTypeResultTemplateData = "Result.TemplateData";

    /// <summary>
    /// Blob type value for the expert system parameters of a result
    /// </summary>
    public const string BlobTypeResultExpertSystemParameters = "Result.ExpertSystemParameters";
    #endregion

    /// <summary>
    /// Default value for calculation parameter <see cref="CalculationParameters.IngredientConcLowerLimit"/>
    /// </summary>
    public const double IngredientConcLowerLimit = 5e-05;

    /// <summary>
    /// Constant value for memo property "Calculated"
    /// </summary>
    public const string CalculatedMemoInfo = "Calculated";

    /// <summary>
    /// Constant value for memo property "Batch Calculated"
    /// </summary>
    public const string BatchCalculatedMemoInfo = "Batch Calculated";

    /// <summary>
    /// Constant value for automatic language detection
    /// </summary>
    public const string AUTO_LANGUAGE_VALUE = "auto";

    /// <summary>
    /// Message property that contains the name of the calculation
    /// </summary>
    public const string BatchCalculationNameProperty = "BatchCalculationName";

    /// <summary>
    /// Message property that contains the BatchCalculationGuid
    /// </summary>
    public const string BatchCalculationIdProperty = "BatchCalculationId";

    /// <summary>
    /// Message property that contains the oid of the task
    /// </summary>
    public const string BatchCalculationColibriTaskOidProperty = nameof(BatchCalculationColibriTaskOidProperty);

    /// <summary>
    /// Message property that contains the issuer or whoever started this
    /// </summary>
    public const string BatchCalculationIssuerProperty = "Issuer";

    /// <summary>
    /// Message property that contains the node-name of the calculating machine
    /// </summary>
    public const string BatchCalculationNodeMachineNameProperty = "NodeMachineName";

    /// <summary>
    /// Message property that contains the thread id of the calculating thread
    /// </summary>
    public const string BatchCalculationNodeThreadIdProperty = "NodeThreadId";

    /// <summary>
    /// Message property that contains the NodeId
    /// </summary>
    public const string BatchCalculationNodeIdProperty = "BatchCalculationNodeId";

    /// <summary>
    /// Message property that contains the NodeTaskId
    /// </summary>
    public const string BatchCalculationNodeTaskIdProperty = "BatchCalculationNodeTaskId";

    /// <summary>
    /// Message property that contains the NodeCreationDate (UTC)
    /// </summary>
    public const string BatchCalculationNodeCreationDateProperty = "BatchCalculationNodeCreationDate";

    /// <summary>
    /// Message property that contains the reason why the dead letter was generated.
    /// </summary>
    public const string MessageDeadLetterReasonProperty = "DeadLetterReason";

    /// <summary>
    /// Message property that contains the error description why the dead letter was generated.
    /// </summary>
    public const string MessageDeadLetterErrorDescriptionProperty = "DeadLetterErrorDescription";

    /// <summary>
    /// Default message box name to submit calculation (colorant-correction etc.) requests
    /// </summary>
    public const string BatchCalculationDefaultRequestQueueName = "default_request_queue_name";

    /// <summary>
    /// Default message box name for sending back calculation (colorant-correction etc.) answers
    /// </summary>
    public const string BatchCalculationDefaultAnswerQueueName = "default_answer_queue_name";

    /// <summary>
    /// Initial weighting factor of delta E
    /// </summary>
    public const double InitialDeltaEWeightingFactor = 1000;

    /// <summary>
    /// Initial weighting factor of contrast
    /// </summary>
    public const double InitialContrastWeightingFactor = 200;

    /// <summary>
    /// Initial weighting factor of metamerism 1
    /// </summary>
    public const double InitialMetamerism1WeightingFactor = 100;

    /// <summary>
    /// Initial weighting factor of metamerism 2
    /// </summary>
    public const double InitialMetamerism2WeightingFactor = 50;

    /// <summary>
    /// Initial weighting factor of metamerism 3
    /// </summary>
    public const double InitialMetamerism3WeightingFactor = 50;

    /// <summary>
    /// Initial weighting factor of cost
    /// </summary>
    public const double InitialCostWeightingFactor = 50;

    /// <summary>
    /// Initial expert system factor
    /// </summary>
    public const double InitialExpertSystemFactor = 10000;

    /// <summary>
    /// Default sort weights mode
    /// </summary>
    public const SORT_WEIGHT_MODE DefaultSortWeightsMode = SORT_WEIGHT_MODE.BALANCED;

    /// <summary>
    /// Default delta E weighting for balanced sorting mode
    /// </summary>
    public const int DefaultDeltaEWeighting = 10;

    /// <summary>
    /// Default metamerism weighting for balanced sorting mode
    /// </summary>
    public const int DefaultMetamerismWeighting = 8;

    /// <summary>
    /// Default contrast weighting for balanced sorting mode
    /// </summary>
    public const int DefaultContrastWeighting = 7;

    /// <summary>
    /// Default cost weighting for balanced sorting mode
    /// </summary>
    public const int DefaultCostWeighting = 5;

    /// <summary>
    /// Default delta E candidate range
    /// </summary>
    public const int DefaultDeltaECandidateRange = 5;

    /// <summary>
    /// Default for contrast enabled
    /// </summary>
    public const bool DefaultIsContrastEnabled = false;

    /// <summary>
    /// Wildcard string for <see cref="IInstrumentData.InstrumentSerialNumber"/>
    /// </summary>
    public const string? InstrumentSerialNumberWildcard = null; 

    /// <summary>
    /// Wildcard string for <see cref="Models.SpectralDataAbstract.Aperture"/>
    /// </summary>
    public const string ApertureWildcard = ""; 

    /// <summary>
    /// Wildcard for angle sequence
    /// </summary>
    public static int? AngleSequenceWildcard = null;

    /// <summary>
    /// Default value for <see cref="CombinationRawData.SubtractGlossStd"/>
    /// </summary>
    public const bool DefaultSubtractGlossStd = false;

    /// <summary>
    /// Default value for <see cref="SpectrumMetadataCollection.GlossSubtractionStd"/>
    /// </summary>
    public const double DefaultGlossSubtractionStd = 4;

    /// <summary>
    /// Default value for gloss subtraction of the sample
    /// </summary>
    public const bool DefaultSubtractGlossSample = false;

    /// <summary>
    /// Default gloss subtraction value of the sample
    /// </summary>
    public const double DefaultGlossSubtractionSample = 4;

    /// <summary>
    /// Default value for confirming the close of the application
    /// </summary>
    public const bool DefaultConfirmClose = true;

    /// <summary>
    /// Default value for the status bar being enabled
    /// </summary>
    public const bool DefaultStatusBarEnabled = true;

    /// <summary>
    /// Default value for displaying the database in the status bar
    /// </summary>
    public const bool DefaultStatusBarDisplayDatabase = true;

    /// <summary>
    /// Default value for displaying the user name in the status bar
    /// </summary>
    public const bool DefaultStatusBarDisplayUsername = true;

    /// <summary>
    /// Default value for displaying the version in the status bar
    /// </summary>
    public const bool DefaultStatusBarDisplayVersion = true;

    /// <summary>
    /// Default value for displaying the spectrometer in the status bar
    /// </summary>
    public const bool DefaultStatusBarDisplaySpectrometer = true;

    /// <summary>
    /// Default value for displaying the remaining license period in the status bar
    /// </summary>
    public const bool DefaultStatusBarDisplayRemainingLicensePeriod = true;

    /// <summary>
    /// Default value for displaying the memory usage in the status bar
    /// </summary>
    public const bool DefaultStatusBarDisplayMemoryUsage = true;

    /// <summary>
    /// File name of the sort weights xml file
    /// </summary>
    public const string SortweightsXmlFileName = "\\SortWeights.xml";

    /// <summary>
    /// Maximum number of patches of a strip char definition
    /// </summary>
    public const int StripCharDefinitionViewModelMaxPatches = 1200;

    /// <summary>
    /// X axis unit nanometer
    /// </summary>
    public const string XUnitNanometer = "nm";

    /// <summary>
    /// Y axis unit percent
    /// </summary>
    public const string YUnitPercent = "%";

    /// <summary>
    /// Y axis unit absolute
    /// </summary>
    public const string YUnitAbsolute = "absolute";

    /// <summary>
    /// Resource key for the combinatorics warning "correction not possible"
    /// </summary>
    public const string CombinatoricsWarning1CorrectionNotPossible = "COMBINATORICS_WARNING_1_CORRECTION_NOT_POSSIBLE";

    /// <summary>
    /// Resource key for the combinatorics warning "no multi flux optical data available"
    /// </summary>
    public const string CombinatoricsWarning1NoMultiFluxOpticalDataAvailable = "COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE";

    /// <summary>
    /// Resource key for the all fixed warning
    /// </summary>
    public const string AllfixedWarning = "ALLFIXED_WARNING";

    /// <summary>
    /// Resource key for the binder set to zero warning
    /// </summary>
    public const string BinderSetToZero = "BINDER_SET_TO_ZERO";

    /// <summary>
    /// Resource key for the leftover without backing warning
    /// </summary>
    public const string LeftoverNoBacking = "LEFTOVER_NO_BACKING";

    /// <summary>
    /// Resource key for the leftover without recipe warning
    /// </summary>
    public const string LeftoverNoRecipe = "LEFTOVER_NO_RECIPE";

    /// <summary>
    /// Resource key for the leftover without optical data warning
    /// </summary>
    public const string LeftoverNoOpticalData = "LEFTOVER_NO_OPTICAL_DATA";

    /// <summary>
    /// Resource key for the warning that the delta E limit cannot be reached
    /// </summary>
    public const string CannotReachDeltaELimitWarning = "CannotReachDeltaELimitWarning";

    /// <summary>
    /// Column name of the max batch amount
    /// </summary>
    public const string MaxBatchAmountColumnName = "MaxBatchAmount";

    /// <summary>
    /// Table name of the ingredient combi collection of ingredient combi lists
    /// </summary>
    public const string IngredientCombiListIngredientCombiCollection = "IngredientCombiListIngredientCombiCollection";

    /// <summary>
    /// Table name of the ingredient combi collection of ingredient combi lists with schema
    /// </summary>
    public const string IngredientCombiListIngredientCombiCollectionWithDbo = "dbo.IngredientCombiListIngredientCombiCollection";

    /// <summary>
    /// Table name of the color group combi collection of ingredient combi lists
    /// </summary>
    public const string IngredientCombiListColorGroupCombiCollection = "IngredientCombiListColorGroupCombiCollection";

    /// <summary>
    /// Table name of the color group combi collection of ingredient combi lists with schema
    /// </summary>
    public const string IngredientCombiListColorGroupCombiCollectionWithDbo = "dbo.IngredientCombiListColorGroupCombiCollection";

    /// <summary>
    /// Default can size of the formulation parameters
    /// </summary>
    public const double FormulationParametersDefaultCanSize = 100;

    /// <summary>
    /// Default master batch dosage of the formulation parameters
    /// </summary>
    public const double FormulationParametersDefaultMasterBatchDosage = 100;

    /// <summary>
    /// Default pigment load limit of the formulation parameters
    /// </summary>
    public const double FormulationParametersDefaultPigmentLoadLimit = 100;

    /// <summary>
    /// Default shot rounding
    /// </summary>
    public const double DefaultShotRounding = 1;

    /// <summary>
    /// Default shot fraction
    /// </summary>
    public const double DefaultShotFraction = 384;

    /// <summary>
    /// Default shot volume
    /// </summary>
    public const double DefaultShotVolume = 29.57;

    /// <summary>
    /// Default dosage
    /// </summary>
    public const double DefaultDosage = 100;

    /// <summary>
    /// One hundred percent
    /// </summary>
    public const double OneHundredPercent = 100;

    /// <summary>
    /// Default color strength of an ingredient
    /// </summary>
    public const double DefaultIngredientColorStrength = 100;

    /// <summary>
    /// Default solvent concentration
    /// </summary>
    public const double DefaultSolvConc = 0;

    /// <summary>
    /// Default ink paste concentration
    /// </summary>
    public const double DefaultInkPasteConc = 100;

    /// <summary>
    /// Default ink concentration
    /// </summary>
    public const double DefaultInkConc = 100;

    /// <summary>
    /// Guess of the maximum batch amount
    /// </summary>
    public const double MaxBatchAmountGuess = 200;

    /// <summary>
    /// Default batch addition limit
    /// </summary>
    public const double DefaultBatchAdditionLimit = 10;

    /// <summary>
    /// Default batch addition delta E
    /// </summary>
    public const double DefaultBatchAdditionDeltaE = 1;

    /// <summary>
    /// Default value for using the tint strength
    /// </summary>
    public const bool DefaultUseTintStrength = false;

    /// <summary>
    /// Default value for keeping the pigment load during correction
    /// </summary>
    public const bool DefaultKeepPigmentLoadDuringCorrection = false;

    /// <summary>
    /// Default amount
    /// </summary>
    public const double DefaultAmount = 100;

    /// <summary>
    /// Default value for applying the Saunderson correction
    /// </summary>
    public const bool DefaultApplySaunderson = false;

    /// <summary>
    /// Default maximum split expression
    /// </summary>
    public const int DefaultMaxSplitExpression = 200;

    /// <summary>
    /// Whether the default black is used in printing
    /// </summary>
    public const bool WorkWithDefaultBlackInPrinting = true;

    /// <summary>
    /// Whether the default white is used in printing
    /// </summary>
    public const bool WorkWithDefaultWhiteInPrinting = false;

    /// <summary>
    /// Default base amount of the sum limits min max
    /// </summary>
    public const double DefaultSumLimitsMinMaxBaseAmount = 100;

    /// <summary>
    /// Maximum addition amount
    /// </summary>
    public const double MaxAdditionAmount = 100;

    /// <summary>
    /// Default value for <see cref="ColorQualityDefinition.ViscosityUnitEnum"/>
    /// </summary>
    public static VISCOSITY_UNIT DefaultViscosityUnit { get; } = VISCOSITY_UNIT.mPas;

    /// <summary>
    /// Default value for <see cref="Sample.ViscosityValueInMilliPascalSeconds"/>
    /// </summary>
    public const double DefaultViscosityInMilliPascalSeconds = 60;

    /// <summary>
    /// Default viscosity of heavy inks in milli pascal seconds
    /// </summary>
    public const double DefaultHeavyInkViscosityInMilliPascalSeconds = 60;

    /// <summary>
    /// Default value for <see cref="Sample.IsViscosityOn"/>
    /// </summary>
    public const bool DefaultIsViscosityOn = false;

    /// <summary>
    /// Default value for <see cref="Sample.AbsorbencyDefinitionStandard"/> and <see cref="Sample.AbsorbencyDefinitionBatch"/>
    /// </summary>
    public static readonly Guid DefaultAbsorbencyDefinitionOid = Guid.Empty;

    /// <summary>
    /// Default value for <see cref="Sample.AbsorbencyDefinitionFactorStandard"/> and <see cref="Sample.AbsorbencyDefinitionFactorBatch"/>
    /// </summary>
    public static readonly double? DefaultAbsorbencyDefinitionFactor = null;

    /// <summary>
    /// Default value for thickness definition in micrometers
    /// </summary>
    public const double ThicknessDefinitionDefaultAbsoluteThickness = 0.0;

    /// <summary>
    /// Default value for ratio between pattern sample thickness and batch thickness (1:1 means equal thickness of pattern sample and batch)
    /// </summary>
    public const double ThicknessDefinitionDefaultRelativeThickness = 1.0;

    /// <summary>
    /// Default value for <see cref="Sample.ThicknessDefinition"/>
    /// </summary>
    public const bool DefaultUseThicknessDefinition = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowPercentage"/>
    /// </summary>
    public const bool DefaultShowPercentage = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.NumDigitsConcentration"/>
    /// </summary>
    public const int DefaultNumDigitsConcentration = 4;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.NumDigitsFormulation"/>
    /// </summary>
    public const int DefaultNumDigitsFormulation = 4;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.NumDigitsColorimetry"/>
    /// </summary>
    public const int DefaultNumDigitsColorimetry = 2;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.NumDigitsSpectra"/>
    /// </summary>
    public const int DefaultNumDigitsSpectra = 1;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.NumDigitsThickness"/>
    /// </summary>
    public const int DefaultNumDigitsThickness = 1;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.BorderLineLimit"/>
    /// </summary>
    public const double DefaultBorderLineLimit = 90;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowCostPerUnit"/>
    /// </summary>
    public const bool DefaultShowCostPerUnit = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowProductionCost"/>
    /// </summary>
    public const bool DefaultShowProductionCost = true;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.ShowNormalizedProductionCost"/>
    /// </summary>
    public const bool DefaultShowNormalizedProductionCost = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.ShowFormulationWithoutUnits"/>
    /// </summary>
    public const bool DefaultShowFormulationWithoutUnits = true;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.ShowSpecialLchDeltaValues"/>
    /// </summary>
    public const bool DefaultShowSpecialLchDeltaValues = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.CoatingTypeEnum"/>
    /// </summary>
    public const CoatingTypeEnum DefaultCoatingTypeEnum = CoatingTypeEnum.Undefined;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowFormulationInUnits"/>
    /// </summary>
    public const bool DefaultShowFormulationInUnits = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowSolids"/>
    /// </summary>
    public const bool DefaultShowSolids = true;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowIngredientCost"/>
    /// </summary>
    public const bool DefaultShowIngredientCost = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowIngredientCostAbsolute"/>
    /// </summary>
    public const bool DefaultShowIngredientCostAbsolute = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowIngredientCostNormalizedAbsolute"/>
    /// </summary>
    public const bool DefaultShowIngredientCostNormalizedAbsolute = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowIngredientConcentration"/>
    /// </summary>
    public const bool DefaultShowIngredientConcentration = false;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ShowIngredientBinderConc"/>
    /// </summary>
    public const bool DefaultShowIngredientBinderConc = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.AllowAdditionalPigmentInCorrection"/>
    /// </summary>
    public const bool DefaultAllowAdditionalPigmentInCorrection = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.MaxAddPigmentsInCorrection"/>
    /// </summary>
    public const int DefaultMaxAddPigmentsInCorrection = 0;

    /// <summary>
    /// Default value for <see cref="BatchCorrection.BatchCorrAllowLeftovers"/>
    /// </summary>
    public const bool DefaultBatchCorrAllowLeftovers = true;

    /// <summary>
    /// Default value for <see cref="FormulationParameters.ContrastLowerLimit"/>
    /// </summary>
    public const double DefaultContrastLowerLimit = 0;

    /// <summary>
    /// Default value for <see cref="FormulationParameters.ContrastUpperLimit"/>
    /// </summary>
    public const double DefaultContrastUpperLimit = 100;

    /// <summary>
    /// Default value for <see cref="FormulationParameters.DisableContrastOptimization"/>
    /// </summary>
    public const bool DefaultDisableContrastOptimization = false;

    /// <summary>
    /// Default value for <see cref="BatchCorrection.RenderCorrectionType"/>
    /// </summary>
    public const RENDER_CORRECTION_TYPE DefaultRenderCorrectionType = RENDER_CORRECTION_TYPE.NONE;

    /// <summary>
    /// Default value for limit user defineable value
    /// </summary>
    public const double DefaultMaxDeltaE = 10;

    /// <summary>
    /// Default value for limit user defineable value
    /// </summary>
    public const double DefaultMaxMi1 = 100;

    /// <summary>
    /// Default value for limit user defineable value
    /// </summary>
    public const double DefaultMaxMi2 = 100;

    /// <summary>
    /// Default value for correction parameter <see cref="CorrectionParameters.LimitsFromStandard"/>
    /// </summary>
    public const bool DefaultLimitsFromStandard = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.Contrast"/>
    /// </summary>
    public const double DefaultContrast = 0.0;

    /// <summary>
    /// Default value of refractive index for perfume sub-industry.
    /// </summary>
    public const double DefaultRefractiveIndexForPerfumeSubIndustry = 1.0001;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.ThicknessFromStandard"/>
    /// </summary>
    public const bool DefaultThicknessFromStandard = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.ThicknessInMillimeter"/>
    /// </summary>
    public const double DefaultThicknessInMillimeter = 1.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetL"/>
    /// </summary>
    public const double DefaultOffsetL = 0.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetA"/>
    /// </summary>
    public const double DefaultOffsetA = 0.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetB"/>
    /// </summary>
    public const double DefaultOffsetB = 0.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetC"/>
    /// </summary>
    public const double DefaultOffsetC = 0.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetH"/>
    /// </summary>
    public const double DefaultOffsetH = 0.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetGloss"/>
    /// </summary>
    public const double DefaultOffsetGloss = 0.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetsFromStandard"/>
    /// </summary>
    public const bool DefaultOffsetsFromStandard = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.OffsetWithLabInsteadOfLCh"/>
    /// </summary>
    public const bool DefaultOffsetWithLabInsteadOfLCh = true;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.HideOffsetsFromResult"/>
    /// </summary>
    public const bool DefaultHideOffsetsFromResult = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.UseAbsorbencyDefinition"/>
    /// </summary>
    public const bool DefaultUseAbsorbencyDefinition = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.JobLimitActive"/>
    /// </summary>
    public const bool DefaultJobLimitActive = true;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.JobLimitIsAbsolute"/>
    /// </summary>
    public const bool DefaultJobLimitIsAbsolute = false;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.LimitCommonMin"/>
    /// </summary>
    public const double DefaultLimitCommonMin = -3.0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.LimitCommonMax"/>
    /// </summary>
    public const double DefaultLimitCommonMax = 3.0;

    /// <summary>
    /// Default margin for cost calculation
    /// </summary>
    public const decimal DefaultMargin = 0M;

    /// <summary>
    /// Default cost for cost calculation
    /// </summary>
    public static readonly decimal DefaultCost = 0.0M;

    /// <summary>
    /// Marker to skip progress information.
    /// </summary>
    public const int ProgressInformationSkipMarker = -1;

    /// <summary>
    /// Progress update threshold.
    /// </summary>
    public const int ProgressUpdateThreshold = 10;

    /// <summary>
    /// Guid of the undefined UserGroupType
    /// </summary>
    public static Guid UNDEFINED_COLIBRI_USERGROUP_TYPE = new("{44F66374-9D40-4BBD-9F7E-9716D91764FF}");

    /// <summary>
    /// Welcome text of the web api data access service
    /// </summary>
    public const string WebApiHelloWorldText = "Hello World from the Colibri WebApi DataAccess Service";

    /// <summary>
    /// Display text for SCI/SCE
    /// </summary>
    public const string SciSceDisplayText = "SCI/SCE";

    /// <summary>
    /// Display text for SCI
    /// </summary>
    public const string SciDisplayText = "SCI";

    /// <summary>
    /// Display text for SCE
    /// </summary>
    public const string SceDisplayText = "SCE";

    /// <summary>
    /// Display text for wildcards
    /// </summary>
    public const string WildcardDisplayText = "Wildcard";

    /// <summary>
    /// Route of the login page
    /// </summary>
    public const string LoginRoute = "login";

    /// <summary>
    /// Route of the main page
    /// </summary>
    public const string MainRoute = "main";

    /// <summary>
    /// Route of the library selection
    /// </summary>
    public const string LibrarySelectRoute = "librarySelect";

    /// <summary>
    /// Route of the folder selection
    /// </summary>
    public const string FolderSelectRoute = "folderSelect";

    /// <summary>
    /// Route of the main menu commands
    /// </summary>
    public const string CommandRoute = "MainMenuCommand";

    /// <summary>
    /// Route of the context menu commands
    /// </summary>
    public const string ContextMenuCommandRoute = "ContextMenuCommand";

    /// <summary>
    /// Path of the main menu commands
    /// </summary>
    public const string CommandPath = "main/MainMenuCommand";

    /// <summary>
    /// Color to display odd rows.
    /// </summary>
    public static SelratiaColor ODD_ROW_COLOR = SelratiaColor.FromArgb(225, 235, 240);

    /// <summary>
    /// Color to display even rows.
    /// </summary>
    public static SelratiaColor EVEN_ROW_COLOR = SelratiaColor.White;

    /// <summary>
    /// Identifier used to ignore the density
    /// </summary>
    public static readonly Guid DensityIgnoreGuid = new("{a7289c98-c8cd-40b1-91b9-4a5f10708978}");

    /// <summary>
    /// Default value for KConstants
    /// </summary>
    public const double DefaultK1 = 1.0;

    /// <summary>
    /// Default value for KConstants
    /// </summary>
    public const double DefaultK2 = 1.0;

    /// <summary>
    /// Default value for KConstants
    /// </summary>
    public const double DefaultK3 = 1.0;

    /// <summary>
    /// Default value for a Din99 Ke
    /// </summary>
    public const double DefaultDin99Ke = 1.0;

    /// <summary>
    /// Default value for a Din99 Kch
    /// </summary>
    public const double DefaultDin99Kch = 1.0;

    /// <summary>
    /// Default value for E00 Kl
    /// </summary>
    public const double DefaultE00Kl = 1.0;

    /// <summary>
    /// Default value for E00 Kc
    /// </summary>
    public const double DefaultE00Kc = 1.0;

    /// <summary>
    /// Default value for E00 Kh
    /// </summary>
    public const double DefaultE00Kh = 1.0;

    /// <summary>
    /// Default value for a CMC l
    /// </summary>
    public const double DefaultDeltaECmcL = 1.0;

    /// <summary>
    /// Default value for a CMC c
    /// </summary>
    public const double DefaultDeltaECmcC = 1.0;

    /// <summary>
    /// Default value for a 94 Kl
    /// </summary>
    public const double DefaultDeltaE94Kl = 1.0;

    /// <summary>
    /// Default value for a 94 Kc
    /// </summary>
    public const double DefaultDeltaE94Kc = 1.0;

    /// <summary>
    /// Default value for a 94 Kh
    /// </summary>
    public const double DefaultDeltaE94Kh = 1.0;

    /// <summary>
    /// Default cost per hour
    /// </summary>
    public const double DefaultCostPerHour = 1.0;

    /// <summary>
    /// Default value for colorant wavelengths
    /// </summary>
    public const string DefaultDesiredUserWavelengths = "450;550;650;";

    /// <summary>
    /// Default value for colorant strength lambda user wavelength
    /// </summary>
    public const int DefaultStrengthLambdaUserWavelength = 550;

    /// <summary>
    /// Default value for <see cref="Material.IngredientDensity"/>
    /// </summary>
    public const double DefaultIngredientDensity = 1.0;

    /// <summary>
    /// Formulation sample default blob measure type
    /// </summary>
    public const bool DefaultSampleBlobMeasureType = false;

    /// <summary>
    /// Formulation sample default blob break down level (as string)
    /// </summary>
    public const string DefaultSampleBlobBreakdownLevelString = "";

    /// <summary>
    /// Formulation sample default blob target TVI values
    /// </summary>
    public const string DefaultSampleBlobTargetTviValuesString = "";

    /// <summary>
    /// Formulation sample default blob target density-E values
    /// </summary>
    public const string DefaultSampleBlobTargetDensityIsoEValuesString = "";

    /// <summary>
    /// Formulation sample default blob target density-T values
    /// </summary>
    public const string DefaultSampleBlobTargetDensityIsoTValuesString = "";

    /// <summary>
    /// Default delta type of the color quality recipe correction
    /// </summary>
    public const DELTA_TYPE DefaultColorQualityRecipeCorrectionDeltaType = DELTA_TYPE.E2000;

    /// <summary>
    /// Id used if an element is not linked
    /// </summary>
    public const int IdIfNotLinked = -1;

    /// <summary>
    /// Name of the instrumentation key setting
    /// </summary>
    public const string InstrumentationKey = "APPINSIGHTS_INSTRUMENTATIONKEY";

    /// <summary>
    /// Default number of last samples to show in quality control
    /// </summary>
    public const int QcDefaultNumberOfLastSamplesToShow = 3;

    /// <summary>
    /// Undefined number of last samples to show in quality control
    /// </summary>
    public const int QcUndefinedNumberOfLastSamplesToShow = int.MinValue;

    /// <summary>
    /// Default number of decimals of the nominal TVI
    /// </summary>
    public const int DefaultNumDecimalsNominalTvi = 2;

    /// <summary>
    /// Default number of decimals of the nominal SCTV
    /// </summary>
    public const int DefaultNumDecimalsNominalSctv = 2;

    /// <summary>
    /// Default number of decimals of the manual density
    /// </summary>
    public const int DefaultNumDecimalsManualDensity = 2;

    /// <summary>
    /// Default number of decimals of the manual density lambda max
    /// </summary>
    public const int DefaultNumDecimalsManualDensityLambdaMax = 2;

    /// <summary>
    /// Default sort order of a custom property type
    /// </summary>
    public const int DefaultCustomPropertyTypeSortOrder = 0;

    /// <summary>
    /// Default private flag of a custom property type
    /// </summary>
    public const bool DefaultCustomPropertyTypePrivate = false;

    /// <summary>
    /// Default mandatory flag of a custom property type
    /// </summary>
    public const bool DefaultCustomPropertyTypeMandatory = false;

    /// <summary>
    /// Default value of a custom property type
    /// </summary>
    public const string DefaultCustomPropertyTypeDefaultValue = "";

    /// <summary>
    /// Default value for forcing in process calculation
    /// </summary>
    public const bool DefaultForceColibriInProcessCalculation = false;

    /// <summary>
    /// Default value for forcing the in memory queue
    /// </summary>
    public const bool DefaultForceColibriInMemoryQueue = false;

    /// <summary>
    /// Default value for using the A15 search
    /// </summary>
    public const bool DefaultUseA15Search = false;

    /// <summary>
    /// Default save path of production recipes
    /// </summary>
    public const string DefaultProductionRecipeSavePath = "ProductionRecipe";

    /// <summary>
    /// Default save path of production assessment recipes
    /// </summary>
    public const string DefaultProductionAssessmentRecipeSavePath = "ProductionAssessment";

    /// <summary>
    /// Default save path schema of recipes
    /// </summary>
    public const string DefaultRecipeSavePathSchema = "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>";

    /// <summary>
    /// Default save path of production assessment color qualities
    /// </summary>
    public const string DefaultProductionAssessmentColorQualitySavePath = "ProductionAssessment";

    /// <summary>
    /// Default save path schema of color qualities
    /// </summary>
    public const string DefaultColorQualitySavePathSchema = "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>";

    /// <summary>
    /// Default save path of production assessment standards
    /// </summary>
    public const string DefaultProductionAssessmentStandardSavePath = "ProductionAssessment";

    /// <summary>
    /// Default save path schema of standards
    /// </summary>
    public const string DefaultStandardSavePathSchema = "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>";

    /// <summary>
    /// Default value for using the search mode
    /// </summary>
    public const bool DefaultUseSearchMode = false;

    /// <summary>
    /// Default index of the passed color quality state
    /// </summary>
    public const int DefaultColorQualityPassedIndex = 2;

    /// <summary>
    /// Default save path schema for completed tasks
    /// </summary>
    public const string DefaultSavePathSchema = "<Date,yyyy-MM-dd>/<Date,HH:mm:ss>";

    /// <summary>
    /// Default concentration factor
    /// </summary>
    public const double DefaultConcentrationFactor = 1;

    /// <summary>
    /// Default borderline percent
    /// </summary>
    public const double DefaultBorderlinePercent = 90;

    /// <summary>
    /// Default ingredient concentration
    /// </summary>
    public const double DefaultIngredientConc = 0;

    /// <summary>
    /// Default ingredient binder concentration
    /// </summary>
    public const double DefaultIngredientBindConc = 0;

    /// <summary>
    /// Default number of recipes
    /// </summary>
    public const int DefaultNumberOfRecipes = 10;

    /// <summary>
    /// Default value for optical contact
    /// </summary>
    public const bool DefaultHasOpticalContact = false;

    /// <summary>
    /// Default value for viscosity
    /// </summary>
    public const bool DefaultHasViscosity = false;

    /// <summary>
    /// Default limit for combinatorics parameters
    /// </summary>
    public const double DefaultLimitForCombinatoricsParameters = 2;

    /// <summary>
    /// Initial sequence number solid recipe
    /// </summary>
    public const int SolidRecipeInitialSequenceNumber = 1;

    /// <summary>
    /// Initial sequence number of results
    /// </summary>
    public const int ResultInitialSequenceNumber = 1;

    /// <summary>
    /// Value that represents infinity in combination with a folder depth level property
    /// </summary>
    public const int InfiniteFolderDepthLevel = -1;

    /// <summary>
    /// Default value for <see cref="Ingredient.InCalculation"/>
    /// </summary>
    public const bool DefaultInCalculation = true;

    /// <summary>
    /// Default value for <see cref="Ingredient.Mandatory"/>
    /// </summary>
    public const bool DefaultMandatory = false;

    /// <summary>
    /// Default value for <see cref="Ingredient.Pot1"/>
    /// </summary>
    public const bool DefaultPot1 = false;

    /// <summary>
    /// Default value for <see cref="Ingredient.Pot2"/>
    /// </summary>
    public const bool DefaultPot2 = false;

    /// <summary>
    /// Default value for <see cref="Ingredient.Pot3"/>
    /// </summary>
    public const bool DefaultPot3 = false;

    /// <summary>
    /// Default value for <see cref="Ingredient.Fix"/>
    /// </summary>
    public const bool DefaultFix = false;

    /// <summary>
    /// Default value for <see cref="Ingredient.FixFormulationConcentration"/>
    /// </summary>
    public const bool DefaultFixFormulationConcentration = false;

    /// <summary>
    /// Default value for <see cref="Ingredient.UseLeftoverAsColorant"/>
    /// </summary>
    public const bool DefaultUseLeftoverAsColorant = false;

    /// <summary>
    /// Default value for <see cref="Ingredient.LowConcLimit"/>
    /// </summary>
    public const double DefaultLowConcLimit = 0;

    /// <summary>
    /// Default value for <see cref="Ingredient.UpperConcLimit"/>
    /// </summary>
    public const double DefaultUpperConcLimit = 100;

    /// <summary>
    /// Default value for <see cref="Ingredient.FixConc"/>
    /// </summary>
    public const double DefaultFixConc = 0;

    /// <summary>
    /// Default value for <see cref="Ingredient.InStockAmount"/>
    /// </summary>
    public const double DefaultInStockAmount = 0;

    /// <summary>
    /// Default value for <see cref="Ingredient.FormulationConcentration"/>
    /// </summary>
    public const double DefaultFormulationConcentration = 0;

    /// <summary>
    /// Default value for <see cref="Ingredient.PasteConcentration"/>
    /// </summary>
    public const double DefaultPasteConcentration = 0;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.BinderFix"/>
    /// </summary>
    public const double DefaultBinderFix = 0;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.BinderLower"/>
    /// </summary>
    public const double DefaultBinderLower = 0;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.BinderUpper"/>
    /// </summary>
    public const double DefaultBinderUpper = 0;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ColorantsFix"/>
    /// </summary>
    public const double DefaultColorantsFix = 0;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ColorantsLower"/>
    /// </summary>
    public const double DefaultColorantsLower = 0;

    /// <summary>
    /// Default value for <see cref="FormulationParametersBase.ColorantsUpper"/>
    /// </summary>
    public const double DefaultColorantsUpper = 0;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.NumberOfBinderLimits"/>
    /// </summary>
    public const PIGMENT_OPTIMIZATION_MODE DefaultNumberOfBinderLimits = PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.NumberOfColorantLimits"/>
    /// </summary>
    public const PIGMENT_OPTIMIZATION_MODE DefaultNumberOfColorantLimits = PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.EnforceConstraintsInCorrection"/>
    /// </summary>
    public const bool DefaultEnforceConstraintsInCorrection = true;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.MinMaxUnit"/>
    /// </summary>
    public const MIN_MAX_UNIT DefaultMinMaxUnit = MIN_MAX_UNIT.Solids;

    /// <summary>
    /// Default value for <see cref="ISearchForSalableMaterials.UseCurrentSettings"/>
    /// </summary>
    public const bool DefaultUseCurrentSettings = true;

    /// <summary>
    /// Default value for <see cref="Material.ApprovedIngredient"/>
    /// </summary>
    public const bool DefaultApprovedIngredient = true;

    /// <summary>
    /// Default value for <see cref="Filter.MaximumNumberOfSearchResultsFromUi"/>
    /// </summary>
    public const int DefaultMaximumNumberOfSearchResultsFromUi = 100;

    /// <summary>
    /// Maximum number of search results that the UI can present.
    /// </summary>
    public const int AllowedMaximumNumberOfSearchResultsFromUi = 1000;

    /// <summary>
    /// Break down levels below this value (=> midtone spread) will not be accepted for
    /// formulation samples.
    /// </summary>
    public const int MidToneSpreadBreakdownLevel = 50;

    /// <summary>
    /// Default white base spectrum.
    /// </summary>
    public static double[] DEFAULT_WHITEBASE()
    {
      // This fixes the size at 36 points of value 1, independent of DEFAULT_SPECTRUM_DATAPOINTS,
      // which is 31.
      return CreateDefaultSpectrum(1, 36);
    }

    /// <summary>
    /// Factor that converts degrees to radians.
    /// </summary>
    public const double DEG2RAD = Math.PI / 180.0;

    /// <summary>
    /// Default white base spectrum sized by the given spectrum format.
    /// </summary>
    public static double[] DEFAULT_WHITEBASE(Spectrometer.Abstractions.Constants.SpectrumFormat spectrumFormat)
    {
      // The length of the spectrum comes from spectrumFormat.ValuesCount, and every value is 1.
      return DEFAULT_WHITEBASE(spectrumFormat.ValuesCount);
    }

    /// <summary>
    /// Default white base spectrum with wildcard specular type.
    /// </summary>
    public static ReadOnlyColibriSpectrum DefaultWhitebaseReadOnlyColibriSpectrum()
    {
      // The spectrum uses the wildcard specular type, and both correction flags are false, so it
      // is neither strength- nor instrument-corrected.
      return new ReadOnlyColibriSpectrum(DEFAULT_WHITEBASE(), Spectrometer.Abstractions.Constants.SpecularType.Wildcard, false, false);
    }

    /// <summary>
    /// Default white base spectrum with wildcard specular type sized by the given spectrum format.
    /// </summary>
    public static ReadOnlyColibriSpectrum DefaultWhitebaseReadOnlyColibriSpectrum(Spectrometer.Abstractions.Constants.SpectrumFormat spectrumFormat)
    {
      // Like the parameterless version, this uses the wildcard specular type and no corrections,
      // but its length comes from the format.
      return new ReadOnlyColibriSpectrum(DEFAULT_WHITEBASE(spectrumFormat), Spectrometer.Abstractions.Constants.SpecularType.Wildcard, false, false);
    }

    /// <summary>
    /// Default value for a n prefixed spectrum representing the white base spectrum.
    /// </summary>
    public static ReadOnlyColibriSpectrum DefaultWhitebaseReadOnlyColibriSpectrum(int n, Spectrometer.Abstractions.Constants.SpecularType specularType, bool isStrengthCorrected, bool isInstrumentCorrected)
    {
      // This builds an all-ones spectrum of length n with the specular type and correction flags
      // supplied by the caller.
      return new ReadOnlyColibriSpectrum(DEFAULT_WHITEBASE(n), specularType, isStrengthCorrected, isInstrumentCorrected);
    }

    /// <summary>
    /// Default value for a prefixed spectrum representing the white base spectrum.
    /// </summary>
    public static ReadOnlyColibriSpectrum DefaultWhitebaseReadOnlyColibriSpectrum(int n)
    {
      // This keeps the same defaults as the parameterless overload, wildcard specular type and no
      // corrections, but the length is n.
      return DefaultWhitebaseReadOnlyColibriSpectrum(n, Spectrometer.Abstractions.Constants.SpecularType.Wildcard, false, false);
    }

    /// <summary>
    /// Default value for a prefixed spectrum representing the white base spectrum.
    /// </summary>
    public static double[] DEFAULT_WHITEBASE(int n)
    {
      // This is an all-ones array of length n, and its size rules are those of
      // CreateDefaultSpectrum.
      return CreateDefaultSpectrum(1, n);
    }

    /// <summary>
    /// Default black base spectrum.
    /// </summary>
    public static double[] DEFAULT_BLACKBASE()
    {
      // This is 36 points of value 0, the same length as DEFAULT_WHITEBASE().
      return CreateDefaultSpectrum(0, 36);
    }

    /// <summary>
    /// Creates a prefixed spectrum with the same value for each data point.
    /// </summary>
    public static ReadOnlyColibriSpectrum CreateDefaultReadOnlyColibriSpectrum(double initValue, int size)
    {
      // The spectrum uses the wildcard specular type and is marked as neither strength- nor
      // instrument-corrected.
      return new ReadOnlyColibriSpectrum(CreateDefaultSpectrum(initValue, size), Spectrometer.Abstractions.Constants.SpecularType.Wildcard, false, false);
    }

    /// <summary>
    /// Creates a prefixed spectrum with the same value for each data point.
    /// </summary>
    public static double[] CreateDefaultSpectrum(double initValue, int size)
    {
      // A size of zero produces an empty array, and a negative size makes the allocation throw
      // OverflowException.
      double[] value = new double[size];

      // Every data point gets the same value. For example, CreateDefaultSpectrum(1, 3) returns [1,
      // 1, 1].
      for (int i = 0; i < size; i++)
      {
        value[i] = initValue;
      }

      // The array returned is newly allocated, so callers own it and may modify it.
      return value;
    }

    /// <summary>
    /// Creates a prefixed spectrum with a spectrum of random values in the range of [0.0 - 1.0].
    /// </summary>
    public static double[] CreateRandomSpectrum(int size)
    {
      // A new Random is created on every call, using the time-independent seeding of current .NET.
      // Results cannot be reproduced across calls.
      var random = new Random();
      double[] value = new double[size];

      for (int i = 0; i < size; i++)
      {
        // NextDouble returns values from 0.0 inclusive up to but not including 1.0, so the value
        // 1.0 itself never occurs.
        value[i] = random.NextDouble();
      }

      // The array returned is newly allocated, and its length is the requested size.
      return value;
    }

    /// <summary>
    /// Default weighting for the expert system
    /// </summary>
    public static double[] WeightingForSe()
    {
      // A new array is returned on every call, so a caller can change its copy without affecting
      // other callers. It holds ten weights: the first four are 1.0 and the last six are 0.3.
      return
        new[]
        {
          1.0,
          1.0,
          1.0,
          1.0,
          0.3,
          0.3,
          0.3,
          0.3,
          0.3,
          0.3
        };
    }

    /// <summary>
    /// Checks <see cref="IInstrumentData.InstrumentSerialNumber"/> for wildcard <see cref="InstrumentSerialNumberWildcard"/>
    /// </summary>
    public static bool IsInstrumentSerialNumberWildcard(string? InstrumentSerialNumber)
    {
      // Both null and an empty string count as the wildcard. That is broader than
      // InstrumentSerialNumberWildcard, which is only null, so an empty serial number also matches
      // here.
      return string.IsNullOrEmpty(InstrumentSerialNumber);
    }

    /// <summary>
    /// Checks <see cref="Models.SpectralDataAbstract.Aperture"/> for wildcard <see cref="ApertureWildcard"/>
    /// </summary>
    public static bool IsApertureWildcard(string aperture)
    {
      // Both null and an empty string count as the wildcard, even though the declared type of
      // aperture is non-nullable.
      return string.IsNullOrEmpty(aperture);
    }

    /// <summary>
    /// Checks <see cref="Models.SpectralDataAbstract.AngleSequence"/> for wildcard <see cref="AngleSequenceWildcard"/>
    /// </summary>
    public static bool IsAngleSequenceWildcard(int? angleSequence)
    {
      // There are two ways to count as a wildcard. One is equality with AngleSequenceWildcard,
      // which is null unless changed at runtime because it is a mutable static. The other is any
      // negative value. For example, null, -1 and -5 are wildcards, while 0 and 3 are not. If
      // angleSequence is null, the "< 0" comparison is false, so null matches only through the
      // equality test.
      return AngleSequenceWildcard == angleSequence || angleSequence < 0;
    }

    /// <summary>
    /// Constructs the command string after accessing one or more ContextMenu entries for the guids
    /// provided. Aggregates a single string, which may then be passed to a route command chain.
    /// </summary>
    /// <param name="command">The API command inside the <see cref="ContextMenuCommandRoute"/>.</param>
    /// <param name="type">The current page/instance type.</param>
    /// <param name="oids">The OIDs to process.</param>
    /// <returns>The aggregate string of the oids.</returns>
    public static string ContextMenuCommandPath(string command, string type, params Guid[] oids)
    {
      // Every OID is followed by a comma, including the last, so the final path segment ends in
      // ",". For two OIDs it is "g1,g2,", and for none it is empty, giving
      // "main/ContextMenuCommand/{command}/{type}/". Guid.ToString() uses the default "D" format
      // with hyphens and no braces. Passing null for the params array throws inside Select.
      return $"{MainRoute}/{ContextMenuCommandRoute}/{command}/{type}/{string.Join("", oids.Select(o => o.ToString() + ","))}";
    }

    /// <summary>
    /// Identifier used to filter the delta lab group limits
    /// </summary>
    public static readonly Guid DeltaLabGroupLimitIdentifier = Guid.Parse("b02c9b94-7214-406d-a6d8-c6a82844f816");

    /// <summary>
    /// Identifier used to filter the delta lch group limits
    /// </summary>
    public static readonly Guid DeltaLchGroupLimitIdentifier = Guid.Parse("64823c30-04b6-4c40-a65a-c2a25faa132f");

    /// <summary>
    /// Identifier used to filter the delta xyz group limits
    /// </summary>
    public static readonly Guid DeltaXyzGroupLimitIdentifier = Guid.Parse("fec9c78a-1c1e-48bc-a4ef-551e54667029");

    #region Show Metamerism
    /// <summary>
    /// Default value for <see cref="DashboardDefinition.ShowMetamerism1"/>
    /// </summary>
    public const bool DefaultShowMetamerism1 = true;

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.ShowMetamerism2"/>
    /// </summary>
    public const bool DefaultShowMetamerism2 = true;

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.ShowMetamerism3"/>
    /// </summary>
    public const bool DefaultShowMetamerism3 = false;

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.ShowFlopIndex"/>
    /// </summary>
    public const bool DefaultShowFlopIndex = false;
    #endregion

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.DefaultMetamerismIndexIlluminant1"/>
    /// </summary>
    public static readonly StdIlluminant DefaultMetamerismIndexIlluminant1 = StdIlluminant.A;

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.DefaultMetamerismIndexIlluminant2"/>
    /// </summary>
    public static readonly StdIlluminant DefaultMetamerismIndexIlluminant2 = StdIlluminant.F11;

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.DefaultMetamerismIndexIlluminant3"/>
    /// </summary>
    public static readonly StdIlluminant DefaultMetamerismIndexIlluminant3 = StdIlluminant.D50;

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.DefaultColorInconstancyIlluminant"/>
    /// </summary>
    public static readonly StdIlluminant DefaultColorInconstancyIlluminant = StdIlluminant.A;

    /// <summary>
    /// Default value for <see cref="DashboardDefinition.DefaultIsBinderAndWhiteCombined"/>
    /// </summary>
    public const bool DefaultIsBinderAndWhiteCombined = false;

    /// <summary>
    /// Default value for <see cref="Sample.ColorDepthLevel"/>
    /// </summary>
    public static readonly ColorDepthLevel DefaultColorDepthLevel = ColorDepthLevel.AUTO;

    /// <summary>
    /// Default value for <see cref="CorrectionParameters.ShowProductCode"/>
    /// </summary>
    public const bool DefaultShowProductCode = false;

    /// <summary>
    /// The default fulltone id value. This means it is not set.
    /// </summary>
    public const int UndefinedFulltoneId = -1;

    /// <summary>
    /// Default gridster size.
    /// </summary>
    public const int ColorQualityReportTemplateGridsterSize = 24;

    /// <summary>
    /// Color quality gridster defaults.
    /// </summary>
    public static class ColorQualityGridsterDefault
    {
      /// <summary>
      /// Max row count.
      /// </summary>
      public const int MaxItemRows = 24;

      /// <summary>
      /// Max column count.
      /// </summary>
      public const int MaxItemCols = 24;

      /// <summary>
      /// Fixed row height.
      /// </summary>
      public const int FixedRowHeight = 50;

      /// <summary>
      /// Fixed column width.
      /// </summary>
      public const int FixedColWidth = 50;
    }

    /// <summary>
    /// Value used to set the all condition selected marker in a selected condition select dialog.
    /// </summary>
    public static readonly Guid AllConditionsSelectedMarkerOid = new("024f391c-2e80-417e-9ba0-8df0af642710");
  }

  /// <summary>
  /// Database connection types and whether they use a trusted connection.
  /// </summary>
  public class DatabaseConnectionTypeSafe
  {
    /// <summary>
    /// Registry filled by the private constructor as each static instance is created. It must be
    /// declared before WindowsAuthentication and SqlServerAuthentication: static field initializers
    /// run in textual order, so if it came later it would still be null when the constructor calls
    /// Add.
    /// </summary>
    private static readonly Dictionary<DATABASE_CONNECTION_TYPE, DatabaseConnectionTypeSafe> Dictionary = new Dictionary<DATABASE_CONNECTION_TYPE, DatabaseConnectionTypeSafe>();

    /// <summary>
    /// Windows authentication
    /// </summary>
    public static readonly DatabaseConnectionTypeSafe WindowsAuthentication =
      new DatabaseConnectionTypeSafe(DATABASE_CONNECTION_TYPE.WINDOWS_AUTHENTICATION, true);

    /// <summary>
    /// SQL Server authentication
    /// </summary>
    public static readonly DatabaseConnectionTypeSafe SqlServerAuthentication =
      new DatabaseConnectionTypeSafe(DATABASE_CONNECTION_TYPE.SQL_SERVER_AUTHENTICATION, false);

    /// <summary>
    /// The constructor is private, so the only instances are the two static fields of this class,
    /// and the registry holds exactly those.
    /// </summary>
    private DatabaseConnectionTypeSafe(DATABASE_CONNECTION_TYPE typeEnum, bool isTrustedSqlConnection)
    {
      TypeEnum = typeEnum;
      IsTrustedSqlConnection = isTrustedSqlConnection;
      // Each instance registers itself under its enum value, so FromEnumOrDefault can find it.
      // Building a second instance with an already registered enum value would make Dictionary.Add
      // throw an ArgumentException during static initialization.
      Dictionary.Add(TypeEnum, this);
    }

    /// <summary>
    /// The connection type
    /// </summary>
    public DATABASE_CONNECTION_TYPE TypeEnum
    {
      get;
    }

    /// <summary>
    /// Whether the connection is trusted
    /// </summary>
    public bool IsTrustedSqlConnection
    {
      get;
    }

    /// <inheritdoc/>
    public override string ToString() => $"{TypeEnum}|{(IsTrustedSqlConnection ? "is trusted" : "not trusted")}";

    /// <summary>
    /// Returns the instance for a given enum
    /// </summary>
    /// <returns>A non null instance</returns>
    public static DatabaseConnectionTypeSafe FromEnumOrDefault(DATABASE_CONNECTION_TYPE? enumType)
    {
      // A null connection type is treated the same as an unregistered one and yields Default().
      if (enumType.HasValue)
      {
        // This calls the non-nullable overload, so the lookup and its fallback are defined in one
        // place.
        return FromEnumOrDefault(enumType.Value);
      }

      // A missing value falls back to Windows authentication.
      return Default();
    }

    /// <summary>
    /// Returns the instance for a given enum
    /// </summary>
    /// <returns>A non null instance</returns>
    public static DatabaseConnectionTypeSafe FromEnumOrDefault(DATABASE_CONNECTION_TYPE enumType)
    {
      // An enum value with no registered instance, including a numeric value cast into the enum,
      // falls back to Default() instead of throwing. Callers therefore always receive a non-null
      // instance.
      if (!Dictionary.TryGetValue(enumType, out var typeSafe))
        return Default();

      return typeSafe;
    }

    /// <summary>
    /// Returns the instance for a isTrusted-settings
    /// </summary>
    /// <returns>A non null instance</returns>
    public static DatabaseConnectionTypeSafe FromIsTrusted(bool isTrustedSqlConnection)
    {
      // Only two instances exist, so the trust flag alone identifies one. False maps to SQL Server
      // authentication and true maps to Windows authentication.
      if (!isTrustedSqlConnection)
        return SqlServerAuthentication;

      return WindowsAuthentication;
    }

    /// <summary>
    /// Returns the default type
    /// </summary>
    /// <returns>A non null instance</returns>
    public static DatabaseConnectionTypeSafe Default() => WindowsAuthentication;
  }

  /// <summary>
  /// Constants for spectrum conditions.
  /// </summary>
  public class SPECTRUM_CONDITIONS
  {
    /// <summary>
    /// This public constructor lets the class be instantiated, but its only member is static.
    /// </summary>
    public SPECTRUM_CONDITIONS()
    {

    }

    /// <summary>
    /// Value used to search for artificial spectra
    /// </summary>
    public static readonly string ARTIFICIAL_SPECTRUM = "{90AF26FC-8092-4336-8997-07B4A80A33C1}";
  }
}
