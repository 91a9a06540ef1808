/*
 * Reads the recipe calculation screen's editors and writes their values into the controller's
 * parameter data sets before a calculation or save. CollectSumConstraintsParameters turns the
 * pigment load mode into binder and colorant sum limits. CollectTemplateData updates the
 * colormatch template and stores it on the first result. CollectCalculationParameters rebuilds the
 * single calculation parameters row and its light rows, lowering choices the user's permissions do
 * not cover and writing them back to the editors. It then applies limits to Target and
 * TargetCorrected and caches a sample. The methods share CombinatoricsParameters,
 * CalculationParameters, ColormatchTemplate, Result and Target, and store compressed snapshots
 * only after the fields are filled.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.BusinessObject;
using Selratia.Dispenser;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.RecipeCalculation
{
  public partial class RecipeCalculationController : ControllerBase
  {
    /// <summary>
    /// Fills the sum limit row from the pigment load editors, so binder limits are always the
    /// complement of colorant limits to a total of 100.
    /// </summary>
    internal void CollectSumConstraintsParameters()
    {
      // Removes previously stored sum limits so values from an earlier collection do not remain.
      CombinatoricsParameters.SumLimits.Clear();
      var pigmentLoadSettings = (PIGMENT_OPTIMIZATION_MODE)FormulationControl.radioGroupPigmentLoadSettings.EditValue;
      // Every limit starts at zero, so in NONE mode all binder and colorant values written below
      // are 0.
      double pigmentLoadLow = default(double), pigmentLoadHigh = default(double), loadPigmentsFix = default(double), loadPigmentsLower = default(double), loadPigmentsUpper = default(double), binderFix = default(double);
      switch (pigmentLoadSettings)
      {
        case PIGMENT_OPTIMIZATION_MODE.FIXED:
          loadPigmentsFix = DevExpressHelperWin.ParseDouble(FormulationControl.textEditPigmentLoad);
          // The binder takes the rest of 100 percent; a fixed pigment load of 30 gives a binder of
          // 70.
          binderFix = 100 - loadPigmentsFix;
          break;
        case PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS:
          loadPigmentsLower = DevExpressHelperWin.ParseDouble(FormulationControl.textEditPigmentLoadLowerLimit);
          loadPigmentsUpper = DevExpressHelperWin.ParseDouble(FormulationControl.textEditPigmentLoadUpperLimit);
          // The bounds swap when complemented: pigment limits 20 to 35 give binder limits 65 to
          // 80, because the highest pigment load leaves the least binder.
          pigmentLoadLow = 100 - loadPigmentsUpper;
          pigmentLoadHigh = 100 - loadPigmentsLower;
          break;
        case PIGMENT_OPTIMIZATION_MODE.NONE:
          break;
      }
      var radSumConstraintRow = CombinatoricsParameters.SumLimit;
      radSumConstraintRow.BinderFix = binderFix;
      radSumConstraintRow.BinderLower = pigmentLoadLow;
      radSumConstraintRow.BinderUpper = pigmentLoadHigh;
      radSumConstraintRow.ColorantsFix = loadPigmentsFix;
      radSumConstraintRow.ColorantsLower = loadPigmentsLower;
      radSumConstraintRow.ColorantsUpper = loadPigmentsUpper;
      // The mode's integer value is stored as the binder limit count, and the colorant limit count
      // is always set to 0.
      radSumConstraintRow.NumberOfBinderLimits = (int)pigmentLoadSettings;
      radSumConstraintRow.NumberOfColorantLimits = 0;
      radSumConstraintRow.EnforceConstraintsInCorrection = FormulationControl.checkEditEnforceConstraints.Checked;
      radSumConstraintRow.MinMaxUnit = (int)ColorantSelectionControl.lookupMinMaxUnit.Value;
      radSumConstraintRow.MinMaxBaseAmount = DevExpressHelperWin.ParseDouble(StandardSelectionControl.textEditMinMaxBaseAmount);
      // The compressed snapshot is stored on a result row only when one is selected; otherwise the
      // values stay only in CombinatoricsParameters.
      if (SelectedResultRow != null)
      {
        SelectedResultRow.CombinatoricsParameters = CombinatoricsParameters.GetCompressedData();
      }
    }


    /// <summary>
    /// Hands collection to the expert system control, which keeps its own parameter storage.
    /// </summary>
    internal void CollectExpertSystemParameters()
    {
      ExpertSystemControl.CollectExpertSystemParameters();
    }

    /// <summary>
    /// Hands collection to the custom properties control.
    /// </summary>
    internal void CollectProperties()
    {
      CustomPropertiesControl.CollectData();
    }

    /// <summary>
    /// Does nothing without a template; otherwise it reads Result.Result[0], so at least one result
    /// row must exist.
    /// </summary>
    internal void CollectTemplateData()
    {
      if (ColormatchTemplate != null)
      {
        var resultRow = Result.Result[0];
        // save calculation template only, if we are in one of the following modes
        if (RecipeWizardMode == RECIPE_WIZARD_MODE.NEW_RECIPE || RecipeWizardMode == RECIPE_WIZARD_MODE.EDIT_RECIPE)
        {
          // A template row is added only when none exists; later calls overwrite row 0, so the
          // name, id and save path follow the current result.
          if (ColormatchTemplate.TemplateData.Count == 0)
          {
            ColormatchTemplate.TemplateData.AddTemplateDataRow(resultRow.Result_OID, resultRow.Name, ColorantSetSelectionControl.comboBoxEditRecipeSavePath.Text, Guid.Empty);
          }
          else
          {
            var row = ColormatchTemplate.TemplateData[0];
            row.Template_OID = resultRow.Result_OID;
            row.TemplateName = resultRow.Name;
            row.RecipeSavePath = ColorantSetSelectionControl.comboBoxEditRecipeSavePath.Text;
          }
        }
        // Runs in every wizard mode, so the result receives the compressed template even when the
        // row above was not updated.
        resultRow.TemplateData = ColormatchTemplate.GetCompressedData();
      }
    }

    /// <summary>
    /// Rebuilds the calculation parameters from the editors, after first lowering the physical
    /// model and the gravimetric flag to what the user's permissions allow.
    /// </summary>
    internal void CollectCalculationParameters()
    {
      // Both tables are cleared so the row added below is the only one and sits at index 0, which
      // the limits check further down reads.
      CalculationParameters.Light.Clear();
      CalculationParameters.CalculationParameters.Clear();
      bool hasOpticalContact = false;
      var radPhysicalModel = (ScientificEngineModel)ColorantSetSelectionControl.radioGroupPhysicalModel.EditValue;
      // Relies on the enum order: without the multiflux permission any model above OracleKM
      // becomes OracleKM. The multiangle check runs only when that first branch did not apply, and
      // it also falls back to OracleKM, not to ReuleauxModelN.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.MultifluxAllowed) && radPhysicalModel > ScientificEngineModel.OracleKM)
        radPhysicalModel = ScientificEngineModel.OracleKM; //do not allow multiflux
      else if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.MultiangleAllowed) && radPhysicalModel > ScientificEngineModel.ReuleauxModelN)
        radPhysicalModel = ScientificEngineModel.OracleKM; //do not allow multiangle

      // Writing the lowered model back makes the editor show the model that is actually used.
      ColorantSetSelectionControl.radioGroupPhysicalModel.EditValue = (int)radPhysicalModel;

      bool gravimetric = false;
      // If the editor holds no bool, for example null, the flag stays false.
      if (FormulationControl.radioGroupModelGravimetricVolumetric.EditValue is bool)
        gravimetric = (bool)FormulationControl.radioGroupModelGravimetricVolumetric.EditValue;
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.VolumetricCalculationAllowed))
      {
        Log?.Debug("No permission to use volume-based calculation.");
        gravimetric = false; // do not allow volumetric calculation (not part of licence)
      }
      // The possibly forced value is written back so the editor matches what is calculated.
      FormulationControl.radioGroupModelGravimetricVolumetric.EditValue = gravimetric;
      // The option bits combine the effective model and the gravimetric flag; both must be settled
      // before this point.
      int optionBits = VolumetricCalculation.GetNewBitVector(radPhysicalModel, gravimetric);
      int noRecipes = DevExpressHelperWin.ParseInt(ColorantSetSelectionControl.comboBoxNoRecipes);
      double threshold = (double)ColorantSetSelectionControl.spinEditMaxDeltaE.Value;
      double maxMI1 = (double)ColorantSetSelectionControl.snapSpinEditMaxMI1.Value;
      double maxMI2 = (double)ColorantSetSelectionControl.snapSpinEditMaxMI2.Value;
      string geometry = ColorantSetSelectionControl.Geometry;
      int observer;
      // Selects the 2 degree observer when checked; otherwise the 10 degree observer is used for
      // all four lights.
      if (ColorantSetSelectionControl.checkEditObserver2.Checked)
        observer = 2;
      else
        observer = 10;

      int noDigCol = DevExpressHelperWin.ParseInt(ColorantSetSelectionControl.comboBoxColorimetricDigits);
      int noDigRec = DevExpressHelperWin.ParseInt(ColorantSetSelectionControl.comboBoxRecipeDigits);
      int noDigFor = DevExpressHelperWin.ParseInt(ColorantSetSelectionControl.comboBoxFormulationDigits);
      int noDigThi = DevExpressHelperWin.ParseInt(ColorantSetSelectionControl.comboBoxThicknessDigits);
      int noDigSpectra = DevExpressHelperWin.ParseInt(ColorantSetSelectionControl.comboBoxSpectraDigits);

      var colorDifferenceCalculationFormula = GetDeltaTypeFromUiString();
      // double.Parse uses the current culture and throws if the text is not a number; a null
      // EditValue throws on ToString.
      double colourDifferenceMethod_Limit = double.Parse(ColorantSetSelectionControl.textEditLimit.EditValue.ToString());
      double colourDifferenceMethod_Borderline = double.Parse(ColorantSetSelectionControl.textEditBorderLine.EditValue.ToString());
      double colourDifferenceMethod_K1 = double.Parse(ColorantSetSelectionControl.textEditK1.EditValue.ToString());
      double colourDifferenceMethod_K2 = double.Parse(ColorantSetSelectionControl.textEditK2.EditValue.ToString());
      double colourDifferenceMethod_K3 = double.Parse(ColorantSetSelectionControl.textEditK3.EditValue.ToString());
      bool ignoreLightnessDelta = ColorantSetSelectionControl.checkEditUseSpecialDeltaLCHValues.Checked;

      bool ind1 = ColorantSetSelectionControl.checkEditM1.Checked;
      bool ind2 = ColorantSetSelectionControl.checkEditM2.Checked;
      bool ind3 = ColorantSetSelectionControl.checkEditM3.Checked;
      bool flop = ColorantSetSelectionControl.checkEditFlop.Checked;

      bool formulationcost = ColorantSetSelectionControl.checkEditFormulationCost.Checked;
      bool showCostAbsolute = ColorantSetSelectionControl.checkEditShowAbsoluteCost.Checked;
      bool showCostNormalizedAbsolute = ColorantSetSelectionControl.checkEditShowNormalizedAbsCost.Checked;
      // Direct casts of EditValue to bool throw if the editor holds null or a value of another
      // type; the editors read through Checked do not.
      bool isContrastOptimizationHiding = (bool)StandardSelectionControl.radioGroupContrastOptimization.EditValue;

      bool showUnitValue = ColorantSetSelectionControl.checkEditShowFormulationWOUnits.Checked;
      bool showXunits = ColorantSetSelectionControl.checkEditShowFormulationInUnits.Checked;
      bool showSumOfSOLIDSingredients = (bool)ColorantSetSelectionControl.checkEditShowSolids.EditValue;
      bool showCalculatedWOSource = (bool)ColorantSetSelectionControl.checkEditShowIngredientCost.EditValue;
      bool showCalculatedAbsolute = (bool)ColorantSetSelectionControl.checkEditShowIngredientCostAbsolute.EditValue;
      bool showCalculatedNormalizedAbsolute = ColorantSetSelectionControl.checkEditShowIngredientNormalizedCostAbsolute.Checked;
      bool showSumOfSolidsPercentinIngredients = (bool)ColorantSetSelectionControl.checkEditShowSolidContent.EditValue;
      bool showSumOfbinderPercentinIngredients = (bool)ColorantSetSelectionControl.checkEditShowBinderContent.EditValue;
      bool showProductCode = (bool)ColorantSetSelectionControl.checkEditShowProductCode.EditValue;

      // A null lookup value maps to 0; the unboxing cast needs the editor to hold a short or null.
      short renderCorrection = (short?)StandardSelectionControl.lookUpEditRenderCorrectionType.EditValue ?? 0;
      double renderCorrectionScaleFactor = (double)StandardSelectionControl.spinEditInstrumentCorrection.Value;
      float offsetNew = (float)StandardSelectionControl.spinEditInstrumentOffsetNew.Value;
      // These flags are inverted: checking "from template" means the template's values are used
      // instead of the calculated ones.
      bool useLimits = !ColorantSetSelectionControl.checkEditLimitsFromTemplate.Checked;
      bool isThicknessFromDispenser = !StandardSelectionControl.checkEditThicknessFromTemplate.Checked;
      bool calculateMismatchToStandard = !StandardSelectionControl.checkEditOffsetFromTemplate.Checked;
      bool calculateClosestColor = StandardSelectionControl.checkEditHideOffset.Checked;

      double contrastLowerLimit = 0;
      // Blank or unparsable text leaves the limit at 0 with HasValue false, and the column is set
      // to null after the row is added.
      bool contrastLowerLimitHasValue = !string.IsNullOrEmpty(StandardSelectionControl.textEditContrastLowerLimit.Text.Trim()) && double.TryParse(StandardSelectionControl.textEditContrastLowerLimit.Text.Trim(), out contrastLowerLimit);

      double contrastUpperLimit = 0;
      bool contrastUpperLimitHasValue = !string.IsNullOrEmpty(StandardSelectionControl.textEditContrastUpperLimit.Text.Trim()) && double.TryParse(StandardSelectionControl.textEditContrastUpperLimit.Text.Trim(), out contrastUpperLimit);

      // Optical contact comes from the sub-industry only when a colorant set with at least one
      // ingredient is loaded; otherwise it stays false.
      if (ColorantSet != null)
      {
        if (ColorantSet.Ingredient.Count > 0)
        {
          hasOpticalContact = ColorantSet.GetSubIndustryOrDefault().HasOpticalContact;
        }
      }

      // Arguments are positional and must follow the typed data set's column order; swapping two
      // values of the same type compiles but stores them in the wrong columns. The trailing
      // literals are fixed values for columns the editors do not set.
      CalculationParametersDS.CalculationParametersRow newTableRow = CalculationParameters.CalculationParameters.AddCalculationParametersRow(
          //int
          optionBits,
          noRecipes,
          noDigCol,
          noDigRec,
          noDigThi,

          //bool hasOpticalContact;
          hasOpticalContact,

          //DELTA_TYPE colorDiffFormula
          (int)colorDifferenceCalculationFormula,

          //double
          colourDifferenceMethod_Limit,
          //double
          colourDifferenceMethod_Borderline,
          //double
          colourDifferenceMethod_K1,
          //double
          colourDifferenceMethod_K2,
          //double
          colourDifferenceMethod_K3,
          //bool
          ind1,
          //bool
          ind2,
          //bool
          ind3,
          //bool
          flop,

          //    int 
          noDigFor,

          //bool 
          formulationcost,
          //bool 
          showCostAbsolute,

          //bool 
          isContrastOptimizationHiding,

          //short
          renderCorrection,
          //double
          renderCorrectionScaleFactor,
          //float
          offsetNew,

          //bool
          showSumOfSOLIDSingredients,
          //bool
          showCalculatedWOSource,
          //bool
          showSumOfSolidsPercentinIngredients,
          showSumOfbinderPercentinIngredients,
          //double
          threshold,
          //int
          noDigSpectra,
          //string
          geometry,
          //bool
          useLimits,
          //bool
          isThicknessFromDispenser,
          //bool calculateMismatchToStandard
          calculateMismatchToStandard,
          //bool calculateClosestColor
          calculateClosestColor,
          //bool
          showProductCode,
          //bool showCalculatedAbsolute
          showCalculatedAbsolute,
          //bool showCostNormalizedAbsolute
          showCostNormalizedAbsolute,
          //bool showCalculatedNormalizedAbsolute
          showCalculatedNormalizedAbsolute,
          //double maxMI1
          maxMI1,
          //double maxMI2
          maxMI2,
          //double 
          contrastLowerLimit,
          contrastUpperLimit,
          //bool 
          showXunits,
          //bool
          showUnitValue,
          //bool 
          ignoreLightnessDelta,
          //int
          0,
          //double 
          0d,
          //Status
          "StatusT",
          //bool
          true,
          //bool
          true,
          //bool
          true,
          //bool
          true,
          //bool
          false
      );

      // Replaces the 0 placeholders passed above with null, so an empty contrast limit can be told
      // apart from a real 0.
      if (!contrastLowerLimitHasValue) newTableRow.SetContrastLowerLimitNull();
      if (!contrastUpperLimitHasValue) newTableRow.SetContrastUpperLimitNull();

      // Add Light0-Light3
      CalculationParameters.Light.AddLightRow(newTableRow, (string)ColorantSetSelectionControl.lookUpEditLight0.EditValue, observer);
      // Each light row is linked to the new parameters row and uses the same observer; the four
      // lookups must hold strings or null for the casts to succeed.
      CalculationParameters.Light.AddLightRow(newTableRow, (string)ColorantSetSelectionControl.lookUpEditLight1.EditValue, observer);
      CalculationParameters.Light.AddLightRow(newTableRow, (string)ColorantSetSelectionControl.lookUpEditLight2.EditValue, observer);
      CalculationParameters.Light.AddLightRow(newTableRow, (string)ColorantSetSelectionControl.lookUpEditLight3.EditValue, observer);

      // Index 0 is the row just added. A null or false LimitsFromStandard takes limits from the
      // calculation parameters; true takes them from Standard. Both targets always get the same
      // source.
      if (CalculationParameters.CalculationParameters[0].IsLimitsFromStandardNull() || !CalculationParameters.CalculationParameters[0].LimitsFromStandard)
      {
        TargetCorrected.AddLimitsFromCalculationParameters(CalculationParameters);
        Target.AddLimitsFromCalculationParameters(CalculationParameters);
      }
      else
      {
        TargetCorrected.AddLimitsFromStandard(Standard);
        Target.AddLimitsFromStandard(Standard);
      }



      // Adds a sample built from Target to the cache after its limits are applied.
      AddToSampleCache(new SampleBO(Target));

      // Stores the ranking mode with the delta E, contrast, metamerism and cost weights used to
      // sort recipes.
      CalculationParameters.AddSortingWeight((int)FormulationControl.radioGroupRecipeRanking.EditValue,
          FormulationControl.spinEditRankingDeltaE.Value,
          FormulationControl.spinEditRankingContrast.Value,
          FormulationControl.spinEditRankingMetamerism.Value,
          FormulationControl.spinEditRankingCost.Value
      );
    }





    /// <summary>
    /// Returns the selected colour difference formula, or the enum's zero value when the lookup
    /// holds no DELTA_TYPE value.
    /// </summary>
    public Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE GetDeltaTypeFromUiString()
    {
      return (ColorantSetSelectionControl.lookUpEditColorDiff.EditValue as Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE?).GetValueOrDefault();
    }

  }
}
