/*
 * Converts viscosities between mPas, Engler-type readings, a ball reading and Zahn cup efflux
 * times, and uses those conversions to pick calibrations and size solvent additions. Every unit
 * conversion goes through mPas: GetViscosityAsmPas maps the source unit to mPas, and
 * ConvertViscosityUnit maps that to the destination. For the Engler family and for Zahn cups, the
 * outbound formula is the positive root of the quadratic that the inbound formula defines. The
 * calibration lookups and the solvent calculation call ConvertViscosityUnit for each candidate
 * row. Out-of-range Zahn values only raise warnings through the progress reporter and the injected
 * logger; nothing is clamped.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Computation.Viscosity
{
  public class ViscosityService : IViscosityService
  {
    /// <summary>
    /// Receives the too-low and too-high warnings from ValidateSourceViscosity and the debug and
    /// info messages from CalculateTotalSolventAmount.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;

    public ViscosityService(IColibriLoggerSingleton logger)
    {
      this.logger = logger;
    }


    /// <summary>
    /// Returns NaN when either unit is undefined. An unknown enum value throws from
    /// GetViscosityAsmPas before the destination switch runs.
    /// </summary>
    public double ConvertViscosityUnit(double sourceViscosity, VISCOSITY_UNIT sourceUnit, VISCOSITY_UNIT destinationUnit, IProgress<ProgressInformation>? progress)
    {
      if (sourceUnit == VISCOSITY_UNIT.undefined || destinationUnit == VISCOSITY_UNIT.undefined)
      {
        return double.NaN;
      }
      //Convert source viscosity into mPas: 
      var mPasViscosity = GetViscosityAsmPas(sourceViscosity, sourceUnit, progress);
      //Convert mPas viscosity into destination unit
      switch (destinationUnit)
      {
        case VISCOSITY_UNIT.mPas:
          return mPasViscosity;
        case VISCOSITY_UNIT.ENGLER_CARD:
          {
            // Solves mPas = 4.57*E - 452/E for E: 4*4.57*452 = 8262.64 (rounded to 8263) and
            // 2*4.57 = 9.14. Example: 68.8 mPas gives (68.8 + sqrt(4733.44 + 8263)) / 9.14 ≈ 182.8
            // / 9.14 = 20, which matches Engler 20 going in.
            var result = (mPasViscosity + Math.Sqrt(mPasViscosity * mPasViscosity + 8263.0)) / 9.14;
            return result;
          }
        case VISCOSITY_UNIT.MAIN_ENGLER_CARD:
          {
            var eng = (mPasViscosity + Math.Sqrt(mPasViscosity * mPasViscosity + 8263.0)) / 9.14;
            // Applies the inverse of the expression used on the way in. That inbound expression is
            // the positive root of 1.26*e^2 - (M+2.64)*e - 10 = 0.
            return 1.26 * eng - 2.64 - (10 / eng);
          }
        case VISCOSITY_UNIT.VISCOBALL:
          {
            var eng = (mPasViscosity + Math.Sqrt(mPasViscosity * mPasViscosity + 8263.0)) / 9.14;
            // Linear map from the Engler value. Its inverse, V*0.75862 - 0.62069, is what
            // GetViscosityAsmPas applies to this unit.
            return 1.31818 * eng + 0.81818;
          }
        case VISCOSITY_UNIT.Zahn_Cup_EZ_1:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupEz1, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_2:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupEz2, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_3:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupEz3, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_4:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupEz4, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_5:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupEz5, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_1:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupSignature1, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_2:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupSignature2, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_3:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupSignature3, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_4:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupSignature4, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_5:
          return GetViscosityFromMpas(mPasViscosity, ViscosityUnitObject.ZahnCupSignature5, progress);
        case VISCOSITY_UNIT.undefined:
          return double.NaN;
        default:
          throw new ApplicationException("Illegal Viscosity unit");
      }
    }

    /// <summary>
    /// Validates against the cup's mPas limits, because the input is already in mPas. It then
    /// returns the efflux seconds s that satisfy mPas = K*s - C/s.
    /// </summary>
    private double GetViscosityFromMpas(double mPasViscosity, ViscosityUnitObject viscosityUnitObject, IProgress<ProgressInformation>? progress)
    {
      ValidateSourceViscosity(mPasViscosity, true, viscosityUnitObject, progress);
      mPasViscosity = (mPasViscosity + Math.Sqrt(mPasViscosity * mPasViscosity + 4.0 * viscosityUnitObject.K * viscosityUnitObject.C)) / (2.0 * viscosityUnitObject.K);
      return mPasViscosity;
    }

    /// <summary>
    /// Returns NaN if the viscosity or either concentration is missing, or if the unit conversion
    /// gives NaN.
    /// </summary>
    public double GetHeavyInkViscosity(IReadonlySolidRecipe srRow, VISCOSITY_UNIT targetViscosityUnit, IProgress<ProgressInformation>? progress)
    {
      var viscosity = srRow.GetViscosityOrDefault();
      var viscosityUnit = srRow.GetViscosityUnitOrDefault();
      var solvConc = srRow.GetSolvConcOrDefault();
      var inkConc = srRow.GetInkConcOrDefault();
      if (double.IsNaN(viscosity) || double.IsNaN(solvConc) || double.IsNaN(inkConc))
      {
        return double.NaN;
      }

      var convertedViscosity = ConvertViscosityUnit(viscosity, viscosityUnit, targetViscosityUnit, progress);
      if (double.IsNaN(convertedViscosity))
      {
        return double.NaN;
      }
      // phi is the solvent share of the two concentrations. Example: solvConc 1 and inkConc 1 give
      // phi 0.5.
      var phi = solvConc / (solvConc + inkConc);
      // Computes viscosity^(1/(1-phi)). With phi 0.5, a viscosity of 100 becomes 100^2 = 10000.
      // When both concentrations are zero, phi is 0/0 = NaN and so is the result.
      return Math.Exp((Math.Log(convertedViscosity)) / (1 - phi));
    }

    /// <summary>
    /// Returns the ingredient calibration whose viscosity, after conversion into the formulation's
    /// unit, lies nearest to the formulation's viscosity.
    /// </summary>
    public Selratia.Domain.DbEntities.ColorantSetAggregate.Viscosity? GetClosestViscosityCalibration(FormulationParameters formulationParameters, Ingredient ingredient, IProgress<ProgressInformation>? progress)
    {
      var viscosities = ingredient.Viscosities.ToArray();
      if (viscosities.Length == 0)
      {
        return null;
      }

      // A formulation without both a viscosity and a unit has nothing to compare against, so no
      // calibration is chosen.
      if (!formulationParameters.Viscosity.HasValue || !formulationParameters.ViscosityUnit.HasValue)
      {
        return null;
      }


      // Entries lacking a value or a unit are skipped. If none remain, MinBy returns null. On
      // equal distances, the first entry in ingredient order wins.
      var result = viscosities.Where(i => i is { Viscosity1: not null, Unit: not null }).MinBy(v =>
      {
        var convertedViscosity = ConvertViscosityUnit(v.Viscosity1!.Value, ViscosityUnitObject.FromEnumOrDefault(v.Unit).Unit, formulationParameters.ViscosityUnit.Value, progress);
        return Math.Abs(convertedViscosity - formulationParameters.GetViscosityOrDefault());
      });
      return result;
    }

    private double GetViscosityAsmPas(double vis, VISCOSITY_UNIT unit, IProgress<ProgressInformation>? progress)
    {
      // Holds the result for the Engler and ball branches only; the Zahn branches return directly.
      double vlWork;
      // Engler viscosities are converted with mPas = 4.57*E - 452/E. MX2B is 2.64^2 + 4*1.26*10 =
      // 6.9696 + 50.4, used by the main Engler inversion.
      const double CHETA = 452;
      const double MX2B = 57.3696;
      switch (unit)
      {
        case VISCOSITY_UNIT.mPas:
          vlWork = vis;
          break;

        case VISCOSITY_UNIT.MAIN_ENGLER_CARD:
          // This branch tests the raw input against 9, before it is converted to an Engler value.
          // Lower readings map to a fixed 0.5 mPas.
          if (vis < 9.0)
          {
            vlWork = 0.5;
          }
          else
          {
            //Main engler in efflux sec:
            vis = (vis + 2.64 + Math.Sqrt(vis * vis + 5.28 * vis + MX2B)) / 2.52;
            // By now vis holds the Engler value recovered from the main Engler reading. Example:
            // Engler 20 gives 91.4 - 22.6 = 68.8 mPas.
            vlWork = 4.57 * vis - CHETA / vis;
          }

          break;
        case VISCOSITY_UNIT.ENGLER_CARD:
          if (vis < 10.0)
          {
            vlWork = 0.5;
          }
          else
          {
            vlWork = 4.57 * vis - CHETA / vis;
          }

          break;
        case VISCOSITY_UNIT.VISCOBALL:
          // The ball reading is first turned into an Engler value. The 10 threshold then applies
          // to that converted value, not to the raw reading.
          vis = 0.75862 * vis - 0.62069;
          if (vis < 10.0)
          {
            vlWork = 0.5;
          }
          else
          {
            vlWork = 4.57 * vis - CHETA / vis;
          }

          break;
        // Each Zahn cup supplies its own K, C and limits through the ViscosityUnitObject overload.
        case VISCOSITY_UNIT.Zahn_Cup_EZ_1:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupEz1, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_2:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupEz2, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_3:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupEz3, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_4:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupEz4, progress);
        case VISCOSITY_UNIT.Zahn_Cup_EZ_5:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupEz5, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_1:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupSignature1, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_2:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupSignature2, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_3:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupSignature3, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_4:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupSignature4, progress);
        case VISCOSITY_UNIT.Zahn_Cup_Signature_5:
          return GetViscosityAsmPas(vis, ViscosityUnitObject.ZahnCupSignature5, progress);
        case VISCOSITY_UNIT.undefined:
          return double.NaN;
        default:
          throw new ArgumentOutOfRangeException(nameof(unit), unit, null);
      }

      return vlWork;
    }

    private void ValidateSourceViscosity(double sourceVis, bool mPasInsteadOfSeconds, ViscosityUnitObject viscosityUnitObject, IProgress<ProgressInformation>? progress)
    {
      //Before calculating, we need to check if sourceViscosity is too low or high.
      var minValue = mPasInsteadOfSeconds ? viscosityUnitObject.MinMpas : viscosityUnitObject.MinSeconds;
      var maxValue = mPasInsteadOfSeconds ? viscosityUnitObject.MaxMpas : viscosityUnitObject.MaxSeconds;
      // Both sides are rounded to one decimal before comparing. Example: 9.96 rounds to 10.0 and
      // so passes a minimum of 10.0.
      if (Math.Round(sourceVis, 1) < Math.Round(minValue, 1))
      {
        // Only warns, through the optional progress reporter and the logger. The value is still
        // used unchanged.
        progress?.Report(new ProgressInformation($"{LiteralsResx.TargetViscosityTooLow}: {sourceVis} < {minValue} ({viscosityUnitObject.DisplayName})", ProgressInfoType.Warning));
        logger.WarnFormat("{0}: {1} < {2} ({3})", LiteralsResx.TargetViscosityTooLow, sourceVis, minValue, viscosityUnitObject.DisplayName);
      }

      if (Math.Round(sourceVis, 1) > Math.Round(maxValue, 1))
      {
        progress?.Report(new ProgressInformation($"{LiteralsResx.TargetViscosityTooHigh}: {sourceVis} > {maxValue} ({viscosityUnitObject.DisplayName})", ProgressInfoType.Warning));
        logger.WarnFormat("{0}: {1} > {2} ({3})", LiteralsResx.TargetViscosityTooHigh, sourceVis, maxValue, viscosityUnitObject.DisplayName);
      }
    }

    /// <summary>
    /// Validates the input against the cup's limits in seconds, then applies mPas = K*s - C/s.
    /// </summary>
    private double GetViscosityAsmPas(double vis, ViscosityUnitObject viscosityUnitObject, IProgress<ProgressInformation>? progress)
    {
      ValidateSourceViscosity(vis, false, viscosityUnitObject, progress);

      var result = viscosityUnitObject.K * vis - viscosityUnitObject.C / vis;
      return result;
    }

    /// <summary>
    /// Same nearest-match selection as GetClosestViscosityCalibration, but over the interface rows.
    /// It reads the formulation's viscosity and unit through their OrDefault accessors, without
    /// first checking that they are present.
    /// </summary>
    public IReadOnlyCommonViscosity? GetViscosity(IFormulationParameters formulationParameters, IReadOnlyCommonIngredient iRow, IProgress<ProgressInformation>? progress)
    {
      var viscosities = iRow.GetViscosityEnumerable().ToArray();
      if (viscosities.Length == 0)
      {
        return null;
      }

      var result = viscosities.Where(i => i.HasViscosityDefined()).MinBy(v =>
      {
        var convertedViscosity = ConvertViscosityUnit(v.GetViscosity(), v.GetViscosityUnitOrDefault(), formulationParameters.GetViscosityUnitOrDefault(), progress);
        return Math.Abs(convertedViscosity - formulationParameters.GetViscosityOrDefault());
      });
      return result;
    }

    /// <summary>
    /// Returns the solvent amount that brings the log-weighted mix viscosity down to
    /// targetViscosity, or NaN when that cannot be computed.
    /// </summary>
    public double CalculateTotalSolventAmount(ISampleWithNameAndSolidRecipes sample, VISCOSITY_UNIT targetViscosityUnit, AmountTypeEnum amountTypeEnum, double totalAmount, double targetViscosity, IProgress<ProgressInformation>? progress)
    {
      // Amounts below 1e-7 are treated as zero and give NaN.
      if (totalAmount < 1e-7)
      {
        logger.DebugFormat("Total amount for sample '{0}' was '{1}'. We cannot calculate solvent amount and return zero.", sample.GetName(), totalAmount);
        return double.NaN;
      }

      var viscocitySum = 0.0;
      foreach (var srRow in sample.GetOrderedSolidRecipes())
      {
        // Binder blends and final white inks add nothing to the sum, but their amounts remain part
        // of totalAmount.
        if (srRow.GetIngredientType() != IngredientType.BinderBlend && srRow.GetIngredientType() != IngredientType.FinalWhiteInk)
        {
          var srViscosity = GetHeavyInkViscosity(srRow, targetViscosityUnit, progress);
          // Each row is weighted by its share of totalAmount in log space. A NaN heavy-ink
          // viscosity makes the whole sum NaN, which the check below catches.
          var value = srRow.GetAmount(amountTypeEnum) * Math.Log(srViscosity) / totalAmount;
          viscocitySum += value;
        }
      }

      // Exponentiating turns the sum back into a weighted geometric mean of the row viscosities.
      viscocitySum = Math.Exp(viscocitySum);
      var phi = Math.Log(targetViscosity) / Math.Log(viscocitySum);
      // Example: one row of amount 100 at heavy viscosity 10000, with target 100, gives phi =
      // ln100/ln10000 = 0.5, so 50 is added.
      var amountToAdd = totalAmount * (1.0 - phi);
      // A mix viscosity of 1 makes ln zero and phi infinite or NaN; such results are logged and
      // returned as NaN.
      if (double.IsNaN(amountToAdd) || double.IsInfinity(amountToAdd))
      {
        logger.InfoFormat("Invalid solvent amount for sample '{0}', was '{1}'.", sample.GetName(), amountToAdd);
        return double.NaN;
      }

      return amountToAdd;
    }
  }
}
