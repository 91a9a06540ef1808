/*
 * Declares a factory for ColorQuality aggregates in fixed shapes, plus helpers that extend an
 * aggregate the caller already holds with conditions, target limits, job limits and sequences.
 * Every printing variant takes a PrintSubstrateEnum and a PrintingModulationEnum. Most prepared
 * industrial variants take a nullable SeSampleKind. Every method taking a recipe Oid is
 * asynchronous and also takes a CancellationToken. The Add and Prepare helpers take an existing
 * aggregate or JobCondition, so they follow a call to one of the Get methods.
 */
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.PrintingModulation;
using static Selratia.Domain.Constants.PrintSubstrate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Factory-Interface für ColorQuality-Testobjekte.
/// </summary>
public interface IColorQualityTestObjects
{
   /// <summary>
   /// Takes no arguments, so its result cannot vary by input; the WithCorrection method below is
   /// the matching empty-target form.
   /// </summary>
   ColorQuality GetColorQualityCmykWithEmptyTarget();

   ColorQuality GetColorQualityCmykWithCorrectionWithEmptyTarget();

   /// <summary>
   /// Substrate and modulation are the only inputs here, and the same pair drives each printing
   /// variant that follows, so one print setup can be compared across variants.
   /// </summary>
   ColorQuality GetPreparedColorQualityCmyk48( PrintSubstrateEnum printSubstrate,
                                               PrintingModulationEnum printingModulation );

   ColorQuality GetPreparedColorQualityCmyk48WithMeasurements( PrintSubstrateEnum printSubstrate,
                                                               PrintingModulationEnum printingModulation );

   /// <summary>
   /// Asynchronous because it also takes a recipe Oid; the CancellationToken has no default, so
   /// callers must pass one explicitly.
   /// </summary>
   Task<ColorQuality> GetPreparedColorQualityCmykWithCorrection48WithMeasurementsAsync( Guid recipeOid,
                                                                                        PrintSubstrateEnum printSubstrate,
                                                                                        PrintingModulationEnum printingModulation,
                                                                                        CancellationToken ct );

   /// <summary>
   /// Parameter order matches the correction variant above: recipe Oid first, then the two print
   /// enums, then the token last.
   /// </summary>
   Task<ColorQuality> GetPreparedColorQualityCmyk48WithCorrectionAndPredictionWithMeasurementsAsync(
      Guid recipeOid,
      PrintSubstrateEnum printSubstrate,
      PrintingModulationEnum printingModulation,
      CancellationToken ct );

   ColorQuality GetPreparedColorQualityCmykWithCorrection24WithMeasurements( PrintSubstrateEnum printSubstrate,
                                                                             PrintingModulationEnum printingModulation );

   ColorQuality GetPreparedColorQualityCmyk24WithMeasurements( PrintSubstrateEnum printSubstrate,
                                                               PrintingModulationEnum printingModulation );

   ColorQuality GetPreparedColorQualityCmyk24( PrintSubstrateEnum printSubstrate,
                                               PrintingModulationEnum printingModulation );

   ColorQuality GetPreparedColorQualityPrint336( PrintSubstrateEnum printSubstrate,
                                                 PrintingModulationEnum printingModulation );

   Task<ColorQuality> GetPreparedColorQualityPrintWithCorrection336Async( Guid recipeOid,
                                                                          PrintSubstrateEnum printSubstrate,
                                                                          PrintingModulationEnum printingModulation,
                                                                          CancellationToken ct );

   /// <summary>
   /// Takes no arguments, unlike most other prepared industrial variants, which accept a nullable
   /// SeSampleKind.
   /// </summary>
   ColorQuality GetPreparedColorQualityIndustrialWithCorrection2Targets();

   /// <summary>
   /// The only asynchronous member without a recipe Oid; its token defaults, so it can be awaited
   /// with no arguments.
   /// </summary>
   Task<ColorQuality> GetColorQualityIndustrialWithRecipeAsync( CancellationToken ct = default );

   ColorQuality GetPreparedColorQualitySingleMultiWithCorrection2Targets();

   ColorQuality GetPreparedColorQualitySingleMulti2Targets();

   ColorQuality GetPreparedColorQualitySingleMulti2TargetsWithMeasurements();

   ColorQuality GetPreparedColorQualitySingleMultiWithoutMeasurement();

   ColorQuality GetPreparedColorQualitySingleMulti();

   /// <summary>
   /// The only single-multi variant with a SpecularGeometryType parameter, so callers can choose
   /// the geometry.
   /// </summary>
   ColorQuality GetPreparedColorQualitySingleMultiForGeometry(
      SpecularGeometryType specularGeometryType );

   /// <summary>
   /// Both the recipe Oid and the token are required here; neither has a default.
   /// </summary>
   Task<ColorQuality> GetPreparedColorQualitySingleMultiWithCorrectionAsync( Guid recipeOid,
                                                                              CancellationToken ct );

   Task<ColorQuality> GetPreparedColorQualitySingleMultiWithCorrectionAndPredictionAsync(
      Guid recipeOid,
      CancellationToken ct );

   /// <summary>
   /// Neither this nor the empty-target variant below takes parameters.
   /// </summary>
   ColorQuality GetEmptyColorQualityIndustrial();

   ColorQuality GetColorQualityIndustrialWithEmptyTarget();

   /// <summary>
   /// The SeSampleKind is nullable, so null is a valid argument for this and each industrial
   /// variant that takes it.
   /// </summary>
   ColorQuality GetPreparedColorQualityIndustrial( SeSampleKind? kubelkaMunkTransform );

   ColorQuality GetPreparedColorQualityIndustrialWithTwoTargets( SeSampleKind? kubelkaMunkTransform );

   ColorQuality GetPreparedColorQualityIndustrialWithMeasurements( SeSampleKind? kubelkaMunkTransform );
   /// <summary>
   /// The limit identifiers arrive as a read-only collection, the same type
   /// AddTargetLimitsToAllTargetsOf accepts; an empty collection is valid by type.
   /// </summary>
   ColorQuality GetPreparedColorQualityIndustrialWithMeasurementsAndTargetLimits(
      SeSampleKind? kubelkaMunkTransform,
      IReadOnlyCollection<LimitIdentifier> limitIdentifiersForTarget );

   ColorQuality GetPreparedColorQualityIndustrial2Targets( SeSampleKind? kubelkaMunkTransform );

   ColorQuality GetPreparedColorQualityIndustrialOverWhiteOverBlack2Targets(
      SeSampleKind? kubelkaMunkTransform );

   ColorQuality GetPreparedColorQualityIndustrialOverWhiteOverBlack2TargetsWithMeasurements(
      SeSampleKind? kubelkaMunkTransform );

   /// <summary>
   /// The only industrial variant taking both a SpecularGeometryType and a SeSampleKind, with the
   /// geometry first.
   /// </summary>
   ColorQuality GetPreparedColorQualityIndustrial2TargetsWithMeasurements(
      SpecularGeometryType specularGeometryType,
      SeSampleKind? kubelkaMunkTransform );

   /// <summary>
   /// Creates a <see cref="ColorQuality" /> instance with only custom spectra.
   /// </summary>
   ColorQuality GetPreparedColorQualityWithCustomSpectra( double[][] standardSpectra,
                                                          double[][] sampleSpectra,
                                                          SpecularGeometryType specularGeometryType,
                                                          SeSampleKind? seSampleKind,
                                                          bool? applySaunderson );

   /// <summary>
   /// The job-shaped variants take no parameters; the Cqp80 form below otherwise shares its name
   /// with the one before it.
   /// </summary>
   ColorQuality GetColorQualityJobWithOneMissingSubstrate();

   ColorQuality GetColorQualityJobWithProcessColorsAndSpotColorsWithBreakdowns();

   ColorQuality GetCqp80ColorQualityJobWithProcessColorsAndSpotColorsWithBreakdowns();

   /// <summary>
   /// Takes an aggregate the caller already holds and returns nothing, so it must be called after a
   /// Get method supplies that aggregate.
   /// </summary>
   void PreparePrintJobLayoutSettings( ColorQuality colorQuality );
   void AddD50TenDegreeFortyFiveZeroConditionTo( ColorQuality colorQuality );
   /// <summary>
   /// Unlike the other Add helpers, it returns the new JobCondition, which can then be passed to
   /// AddTargetLimitTo or AddJobLimitToJobConditionOf; the name may be null.
   /// </summary>
   JobCondition AddConditionTo( ColorQuality colorQuality,
                                StdIlluminant illuminant,
                                StdObserver observer,
                                SpecularGeometryType specularGeometryType,
                                string? name );
   /// <summary>
   /// Works on the default condition, whereas AddTargetLimitTo needs an explicit condition and a
   /// JobLimitTemplate, such as one from GetDefaultJobLimitTemplate.
   /// </summary>
   void AddTargetLimitToDefaultCondition( ColorQuality colorQuality,
                                          LimitIdentifier limitIdentifier,
                                          JobMeasurement targetMeasurement );
   void AddTargetLimitTo( JobCondition condition,
                          LimitIdentifier limitIdentifier,
                          JobLimitTemplate settingsLimitTemplate,
                          JobMeasurement targetMeasurement );
   /// <summary>
   /// Singular form; the plural overload below takes a read-only collection of identifiers instead
   /// of one.
   /// </summary>
   void AddTargetLimitToAllTargetsOf( ColorQuality colorQuality, LimitIdentifier limitIdentifier );

   void AddTargetLimitsToAllTargetsOf( ColorQuality colorQuality,
                                       IReadOnlyCollection<LimitIdentifier> limitIdentifiers );

   /// <summary>
   /// Fügt eine neuen Sequence hinzu.
   /// Der letzte Spektralfaktor wird auf den (den vor-vorletzten) Spektralfaktor gesetzt.
   /// </summary>
   JobSequence AddSequenceWithSpectrumFactorAppliedOnLastSequence( ColorQuality colorQuality,
                                                                   double factor );

   /// <summary>
   /// The job-limit helpers mirror the target-limit ones but take a JobLimitGroupType in place of a
   /// target JobMeasurement.
   /// </summary>
   void AddJobLimitsToDefaultConditionOf( ColorQuality colorQuality,
                                          IReadOnlyCollection<LimitIdentifier> limitIdentifiers,
                                          JobLimitGroupType groupType );

   void AddJobLimitToDefaultConditionOf( ColorQuality colorQuality,
                                         LimitIdentifier limitIdentifier,
                                         JobLimitGroupType groupType );

   void AddJobLimitToJobConditionOf( JobCondition condition,
                                     LimitIdentifier limitIdentifier,
                                     JobLimitTemplate jobLimitTemplate,
                                     JobLimitGroupType groupType );

   /// <summary>
   /// These parameterless getters return default settings objects that can be fed back into the
   /// helpers above, such as the template for AddJobLimitToJobConditionOf.
   /// </summary>
   Property GetAStringCustomProperty();

   JobAttributeSettings GetDefaultJobAttributeSettings();

   Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility.JobVisibilitySettings GetDefaultJobVisibilitySettings();

   JobLimitTemplate GetDefaultJobLimitTemplate();
}
