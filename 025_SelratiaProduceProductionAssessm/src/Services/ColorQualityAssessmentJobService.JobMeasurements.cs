/*
 * Turns assessment measurements into color-quality job measurements and writes job targets,
 * substrates and measurement sequences into a ColorQuality entity, which is then saved.
 * AddSequenceInColorQualityAsync loads the entity, and its core method finds the target
 * measurement, empties or creates the job sequence, and builds the physical measurement through
 * CreateJobMeasurement and CreateJobMeasurementDataSingle. For correction jobs the core method
 * also attaches a recipe derived from the target's recipe.
 * AddJobTargetAndSubstrateInColorQualityAsync resolves a template for correction jobs, builds the
 * substrate and target recipe, adds the target measurement and custom properties, merges
 * tolerances and saves. Formulation and calculation parameters are converted to service models,
 * changed by correctionOptionsService and converted back onto the recipe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
  /// <summary>
  /// Picks one of four factory methods from two inputs: the geometry of the target condition and
  /// the kind of spectra in the measurement. Over-white-and-black data with d8 SCI/SCE needs two
  /// spectra per list. Other over-black geometries need one over-white spectrum. White-only SCI/SCE
  /// needs two spectra. Every other case takes a single spectrum.
  /// </summary>
  private AbstractJobMeasurementData CreateJobMeasurementDataSingle(
    IFactsCondition targetSpectrumCondition,
    IAssessmentMeasurement measurement)
  {
    // Any measurement without over-white spectral data is rejected before the geometry is looked
    // at.
    if (measurement.SpectralData is not IAssessmentSpectralDataOverWhite spectralData)
    {
      throw new Exception("No spectral data");
    }

    var geometryType = targetSpectrumCondition.GeometryType();
    // Wildcard geometry is rejected, and so is D8 with an Na specular type; the cast to
    // ISpecularCondition is only reached in the condition when the geometry is D8.
    if (geometryType == GeometryType.Wildcard ||
        (geometryType == GeometryType.GEOMETRY_D8 && ((ISpecularCondition)targetSpectrumCondition).SpecularTypeEnum == ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na))
    {
      throw new ArgumentException($"Geometry {geometryType}|{((ISpecularCondition)targetSpectrumCondition).SpecularTypeEnum} is not supported for facts condition.");
    }

    // if the white, black spectra are used, prefer this over white only
    if (spectralData is IAssessmentSpectralDataOverWhiteAndOverBlack contentWhiteBlack)
    {
      var contentSpectraOverWhite = contentWhiteBlack.SpectraOverWhite;
      var contentSpectraOverBlack = contentWhiteBlack.SpectraOverBlack;

      // The facts condition comes from the over-white condition alone, and the over-black spectra
      // are passed under that same condition.
      IAssessmentFactsCondition conditionContentWhiteBlack = contentWhiteBlack.ConditionOverWhite;
      var contentFactsCondition = CreateFactsCondition(conditionContentWhiteBlack);

      if (geometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
      {
        // Both lists must hold exactly two spectra. Index 0 of the white and black lists is passed
        // as one pair and index 1 as the other, so both lists must be in the same order.
        if (contentSpectraOverWhite.Count != 2 || contentSpectraOverBlack.Count != 2)
        {
          logger.Error("The geometry 'd8 SCI SCE' needs two spectra: SCI and SCE, but the current measurement does not fulfill this requirement.");
          throw new IncompatibleSpectrumCountException();
        }

        // Each spectrum is converted element by element to a double array, and the instrument
        // details come from the measurement's own condition rather than the target's.
        return jobMeasurementDataFactory.CreateSciSceOverBlack([.. contentSpectraOverWhite.ElementAt(0).Select(x => (double)x)],
          [.. contentSpectraOverBlack.ElementAt(0).Select(x => (double)x)],
          [.. contentSpectraOverWhite.ElementAt(1).Select(x => (double)x)],
          [.. contentSpectraOverBlack.ElementAt(1).Select(x => (double)x)],
          ColorQualitySpectrumOriginType.Wildcard,
          contentFactsCondition.InstrumentType(), contentFactsCondition.InstrumentSerialNumber,
          contentFactsCondition.Aperture,
          contentFactsCondition.ColorQualityFilterType,
          contentWhiteBlack.Gloss60, contentWhiteBlack.SurfaceTemperature, contentWhiteBlack.AmbientTemperature,
          contentFactsCondition.BandpassCorrectedState
        );
      }

      // Only the over-white count is checked here; if the over-black list does not hold exactly
      // one spectrum, Single() below throws InvalidOperationException.
      if (contentSpectraOverWhite.Count != 1)
      {
        logger.ErrorFormat("The geometry '{0}' needs one spectrum, but the current measurement does not fulfill this requirement.", geometryType);
        throw new IncompatibleSpectrumCountException();
      }

      return jobMeasurementDataFactory.CreateOverBlack(
        [.. contentSpectraOverWhite.Single().Select(x => (double)x)],
        [.. contentSpectraOverBlack.Single().Select(x => (double)x)],
        contentFactsCondition, ColorQualitySpectrumOriginType.Wildcard, contentWhiteBlack.Gloss60, contentWhiteBlack.SurfaceTemperature, contentWhiteBlack.AmbientTemperature
      );
    }

    IAssessmentFactsCondition condition = spectralData.ConditionOverWhite;
    var factsCondition = CreateFactsCondition(condition);

    // White-only path: a wrong spectrum count here throws FilterMismatchException, whereas the
    // over-black path throws IncompatibleSpectrumCountException.
    if (geometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
    {
      if (spectralData.SpectraOverWhite.Count != 2)
      {
        logger.Error("The geometry 'd8 SCI SCE' needs two spectra: SCI and SCE, but the current measurement does not fulfill this requirement.");
        throw new FilterMismatchException(targetSpectrumCondition, factsCondition);
      }

      var contentSpectra = spectralData.SpectraOverWhite;
      return jobMeasurementDataFactory.CreateSciSce(
        [.. contentSpectra.ElementAt(0).Select(x => (double)x)], [.. contentSpectra.ElementAt(1).Select(x => (double)x)],
        ColorQualitySpectrumOriginType.Wildcard,
        factsCondition.InstrumentType(), factsCondition.InstrumentSerialNumber, factsCondition.Aperture,
        factsCondition.ColorQualityFilterType,
        spectralData.Gloss60, spectralData.SurfaceTemperature, spectralData.AmbientTemperature, factsCondition.BandpassCorrectedState
      );
    }

    // A count of zero passes this check, but Single() below then throws InvalidOperationException;
    // a count of three with a D8 geometry is rejected here.
    if (spectralData.SpectraOverWhite.Count > 1)
    {
      logger.ErrorFormat("The geometry '{0}' with '{1}' spectral values is not supported.", geometryType.Code, spectralData.SpectraOverWhite.Count);
      throw new FilterMismatchException(targetSpectrumCondition, factsCondition);
    }

    return jobMeasurementDataFactory.CreateSingle(
      [.. spectralData.SpectraOverWhite.Single().Select(x => (double)x)],
      factsCondition,
      ColorQualitySpectrumOriginType.Wildcard,
      spectralData.Gloss60,
      spectralData.SurfaceTemperature,
      spectralData.AmbientTemperature
    );
  }

  /// <summary>
  /// Builds the measurement-side condition from the assessment condition. FromIdOrDefault returns a
  /// default instrument type for an unknown id, null serial numbers and apertures become empty
  /// strings, and spectrumFormat is a class field. The bandpass state is converted to the
  /// spectrometer form first and then to the color-quality form.
  /// </summary>
  private ProductionAssessmentFactsCondition CreateFactsCondition(IAssessmentFactsCondition condition)
  {
    var instrumentType = InstrumentType.FromIdOrDefault(
      condition.InstrumentType);

    var filterType = filterMapper.MapFilterTypeCombined(condition.FilterType);
    return new ProductionAssessmentFactsCondition(
      geometryMapper.MapGeometryType(condition.GeometryType),
      instrumentType,
      condition.InstrumentSerialNumber ?? "",
      filterType,
      condition.Aperture ?? "",
      spectrumFormat,
      condition.BandpassCorrectedState.ConvertToSpectrometer().ConvertToColorQuality()
    );
  }

  /// <summary>
  /// Only delegates to the internal service; both AddSequenceInColorQualityAsync and
  /// AddJobTargetAndSubstrateInColorQualityAsync (when nothing is preloaded) load the entity
  /// through it.
  /// </summary>
  public Task<ColorQuality> GetEntityInternalAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
  {
    return colorQualityAssessmentJobInternalService.GetEntityInternalAsync(identifier, ct);
  }

  /// <summary>
  /// Throws ArgumentNullException on a null condition before any spectra are read. The identifier
  /// becomes both the color standard name and the measurement name, and the custom-property
  /// dictionary starts empty.
  /// </summary>
  private JobMeasurement CreateJobMeasurement(MeasurementClassification measurementClassification,
    IFactsCondition targetCondition, double? thicknessInMm, string identifier, int jobMeasurementId,
    IAssessmentMeasurement measurement)
  {
    ArgumentNullException.ThrowIfNull(targetCondition);

    var jobMeasurementData = this.CreateJobMeasurementDataSingle(targetCondition, measurement);

    var jobMeasurement = jobMeasurementFactory.Create(
      jobMeasurementData,
      null,
      thicknessInMm,
      null,
      measurementClassification,
      new ColorStandard { Name = identifier },
      jobMeasurementId,
      null,
      null,
      null,
      null,
      null,
      null,
      new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(),
      null
    );
    jobMeasurement.Name = identifier;

    return jobMeasurement;
  }

  private async Task<ColorQuality> AddSequenceInColorQualityAsync(IAssessmentJobBase assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct = default)
  {
    var assessmentIdentifier = assessmentJobWithTarget.Identifier;
    // Always loads a fresh entity; the core method mutates and saves this instance.
    var preloadedColorQuality = await this.GetEntityInternalAsync(assessmentIdentifier, ct);
    return await this.AddSequenceInColorQualityCoreAsync(preloadedColorQuality, assessmentJobWithTarget, physical, ct);
  }

  private async Task<ColorQuality> AddSequenceInColorQualityCoreAsync(ColorQuality colorQuality, IAssessmentJobBase assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct = default)
  {
    var assessmentIdentifier = assessmentJobWithTarget.Identifier;
    // The target is taken from whichever of the two target-bearing job interfaces the job
    // implements, and any other job kind throws NotSupportedException.
    var target = (assessmentJobWithTarget as IAssessmentJobWithTarget)?.Target ??
      (assessmentJobWithTarget as IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)?.Target ??
      throw new NotSupportedException();

    var targetMeasurement = this.colorQualityAccessor.FindTargetMeasurementOrDefault(colorQuality, target.Properties.TargetId) ?? throw new Exception("Could not find target on job '" + assessmentIdentifier.ToDisplayString() + "'.");

    // An existing sequence is reused with all its measurements deleted, so repeated calls replace
    // the physical measurement rather than adding more.
    var jobSequence = this.colorQualityAccessor.TryGetJobSequence(colorQuality, assessmentIdentifier);
    jobSequence?.Measurements.DeleteAllItems();

    if (jobSequence == null)
    {
      jobSequence =
        this.colorQualityAccessor.AddNewJobSequence(colorQuality);
    }

    // For correction jobs a zero physical thickness falls back to the target's thickness (see
    // GetSampleThicknessFromPhysicalOrTarget).
    var sampleThickness = GetSampleThicknessFromPhysicalOrTarget(colorQuality, target, physical);

    // The target's measurement data serves as the target condition, so the physical measurement
    // must match the target's geometry and spectrum count rules.
    var targetJobMeasurementAbstract = targetMeasurement.GetDataAs<AbstractJobMeasurementData>();
    if (targetJobMeasurementAbstract == null)
    {
      throw new NullReferenceException("AbstractJobMeasurementData is null for measurement '" + targetMeasurement.Name + "'.");
    }

    // The physical measurement is named after the sample id and reuses the target measurement's
    // Id.
    var jobMeasurementPhysical = CreateJobMeasurement(MeasurementClassification.Physical, targetJobMeasurementAbstract,
      sampleThickness, assessmentIdentifier.SampleId, targetMeasurement.Id, physical.Measurement);

    // A physical recipe is built only for correction jobs whose target carries a recipe; otherwise
    // the measurement has none.
    if (colorQuality.JobType.IsCorrection && targetMeasurement.MeasurementRecipe != null)
    {
      var jobMeasurementRecipePhysical = await this.CreateJobMeasurementRecipePhysicalAsync(assessmentJobWithTarget, physical, targetMeasurement.MeasurementRecipe, ct);
      jobMeasurementPhysical.SetJobMeasurementRecipe(jobMeasurementRecipePhysical);
    }

    jobSequence.AddMeasurement(jobMeasurementPhysical, colorQuality.DefaultCondition);
    // Clear context needs to be executed, because new measurement recipe was created.
    colorQuality.ClearAttributeContexts();
    // Needed to call update positions.
    colorQuality.DeleteEvaluations();

    // The same instance that was passed in is saved and returned.
    await this.colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);

    return colorQuality;
  }

  /// <summary>
  /// Example: in a correction job with a physical thickness of 0.0 and a target thickness of 0.05,
  /// the result is 0.05. A non-correction job keeps 0.0. A null physical thickness compares false
  /// against Epsilon, so it stays null.
  /// </summary>
  private static double? GetSampleThicknessFromPhysicalOrTarget(ColorQuality colorQuality, IAssessmentTarget target, IAssessmentPhysical physical)
  {
    double? sampleThickness;
    sampleThickness = physical.Properties.ThicknessInMm;

    if (colorQuality.JobType.IsCorrection && physical.Properties.ThicknessInMm < double.Epsilon)
    {
      sampleThickness = target.Properties.ThicknessInMm;
    }

    return sampleThickness;
  }

  private async Task<JobMeasurementRecipe> CreateJobMeasurementRecipePhysicalAsync(
    IAssessmentJobBase assessmentJobWithTarget, IAssessmentPhysical physical, JobMeasurementRecipe
      jobMeasurementRecipeTarget, CancellationToken ct = default)
  {
    // The colorant set is found by the target recipe's oid; the amount type depends on the
    // recipe's ink display type and on whether that set is an ink-industry set.
    var colorantSet = await this.colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(
      jobMeasurementRecipeTarget.ColorantSetOid, ct);

    var amountType = AmountType.GetAmountType(ResultMapper.ToINK_DISPLAY_TYPE(jobMeasurementRecipeTarget.FormulationParameters.InkDisplayType), colorantSet.IsInkIndustry());

    // Components sent with the physical sample win. With zero components, the target recipe's
    // ingredients are reused, with their amounts expressed in the chosen amount type.
    IAssessmentRecipeComponents recipeComponents =
      physical.RecipeComponents.Components.Count != 0
        ? physical.RecipeComponents
        : CreateRecipeComponents(jobMeasurementRecipeTarget, amountType);

    var ingredients =
      this.ingredientMapper.CreateJobRecipeIngredients(recipeComponents.Components,
        colorantSet,
        SampleMapper.ToFormulationParameters(jobMeasurementRecipeTarget.FormulationParameters));

    // The physical recipe is created from the target recipe through the factory, and then its
    // options and ingredients are overwritten below.
    var jobRecipePhysical = this.jobMeasurementRecipeFactory.Create(jobMeasurementRecipeTarget);

    var properties = assessmentJobWithTarget.Properties;
    var calculationOptions =
      this.correctionOptionsService.GetCorrectionOptions(properties.CorrectionOptions,
        jobRecipePhysical.FormulationParameters);
    // Passing default gives a null BatchCorrectionMode, so SetCorrectionOptions leaves
    // BatchCalculationMode as the options service set it.
    SetCorrectionOptions(jobRecipePhysical, calculationOptions, default);
    // The ingredients are cleared first so that the recipe ends up holding only the newly mapped
    // ingredients.
    jobRecipePhysical.Ingredients.ClearIKnowWhatIAmDoing();
    jobRecipePhysical.AddIngredients(ingredients);

    return jobRecipePhysical;
  }

  /// <summary>
  /// Produces one component per target ingredient. Each keeps the ingredient's product code,
  /// sequence and name, gets its amount read in the given amount type's unit, and has its color
  /// preview converted.
  /// </summary>
  private AssessmentRecipeComponents CreateRecipeComponents(JobMeasurementRecipe jobMeasurementRecipeTarget, AmountType amountType)
  {
    return new AssessmentRecipeComponents(jobMeasurementRecipeTarget.Ingredients.Select(i =>
    {
      return new AssessmentRecipeComponent(i.ProductCode, i.GetAmount(amountType.Enum), CreateAssessmentColorPreview(i.ColorPreview), i.Sequence, i.IngredientName);
    }));
  }

  private async Task<ColorQuality> AddJobTargetAndSubstrateInColorQualityAsync(ColorQuality? preloadedColorQuality,
    IAssessmentJobBase job, IAssessmentRequest originalRequest,
    IAssessmentTarget target, CancellationToken ct = default)
  {
    ArgumentNullException.ThrowIfNull(job);
    ArgumentNullException.ThrowIfNull(target);

    // A preloaded entity is used when given; otherwise it is loaded through the internal service.
    var colorQuality = preloadedColorQuality ?? await this.GetEntityInternalAsync(job.Identifier, ct).ConfigureAwait(false);
    JobSubstrate? jobSubstrate = null;
    JobMeasurementRecipe? targetJobMeasurementRecipe = null;
    var thicknessInMm = originalRequest.PhysicalSample.SampleThicknessInMm;

    var templateSelector = originalRequest.TemplateSelection;
    // A template selector counts as provided when the template oid is not Guid.Empty or the
    // business id is not blank.
    var ccAppProvidedTemplateSelector =
      templateSelector.ProductTemplateOid != Guid.Empty ||
      !string.IsNullOrWhiteSpace(templateSelector.ColorMatchTemplateBusinessId);
    if (ccAppProvidedTemplateSelector && !colorQuality.JobType.IsCorrection)
    {
      // set on a non-correction job: log and ignore so the request data stays diagnosable.
      this.logger.WarnFormat(
        "Template selector was provided for non-correction job '{0}' — it has no effect for this job type.",
        job.Identifier.ToDisplayString());
    }

    if (colorQuality.JobType.IsCorrection && ccAppProvidedTemplateSelector)
    {
      // Correction job with a selector: the template supplies the substrate, the colorant set and
      // the target recipe.
      var colormatchTemplate = await colormatchTemplateService.ResolveAsync(
        templateSelector.ProductTemplateOid,
        templateSelector.ColorMatchTemplateBusinessId,
        ct).ConfigureAwait(false);

      jobSubstrate = CreateJobSubstrate(colormatchTemplate, colorQuality);

      // GetValueOrDefault passes Guid.Empty when the template has no colorant set oid.
      var colorantSetIncludingUnfinishedCalibration = await
        this.colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(
          colormatchTemplate.ColorantSetOid.GetValueOrDefault(), ct);

      targetJobMeasurementRecipe = CreateTargetJobMeasurementRecipe(originalRequest, colorantSetIncludingUnfinishedCalibration, colormatchTemplate);

      // Order matters: correction options from the job properties are applied first, then
      // calculation options from the request, and only then is the over-black flag computed from
      // the resulting recipe.
      SetCorrectionOptions(targetJobMeasurementRecipe, job.Properties.CorrectionOptions);
      SetCalculationOptions(targetJobMeasurementRecipe, originalRequest);
      colorQuality.Settings.TemplateData.OverBlackMeasurementMandatory = NeedsOverBlackMeasurement(targetJobMeasurementRecipe, originalRequest);

      // Take thickness from colormatch if not set
      if (thicknessInMm < double.Epsilon)
      {
        thicknessInMm = colormatchTemplate.TargetSample.Thickness.GetValueOrDefault();
      }
    }

    // The returned flag gates the custom properties and the first tolerance merge. The recipe
    // stays null except on the correction path above.
    var hasAddedMeasurement = this.AddMeasurementToJobTargetIfRequired(
      target.Measurement,
      originalRequest.Target.Id,
      targetJobMeasurementRecipe,
      colorQuality,
      originalRequest.Target.Condition,
      originalRequest.Evaluation.DefaultIlluminantObserver,
      thicknessInMm);

    // Assigned unconditionally, so a job without the correction template path ends up with a null
    // substrate.
    colorQuality.Substrate = jobSubstrate;
    var customPropertiesFromRequest = new List<CustomPropertyReadWriteModel>();
    // Request properties are converted only when a measurement was added, and conversions that
    // return null are skipped.
    if (hasAddedMeasurement)
    {
      var requestCustomProperties = originalRequest.Properties
        ?? new List<IAssessmentCustomProperty>();
      foreach (var customProperty in requestCustomProperties)
      {
        var cqCustomProperty =
          await this.colorQualityAssessmentJobInternalService.CreatePropertyAsync(customProperty, ct);
        if (cqCustomProperty != null)
        {
          customPropertiesFromRequest.Add(cqCustomProperty);
        }
      }

      MergeTolerancesIntoConditions(colorQuality, originalRequest);
    }
    // Called even with an empty list, so a call that adds no measurement still passes no
    // properties to the entity.
    await this.colorQualityAssessmentJobInternalService.SetCustomPropertiesAsync(colorQuality,
      customPropertiesFromRequest).ConfigureAwait(false);

    // Runs on every call, including calls where no measurement was added.
    MergeTolerancesIntoConditions(colorQuality, originalRequest);

    await this.colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);
    return colorQuality;
  }

  private void SetCalculationOptions(JobMeasurementRecipe jobMeasurementRecipe, IAssessmentRequest originalRequest)
  {
    SetCalculationOptions(jobMeasurementRecipe, originalRequest.CorrectionOptions);
  }

  /// <summary>
  /// Converts the recipe's formulation parameters, applies the request options using the current
  /// batch addition type, and writes the converted result back onto the recipe.
  /// </summary>
  private void SetCorrectionOptions(JobMeasurementRecipe jobMeasurementRecipe, IAssessmentCorrectionOptions assessmentCorrectionOptions)
  {
    var formulationParameters = SampleMapper.ToFormulationParameters(jobMeasurementRecipe.FormulationParameters);
    this.correctionOptionsService.SetCorrectionOptions(formulationParameters, formulationParameters.BatchAdditionType, assessmentCorrectionOptions);
    jobMeasurementRecipe.FormulationParameters = SampleMapper.ToCQFormulationParameters(formulationParameters);
  }

  /// <summary>
  /// Applies an options DTO; BatchCalculationMode is overwritten only when a non-null mode is
  /// given.
  /// </summary>
  private void SetCorrectionOptions(JobMeasurementRecipe jobMeasurementRecipe, FormulationOptionsDto options, BatchCorrectionMode? batchCalculationMode)
  {
    var formulationParameters = SampleMapper.ToFormulationParameters(jobMeasurementRecipe.FormulationParameters);
    this.correctionOptionsService.SetCorrectionOptions(formulationParameters, options);

    if (batchCalculationMode is not null)
    {
      formulationParameters.BatchCalculationMode = batchCalculationMode.Value;
    }

    jobMeasurementRecipe.FormulationParameters = SampleMapper.ToCQFormulationParameters(formulationParameters);
  }

  /// <summary>
  /// Reads the recipe's current calculation parameters and derives options from them together with
  /// the request's correction options. It applies those options and writes the parameters back,
  /// passing null for the two extra mapper arguments.
  /// </summary>
  private void SetCalculationOptions(JobMeasurementRecipe jobMeasurementRecipe, IAssessmentCorrectionOptions assessmentCorrectionOptions)
  {
    var resultCalculationParameters = ResultMapper.ToCalculationParameters(jobMeasurementRecipe.CalculationParameters);
    var calculationOptions = this.correctionOptionsService.GetCalculationOptions(resultCalculationParameters, assessmentCorrectionOptions);
    this.correctionOptionsService.SetCalculationOptions(resultCalculationParameters, calculationOptions);
    jobMeasurementRecipe.CalculationParameters = ResultMapper.ToCQCalculationParameters(resultCalculationParameters, null, null);
  }
}
