/*
 * Computes a preview color string over white and black backgrounds for each ingredient of a
 * colorant set and stores it in the ingredient row's DisplayColorOverWhiteBlack. For each live
 * ingredient with optical data, it finds the ingredient's basic pigment through the pigment
 * wrapper and picks a film thickness and a concentration from the set's defaults and industry. It
 * then asks the scientific engine for the pigment's RGB over white and black, clamps the channels,
 * and lets the color coordinate calculator format the result. Existing previews are kept unless
 * the call is forced or the value is unset, and ClearColorPreview resets the value so the next run
 * recalculates.
 */
using Selratia.Biz.Datasets;
using static Selratia.Biz.Datasets.ColorantSetDS;
using Selratia.BusinessObject;
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.ScientificEngine.Abstractions;
using log4net;

namespace Selratia.Biz.ColorantSet;

public class ColorPreviewCalculator : IColorPreviewCalculator
{
  private IColorCoordinateCalculator? colorCoordinateCalculator;
  private ISelratiaCalc? calc;
  private SEPigmentWrapper? sePigmentWrapper;
  
  public ColorPreviewCalculator(IColorCoordinateCalculator colorCoordinateCalculator, ISelratiaCalc calc, SEPigmentWrapper sePigmentWrapper)
  {
    this.colorCoordinateCalculator = colorCoordinateCalculator;
    this.calc = calc;
    this.sePigmentWrapper = sePigmentWrapper;
  }

  public void ClearColorPreview(ColorantSetBO colorantSet)
  {
    ClearColorPreviewStatic(colorantSet);
  }

  private void ClearColorPreviewStatic(ColorantSetBO colorantSet)
  {
    // Deleted rows are skipped because their values can no longer be read or set through the row.
    foreach (ColorantSetDS.IngredientRow currentIngredient in colorantSet.Ingredient.Where(i => i.RowState != System.Data.DataRowState.Deleted))
    {
      currentIngredient.SetDisplayColorOverWhiteBlackNull();
    }
  }

  public bool CalculateColorPreview(ColorantSetBO colorantset, bool force)
  {
    return CalculateColorPreviewStatic(colorantset, force);
  }

  /// <summary>
  /// Returns true when at least one ingredient received a newly computed preview. Returns false
  /// when nothing needed work, every engine call failed, or the set has no optical data.
  /// </summary>
  public bool CalculateColorPreviewStatic(ColorantSetBO colorantSet, bool force)
  {
    // This test was added so that when we write test for colorant sets and there is no optical
    // data for the ingredients we do not waste time calculating anyways and maybe generate an exception. 
    if (colorantSet.OpticalData.Count == 0)
    {
      return false;
    }

    bool success = false;
    // Locks on the type, so preview calculations from all instances run one at a time.
    lock (typeof(ColorPreviewCalculator))
    {
      foreach (ColorantSetDS.IngredientRow currentIngredient in colorantSet.Ingredient)
      {
        if (currentIngredient.RowState != System.Data.DataRowState.Deleted)
        {
          OpticalDataRow[]? opticalDataRows = currentIngredient.GetOpticalDataRows();
          if (opticalDataRows != null && opticalDataRows.Length > 0)
          {
            SpectrumConditionsDS? spectrumConditionsDs = colorantSet.GetTargetSprectrumCondition();
            if (spectrumConditionsDs?.SpectrumConditions != null)
            {
              //calculate new Colorpreview only if its not set
              //force the new calculation
              if (force || currentIngredient.IsDisplayColorOverWhiteBlackNull() ||
                  currentIngredient.DisplayColorOverWhiteBlack.Trim().Length == 0 ||
                  currentIngredient.DisplayColorOverWhiteBlack == "-16777216, -16777216")
              {
                // The basic pigments of the whole set are fetched again for each ingredient that
                // needs a preview.
                List<ColibriBasicPigmentDto>? basicPigs = sePigmentWrapper?.GetBasicPigments(colorantSet, spectrumConditionsDs, ScientificEngineModel.UniversalKubelkaMunk, false);

                // After the empty loop below, i is the index of the first non-null pigment whose
                // config guid equals the ingredient OID, or basicPigs.Count when there is none.
                int i;
                if (basicPigs != null)
                {
                  //find the pigment of this ingredient

                  for (i = 0;
                       i < basicPigs.Count
                       && (basicPigs[i] == null || basicPigs[i].Config.guid != currentIngredient.Ingredient_OID);
                       i++)
                  {
                  }

                  if (i == basicPigs.Count || basicPigs[i].OpticalData?.PigmentOpticalDataDto == null)
                  {
                    // An empty string counts as unset, so the next call tries this ingredient
                    // again.
                    currentIngredient.DisplayColorOverWhiteBlack = "";
                  }
                  else
                  {
                    
                    // Thickness comes from the set's DefaultThickness when it is positive.
                    // Otherwise it comes from the sub-industry default when a sub-industry is set,
                    // and otherwise it stays 1.
                    double thickness = 1;
                    ColorantSetRow colorantSetRow = colorantSet.ColorantSet[0];
                    
                    if (colorantSet.ColorantSet.Count > 0 &&
                        !colorantSetRow.IsDefaultThicknessNull() && colorantSetRow.DefaultThickness > 0.0)
                    {
                      thickness = colorantSetRow.DefaultThickness;
                    }
                    else if (colorantSetRow.SubIndustry_OID != Guid.Empty)
                    {
                      thickness = colorantSetRow.GetSubIndustryOrDefault().DefaultThickness;
                    }

                    double defaultConcentration;
                    int isDispersion;
                    // Plastics and unlisted industries use concentration 0.1 without dispersion,
                    // and inks use 40 with dispersion. Paints and coatings use 1.0 with
                    // dispersion, or 0.25 for the perfume sub-industry.
                    if (INDUSTRY_GUID.PLASTICS == colorantSetRow.Industry_OID)
                    {
                      isDispersion = 0;
                      defaultConcentration = 0.1;
                    }
                    else if (INDUSTRY_GUID.INKS == colorantSetRow.Industry_OID)
                    {
                      isDispersion = 1;
                      defaultConcentration = 40.0;
                    }
                    else if (INDUSTRY_GUID.PAINTS_COATINGS == colorantSetRow.Industry_OID)
                    {
                      //perfume uses another sub industry - don't ask why...
                      if (SUB_INDUSTRY_GUID.PERFUME == colorantSetRow.SubIndustry_OID)
                      {
                        isDispersion = 1;
                        defaultConcentration = 0.25;
                      }
                      else
                      {
                        isDispersion = 1;
                        defaultConcentration = 1.0;
                      }

                    }
                    else
                    {
                      isDispersion = 0;
                      defaultConcentration = 0.1;
                    }

                    // Very thin films raise the concentration in inverse proportion to thickness,
                    // capped at 50. Plastics at thickness 0.05 give 0.1 × 0.1 / 0.05 / 1.4 ≈
                    // 0.143, while inks at 0.01 give 40 × 10 / 1.4 ≈ 286, which is cut to 50.
                    if (thickness < 0.1 && thickness > 0.0)
                    {
                      defaultConcentration *= 0.1 / thickness / 1.4;
                      defaultConcentration = Math.Min(50.0, defaultConcentration);
                    }

                    double ingredientConcentrationG;
                    switch ((IngredientType)currentIngredient.IngredientType)
                    {
                      case IngredientType.Additive:
                      case IngredientType.Solvent:
                        // Moves on to the next ingredient, so additives and solvents keep their
                        // current preview and do not affect the return value.
                        continue;
                      case IngredientType.Base:
                      case IngredientType.Catalyst:
                      case IngredientType.Tinter:
                      case IngredientType.AdditionalPigment:
                        // These types are computed at 100 instead of the industry default.
                        ingredientConcentrationG = 100.0;
                        break;
                      default:
                        ingredientConcentrationG = defaultConcentration;
                        break;
                    }

                    //new api
                    ColibriMeasuredSubstrateDto substrateDto = new ColibriMeasuredSubstrateDto(
                      MeasuredSubstrateDto.Create(36)
                        with
                        {
                          has_gloss = true
                        },
                      spectrumConditionsDs.SpectrumConditions.First().GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute());

                    
                    // A single-pigment request, so result.result[0] below belongs to this
                    // ingredient.
                    List<ColibriBasicPigmentDto> pigmentConfigList = [basicPigs[i]];
                    // Ten-degree observer and D65 illuminant, with the format taken from the
                    // pigment config.
                    LightDto ligth = new(pigmentConfigList[0].Config.format, (int)StdObserver.TenDegree,
                      new IlluminantNameDto(StdIlluminant.D65.Illuminant));
                    PredictionModel model = PredictionModel.Default;
                    // Blocks on the engine's task while the type lock is held.
                    ResultDto<List<PigmentColorDto>, ErrorDto, DiagnosticsDto> result = calc.PigmentColors(new PigmentColorsSeRequest(pigmentConfigList, substrateDto, ligth, model, isDispersion != 0, ingredientConcentrationG, thickness)).Result;
                    if (result.is_error)
                    {
                      // On error the ingredient keeps whatever preview it had, and this ingredient
                      // does not set success.
                      int rc = result.error.GetReturnCode();
                      ILog LOG = LogManager.GetLogger(typeof(ColorPreviewCalculator));
                      LOG.Info("rc = " + rc + "; calculation of PreviewColor failed for " +
                               colorantSetRow.Name + "." + currentIngredient + ".");
                    }
                    else
                    {
                      PigmentColorDto previews = result.result[0];
                      // Channels are clamped to 0–255 before conversion, so -3 becomes 0 and 260
                      // becomes 255.
                      previews.rgb_w[0] = CheckRgb(previews.rgb_w[0]);
                      previews.rgb_w[1] = CheckRgb(previews.rgb_w[1]);
                      previews.rgb_w[2] = CheckRgb(previews.rgb_w[2]);
                      previews.rgb_b[0] = CheckRgb(previews.rgb_b[0]);
                      previews.rgb_b[1] = CheckRgb(previews.rgb_b[1]);
                      previews.rgb_b[2] = CheckRgb(previews.rgb_b[2]);

                      IColorCoordRGB wColorCoordRGB = colorCoordinateCalculator.GetRgb(previews.rgb_w[0], previews.rgb_w[1], previews.rgb_w[2]);
                      IColorCoordRGB bColorCoordRGB = colorCoordinateCalculator.GetRgb(previews.rgb_b[0], previews.rgb_b[1], previews.rgb_b[2]);

                      string previewColor = colorCoordinateCalculator.ColorPreviewForIngredient(
                        wColorCoordRGB, bColorCoordRGB);
                      currentIngredient.DisplayColorOverWhiteBlack = previewColor;

                      // That literal pair is still stored and success is still set; it is only
                      // logged. The recalculation condition above treats it as unset, so the next
                      // call retries it.
                      if (currentIngredient.DisplayColorOverWhiteBlack == "-16777216, -16777216")
                      {
                        LogManager.GetLogger(typeof(ColorPreviewCalculator)).InfoFormat(
                          "Calculation of PreviewColor failed for {0}.{1}", colorantSetRow.Name, currentIngredient.Name);
                      }

                      success = true;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    return success;
  }

  private int CheckRgb(int v)
  {
    // values in white and black backgrounds that are lower than 0 or higher than 255 are  
    // sometimes inconsistent and cause another computation problems, so we use this method 
    // to correct those inconsistencies
    try
    {
      return (v < 0) ? 0 : ((v > 255) ? 255 : v);
    }
    catch
    {
      return 0;
    }
  }
}
