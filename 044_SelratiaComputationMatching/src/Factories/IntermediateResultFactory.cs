/*
 * Turns one matching result into a flat IntermediateResult summary and a full Result recipe.
 * CreateIntermediateResult filters and resolves the ingredients against the colorant set, formats
 * their concentrations, copies offsets from the parallel template onto the target, computes
 * colorimetry, and builds the Result through CreateResult before spreading everything into fixed
 * numbered slots. SetTarget changes the passed target in place, so it has to run before
 * colorimetryResultFactory.Create and CreateResult, which both read that target. CreateResult
 * builds the predicted sample, copies template settings, converts the three samples from solids to
 * volumetric content and attaches them to the recipe.
 */
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Linq;

namespace Selratia.Computation.Matching.Factories;

public class IntermediateResultFactory(
  IVolumetricGravimetricService volumetricGravimetricService,
  RecipeSummaryService recipeSummaryService,
  PredictedSampleFactory predictedSampleFactory,
  ColorimetryResultFactory colorimetryResultFactory)
{
  /// <summary>
  /// Preconditions: every surviving ingredient Oid must appear in
  /// colorantSet.ColorantSetIngredient, and target needs at least one measurement with at least one
  /// spectrum over white; otherwise the First calls throw InvalidOperationException.
  /// </summary>
  public IntermediateResult CreateIntermediateResult(
    MatchingResult matchingResult,
    SpectrumCondition bestFitSpectrumCondition,
    CalculationParameters calculationParams,
    FormulationParameters formulationParameters,
    Standard standard,
    Standard target,
    bool isBatchCalculation,
    ColorantSet colorantSet,
    Result parallelTemplate,
    ISequentialGroupInfo sequentialGroupInfo,
    IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
    int index,
    int maxPigments)
  {
    // Index 0 is kept whatever its concentration, while any other ingredient below 0.00005 is
    // dropped; for example, 0.00004 at index 2 is removed, but 0 at index 0 stays.
    var ingredients = matchingResult.Ingredients
      .Where(i => i.Index == 0 || i.Concentration >= 0.00005)
      .ToList();

    // Order is preserved, so colorants, densities, concentrations and colorantSetIngredients stay
    // aligned position by position for the recipe summary calls below.
    var colorantSetIngredients = ingredients
      .Select(i => colorantSet.ColorantSetIngredient.First(csi => csi.IngredientOid == i.Oid).Ingredient)
      .ToList();

    // Trailing spaces are trimmed from the trade name or name before display.
    var colorants = colorantSetIngredients
      .Select(ingredient => ingredient.GetTradeNameOrName().TrimEnd(' '))
      .ToArray();

    var densities = ingredients.Select(i => i.Density).ToArray();
    var concentrations = ingredients.Select(i => i.Concentration).ToArray();

    // The concentrations and densities arrays have the same length and order, taken from the
    // filtered ingredient list.
    var concentrationString = recipeSummaryService.GetColorantConcentration(concentrations, densities, calculationParams);

    // This must come before the colorimetry step, because the offsets it writes onto target feed
    // both the colorimetry result and DeltaEWithOffset.
    SetTarget(target, parallelTemplate);

    // The measured bandpass state comes from the first measurement's first over-white spectrum,
    // and the fitted state comes from the best-fit condition.
    var colorimetryResult = colorimetryResultFactory.Create(
      matchingResult,
      calculationParams,
      target,
      target.Measurements.First().SpectraOverWhite.First().SpectrumCondition.GetBandpassCorrectedState(),
      bestFitSpectrumCondition.GetBandpassCorrectedState());

    var delta = recipeSummaryService.GetDelta(calculationParams, colorimetryResult);

    var result = CreateResult(matchingResult,
      colorimetryResult,
      bestFitSpectrumCondition,
      formulationParameters,
      standard,
      target,
      isBatchCalculation,
      colorantSet,
      parallelTemplate,
      concentrationFactors);

    // Slots are fixed: only the first six colorants and concentrations, three metameric indices,
    // three CMC values and ranks, and four inconsistencies are kept, and missing entries take the
    // element type's default. Exposed values start as NaN. DeltaEWithOffset falls back to the
    // plain delta when the target has no offset, and the matching cost fills CostPerUnit,
    // ProductionCost and NormalizedProductionCost alike.
    return new IntermediateResult
    {
      Recipe = result,
      ParallelTemplateOid = parallelTemplate.Oid,
      ParallelTemplateName = parallelTemplate.Name,
      SequentialGroupOid = sequentialGroupInfo.Oid,
      SequentialGroupName = sequentialGroupInfo.Name,
      WasContrastOptimizationDisabled = calculationParams.DisableContrastOptimization,
      ContrastOfCorrectedTargetSample = matchingResult.Contrast,
      DeltaE = delta,
      MetamericIndex1 = colorimetryResult.MetamericIndices.ElementAtOrDefault(0),
      MetamericIndex2 = colorimetryResult.MetamericIndices.ElementAtOrDefault(1),
      MetamericIndex3 = colorimetryResult.MetamericIndices.ElementAtOrDefault(2),
      CostPerUnit = matchingResult.Cost,
      ExpertRating = matchingResult.RecipeCode,
      Colorant0 = colorants.ElementAtOrDefault(0),
      Colorant1 = colorants.ElementAtOrDefault(1),
      Colorant2 = colorants.ElementAtOrDefault(2),
      Colorant3 = colorants.ElementAtOrDefault(3),
      Colorant4 = colorants.ElementAtOrDefault(4),
      Colorant5 = colorants.ElementAtOrDefault(5),
      SampleOid = result.PredictedSample.Oid,
      ContrastOptimizationDisabled = calculationParams.DisableContrastOptimization,
      Contrast = colorimetryResult.ContrastFit,
      Cmc1 = colorimetryResult.DeltaECmc.ElementAtOrDefault(0),
      Cmc2 = colorimetryResult.DeltaECmc.ElementAtOrDefault(1),
      Cmc3 = colorimetryResult.DeltaECmc.ElementAtOrDefault(2),
      CmcRank1 = (int)recipeSummaryService.GetExpertSystemRating(colorimetryResult.DeltaECmc.ElementAtOrDefault(0)),
      CmcRank2 = (int)recipeSummaryService.GetExpertSystemRating(colorimetryResult.DeltaECmc.ElementAtOrDefault(1)),
      CmcRank3 = (int)recipeSummaryService.GetExpertSystemRating(colorimetryResult.DeltaECmc.ElementAtOrDefault(2)),
      Index = index,
      Dosage = matchingResult.Dosage,
      Conc0 = concentrationString.ElementAtOrDefault(0),
      Conc1 = concentrationString.ElementAtOrDefault(1),
      Conc2 = concentrationString.ElementAtOrDefault(2),
      Conc3 = concentrationString.ElementAtOrDefault(3),
      Conc4 = concentrationString.ElementAtOrDefault(4),
      Conc5 = concentrationString.ElementAtOrDefault(5),
      Saved = false,
      Name = "",
      SavedRecipeResultOid = Guid.Empty,
      ColorInconstancy1 = colorimetryResult.ColorInconsistencies.ElementAtOrDefault(0),
      ColorInconstancy2 = colorimetryResult.ColorInconsistencies.ElementAtOrDefault(1),
      ColorInconstancy3 = colorimetryResult.ColorInconsistencies.ElementAtOrDefault(2),
      ColorInconstancy4 = colorimetryResult.ColorInconsistencies.ElementAtOrDefault(3),
      ColorPreviews = recipeSummaryService.GetColorPreviews(colorantSetIngredients, maxPigments),
      BinderColorPreview = recipeSummaryService.GetOverWhiteColorPreview(colorantSetIngredients.FirstOrDefault()),
      ColorantsList = recipeSummaryService.GetColorantsList(colorantSetIngredients, concentrationString),
      DeltaL = colorimetryResult.DeltaELabCh.DeltaL,
      DeltaA = colorimetryResult.DeltaELabCh.DeltaA,
      DeltaB = colorimetryResult.DeltaELabCh.DeltaB,
      DeltaC = colorimetryResult.DeltaELabCh.DeltaC,
      DeltaH = colorimetryResult.DeltaELabCh.DeltaH,
      DeltaECmc = colorimetryResult.DeltaECmc.ElementAtOrDefault(0),
      DeltaEHunter = colorimetryResult.DeltaEHunter,
      DeltaE94 = colorimetryResult.DeltaE94,
      DeltaE00 = colorimetryResult.DeltaE00,
      DeltaEFmc2 = colorimetryResult.DeltaEFmc2,
      L = colorimetryResult.CoordinateOverWhiteFit.L,
      a = colorimetryResult.CoordinateOverWhiteFit.a,
      b = colorimetryResult.CoordinateOverWhiteFit.b,
      C = colorimetryResult.CoordinateOverWhiteFit.C,
      h = colorimetryResult.CoordinateOverWhiteFit.h,
      DeltaEWithOffset = target.HasOffset() ? colorimetryResult.DeltaEWithOffset : delta,
      Warning = false,
      ProductionCost = matchingResult.Cost,
      NormalizedProductionCost = matchingResult.Cost,
      DeltaEExposed1 = double.NaN,
      GreyScaleExposed1 = double.NaN,
      DeltaEExposed2 = double.NaN,
      GreyScaleExposed2 = double.NaN,
      DeltaLExposed1 = double.NaN,
      DeltaAExposed1 = double.NaN,
      DeltaBExposed1 = double.NaN,
      DeltaCExposed1 = double.NaN,
      DeltaHExposed1 = double.NaN,
      DeltaLExposed2 = double.NaN,
      DeltaAExposed2 = double.NaN,
      DeltaBExposed2 = double.NaN,
      DeltaCExposed2 = double.NaN,
      DeltaHExposed2 = double.NaN
    };
  }

  /// <summary>
  /// Copies the template target's offsets onto target in place. When the template has no offset,
  /// target is left exactly as it was, including any offsets it already carries.
  /// </summary>
  private void SetTarget(Standard target, Result parallelTemplate)
  {
    var template = parallelTemplate.TargetSample;
    if (!template.HasOffset())
    {
      // No need to set offset
      return;
    }

    // L is always copied, plus only one chroma pair: a and b in Lab mode, or C and h in LCh mode.
    // The other pair on target is not touched.
    if (template.OffsetWithLabInsteadOfLCh())
    {
      target.Offset_L = template.GetOffsetLOrDefault();
      target.Offset_a = template.GetOffsetAOrDefault();
      target.Offset_b = template.GetOffsetBOrDefault();
    }
    else
    {
      target.Offset_L = template.GetOffsetLOrDefault();
      target.Offset_C = template.GetOffsetCOrDefault();
      target.Offset_h = template.GetOffsetHOrDefault();
    }
  }

  /// <summary>
  /// Builds the Result recipe whose settings come from parallelTemplate, while the predicted sample
  /// comes from predictedSampleFactory.
  /// </summary>
  private Result CreateResult(
    MatchingResult matchingResult,
    ColorimetryResult colorimetryResult,
    SpectrumCondition bestFitSpectrumCondition,
    FormulationParameters formulationParameters,
    Standard standard,
    Standard target,
    bool isBatchCalculation,
    ColorantSet colorantSet,
    Result parallelTemplate,
    IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors)
  {
    var predictedSample = predictedSampleFactory.Create(colorimetryResult,
      matchingResult,
      bestFitSpectrumCondition,
      formulationParameters,
      target,
      colorantSet,
      parallelTemplate,
      concentrationFactors);

    // ResultCode takes characters 24 to 35 of the default 36-character GUID string, which is the
    // final group of 12 hex digits, and uppercases them; for example, a GUID ending in
    // "-0123456789ab" gives "0123456789AB".
    var resultOid = SequentialGuidCreator.NewGuid();
    // The memo is the template memo, or an empty string if it is null, then a newline, then "Batch
    // Calculated" or "Calculated", so a null memo still yields text that starts with a newline.
    // LightBlob takes the illuminant of the template's first light and falls back to the
    // template's LightBlob when any link in that chain is null.
    var result = new Result
    {
      ResultOidRep = resultOid,
      CreationDate = DateTime.UtcNow,
      ModificationDate = DateTime.UtcNow,
      PredictedSampleOid = predictedSample.Oid,
      ResultType = (int)ResultTypeEnum.UniqueResult,
      RecipeType = (int)RecipeTypeEnum.FormulatedSample,
      Memo = (parallelTemplate.Memo ?? "") + Environment.NewLine + (isBatchCalculation ? "Batch Calculated" : "Calculated"),
      Name = "",
      ColorPreview = predictedSample.ColorPreview,
      Sequence = 1,
      CalculationParameters = parallelTemplate.CalculationParameters,
      Category = parallelTemplate.Category,
      CombinatoricsParameters = parallelTemplate.CombinatoricsParameters,
      ExpertSystemParameters = parallelTemplate.ExpertSystemParameters,
      FormulationParameters = parallelTemplate.FormulationParameters,
      IndustryOid = parallelTemplate.IndustryOid,
      LightBlob = parallelTemplate.CalculationParameters.GetLights().FirstOrDefault()?.GetStdIlluminantObserver()?.Illuminant?.Illuminant
        ?? parallelTemplate.LightBlob,
      ResultCode = resultOid.ToString().Substring(24, 12).ToUpper(),
      SubIndustryOid = parallelTemplate.SubIndustryOid,
      TemplateData = parallelTemplate.TemplateData,
      UsePhysSampleInCorrection = parallelTemplate.UsePhysSampleInCorrection,
      LifecycleStatus = (int)LifecycleStatusType.Visible,
    };
    result.SetColorantSet(colorantSet);

    // All three samples are converted before they are attached to the result below.
    volumetricGravimetricService.FromSolidsToVolumetricContent(new List<Sample>
    {
      standard,
      predictedSample,
      target
    });

    result.SetStandardSample(standard);
    result.SetPredictedSample(predictedSample);
    result.SetTargetSample(target);
    return result;
  }
}
