/*
 * Validation and grid-editing helpers for the manual recipe dialog. The custom validators read the
 * rows of gridViewRecipe and check several things: that binder or leftover rows are present, that
 * concentration sums match 100 or the formulation summary, that no value is negative, and that the
 * entered values can be recalculated. The shared fields isSolids and validateForButton decide
 * which checks apply. IsValid calls AutomaticScale first and then runs the container's validators
 * in order, stopping at the first failure. Several validators also write zero into empty
 * concentration cells as a side effect, so running validation changes the data rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using DevExpress.XtraEditors;
using Selratia.Localization.Abstractions;

using Selratia.Ui.Validators;
using IngredientRow = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS.IngredientRow;
using CombinatoricsParametersBO = Selratia.Biz.Temporary.CombinatoricsParametersBO;

namespace Selratia.RecipeCalculation.PopupDialogs
{
  public partial class ManualRecipeInputForm : RootForm2
  {

    /// <summary>
    /// Copies the value of <see cref="spinEditAmount"/> into the controllers FormulationParameters
    /// when the formulation panel is visible.
    /// </summary>
    private void CopyAmountToFormulation()
    {
      //save the input of the spinEdit "amount" in the FormulationPareameters at last if the editor is visible
      if (panelFormulation.Visible && spinEditAmount.Value > 0.0M)
      {
        // Masterbatch types store the amount as the production amount. Every other type writes the
        // same value to both Weight and Volume. Only the first FormulationParameter row is
        // written, and an amount of zero leaves the parameters unchanged.
        switch (formulationType)
        {
          case FORMULATION_TYPE.MASTERBATCH6L:
          case FORMULATION_TYPE.Masterbatch:
            taskController.FormulationParameters.FormulationParameter[0].MasterBatch_Production = (double) spinEditAmount.Value;
            break;
          default:
            taskController.FormulationParameters.FormulationParameter[0].Weight = (double) spinEditAmount.Value;
            taskController.FormulationParameters.FormulationParameter[0].Volume = (double) spinEditAmount.Value;
            break;
        }
      }
    }

    /// <summary>
    /// validates if for every row of the solid or paste mixing recipe the values entered are withing the constrained conc. limits and the fix constraints.
    /// </summary>
    private void ValidateConstraints()
    {
      // Each message appended below ends in a newline, so any warning makes the builder non-empty.
      var warningMessage = new StringBuilder();
      if (gridViewRecipe.RowCount > 0)
      {
        for (var i = 0; i < gridViewRecipe.RowCount; i++)
        {
          // Grid rows that are not IngredientRows are skipped.
          if (gridViewRecipe.GetDataRow(i) is IngredientRow dataRow)
          {
            var oid = dataRow.Ingredient_OID;
            var value = dataRow.fixConc;
            // The limits come from taskController.CombinatoricsParameters, looked up by OID, and
            // not from the manual-recipe copy that GetIngredientRow reads.
            var ingedientRow = taskController.CombinatoricsParameters.Ingredient.FindByIngredient_OID(oid);
            var ingredientName = ingedientRow.Name;
            // Each row gets at most one message: upper limit first, then lower limit, then the
            // fixed value with a 1e-7 tolerance. Example: with limits 5..40 and a value of 45,
            // only CONCENTRATION_TOO_HIGH is reported.
            if (value > ingedientRow.UpperConcLimit)
            {
              var msg = Literals.Instance.GetLiteral("CONCENTRATION_TOO_HIGH");
              warningMessage.Append(string.Format(msg, ingredientName, ingedientRow.UpperConcLimit)).Append("\n");
            }
            else if (value < ingedientRow.LowConcLimit)
            {
              var msg = Literals.Instance.GetLiteral("CONCENTRATION_TOO_LOW");
              warningMessage.Append(string.Format(msg, ingredientName, ingedientRow.LowConcLimit)).Append("\n");
            }
            else if (ingedientRow.fix && Math.Abs(value - ingedientRow.fixConc) > 0.0000001)
            {
              var msg = Literals.Instance.GetLiteral("CONCENTRATION_NOT_EQUAL_TO_FIXED");
              warningMessage.Append(string.Format(msg, ingredientName, ingedientRow.fixConc)).Append("\n");
            }
          }
        }
      }
      // The warning label and the substrate group box are shown alternately, never both at once.
      if (warningMessage.Length < 2)
      {
        labelControlWarnings.Visible = false;
        groupBoxSubstrate.Visible = true;
      }
      else
      {
        //Remove last newline
        warningMessage.Length -= 1;

        groupBoxSubstrate.Visible = false;
        labelControlWarnings.Text = warningMessage.ToString();
        labelControlWarnings.Visible = true;
      }
    }

    /// <summary>
    /// In solids mode the concentration editor (C) and its columns take focus, while the
    /// formulation editor (F) and the ink-amount columns are locked. In paste mode the roles are
    /// reversed. Both editors toggle ReadOnly, focus, Enabled and their spin button together.
    /// </summary>
    private void UpdateRepositorySpinEditsOfRecipeGrid()
    {
      repositoryItemSpinEditF.ReadOnly = isSolids;
      repositoryItemSpinEditF.AllowFocused = !isSolids;
      repositoryItemSpinEditF.Enabled = !isSolids;
      repositoryItemSpinEditF.Buttons[0].Visible = !isSolids;

      repositoryItemSpinEditC.ReadOnly = !isSolids;
      repositoryItemSpinEditC.AllowFocused = isSolids;
      repositoryItemSpinEditC.Enabled = isSolids;
      repositoryItemSpinEditC.Buttons[0].Visible = isSolids;

      colConcentration.OptionsColumn.AllowFocus = isSolids;
      colDeltaConc.OptionsColumn.AllowFocus = isSolids;

      colFormulationConcentration.OptionsColumn.AllowFocus = !isSolids;
      colDeltaFormulation.OptionsColumn.AllowFocus = !isSolids;
      colHeavyInkAmount.OptionsColumn.AllowFocus = !isSolids;
      colPasteInkAmount.OptionsColumn.AllowFocus = !isSolids;
      colPRInkAmount.OptionsColumn.AllowFocus = !isSolids;
    }

    private IngredientRow SelectedIngredientRow
    {
      get
      {
        // The focused handle is resolved through GetIngredientRow, so a handle without a data row
        // yields null.
        var rowHandle = gridViewRecipe.FocusedRowHandle;
        return GetIngredientRow(rowHandle);
      }
    }

    private IngredientRow GetIngredientRow(int handle)
    {
      // Mapping the view handle to the data source index keeps sorted or filtered views pointing
      // at the right row of the manual-recipe ingredient table. A negative index means the handle
      // has no data row.
      var index = gridViewRecipe.GetDataSourceRowIndex(handle);
      if (index < 0)
      {
        return null;
      }
      return taskController.CombinatoricsParametersForManualRecipe.Ingredient[index];
    }

    private static double GetRepositoryItemSpinEditWithLimitChecks(RepositoryItemSnapSpinEdit editor, double newValue)
    {
      // Clamps to the editor's range. Example: with MaxValue 100, a value of 120 returns 100. With
      // MinValue 0, a value of -3 returns 0.
      if (newValue > (double) editor.MaxValue)
      {
        newValue = (double) editor.MaxValue;
      }
      else if (newValue < (double) editor.MinValue)
      {
        newValue = (double) editor.MinValue;
      }
      return newValue;
    }

    private bool HasColAtLeastOneValue(DevExpress.XtraGrid.Columns.GridColumn col, object value)
    {
      for (var row = 0; row < gridViewRecipe.RowCount; row++)
      {
        // Equals compares boxed objects, so the type must match as well as the value. The method
        // returns on the first match and returns false for an empty grid.
        if (gridViewRecipe.GetRowCellValue(row, col).Equals(value))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Validates the entire form.
    /// </summary>
    /// <returns>
    /// Returns <c>true</c> if the entire form's user input succeeds validation, <c>false</c> otherwise.
    /// </returns>
    public bool IsValid()
    {
      // Scaling runs before any validator sees the values.
      AutomaticScale();

      var valid = true;
      // Validators run in container order. The loop stops at the first failure, so later
      // validators are not re-evaluated. With no validators the result stays true.
      var enumerator = ((BaseContainerValidator) containerValidatorManuelRecipeInputForm).GetValidators().GetEnumerator();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        enumerator.Current.Validate();
        valid = enumerator.Current.IsValid;
        if (!valid)
        {
          Log?.Debug("Validator failed: " + enumerator.Current);
          break;
        }
      }
      return valid;
    }

    private IngredientRow GetFirstBinderRow() => GetFirstIngredientRow(IngredientType.Binder);

    /// <summary>
    /// Returns the first row in grid display order whose stored type equals the enum's integer
    /// value, or null if there is none.
    /// </summary>
    private IngredientRow GetFirstIngredientRow(IngredientType ingredientType)
    {
      for (var i = 0; i < gridViewRecipe.RowCount; i++)
      {
        if (gridViewRecipe.GetDataRow(i) is IngredientRow dataRow && (int) ingredientType == dataRow.IngredientType)
        {
          return dataRow;
        }
      }
      return null;
    }

    private List<IngredientRow> GetAllIngredientRows(IngredientType ingredientType)
    {
      // Returns every matching row in grid order. The list is empty when nothing matches.
      var rows = new List<IngredientRow>();
      for (var i = 0; i < gridViewRecipe.RowCount; i++)
      {
        if (gridViewRecipe.GetDataRow(i) is IngredientRow dataRow && (int) ingredientType == dataRow.IngredientType)
        {
          rows.Add(dataRow);
        }
      }
      return rows;
    }

    /// <summary>
    /// The recipe needs at least one binder or one leftover row.
    /// </summary>
    private void customValidatorBinderOrLeftOverRequired_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e) =>
      e.Valid = GetFirstIngredientRow(IngredientType.Binder) != null || GetFirstIngredientRow(IngredientType.Leftover) != null;

    private void customValidatorBinderNoChange_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
    {
      e.Valid = true;
      // This check applies only in UsedColorants mode; every other mode passes.
      if ((int) taskController.ManualRecipeMode != (int) MANUAL_RECIPE_INPUT_MODE.UsedColorants)
        return;
      var binders = SampleBO.GetAllBinderSolidRecipeRows(taskController.PhysicalSample.Sample[0]);
      var ingredients = GetAllIngredientRows(IngredientType.Binder);
      ingredients.AddRange((IEnumerable<IngredientRow>) GetAllIngredientRows(IngredientType.Leftover));
      // Every binder in the sample's solid recipe must appear, by Ingredient_OID, among the binder
      // or leftover rows. The first missing one fails. A sample with no binders passes.
      foreach (var binderRow in binders)
      {
        if (ingredients.FirstOrDefault(i => i.Ingredient_OID == binderRow.Ingredient_OID) == null)
        {
          Log?.DebugFormat("Could not find binder with Name '{0}' and Ingredient_OID ({1}) in the list of solid recipes. Invalid.",
              binderRow.IngredientName, binderRow.Ingredient_OID);
          e.Valid = false;
          return;
        }
      }
    }

    private void customValidatorSumOfPigmentsMustBe100_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
    {
      e.Valid = true;
      // Applies only to solids mode with at least one grid row.
      if (isSolids && gridViewRecipe.RowCount > 0)
      {
        var notFixCount = 0;
        var allConcentrationsSum = 0.0;
        var fixConcentrationsSum = 0.0;
        for (var i = 0; i < gridViewRecipe.RowCount; i++)
        {
          var ingredientRow = gridViewRecipe.GetDataRow(i) as IngredientRow;
          // An empty fixConc is stored back into the row as 0 before it is summed.
          if (ingredientRow != null && ingredientRow.IsfixConcNull())
          {
            ingredientRow.fixConc = 0.0;
          }
          if (ingredientRow != null)
          {
            allConcentrationsSum += ingredientRow.fixConc;
            if (!ingredientRow.fix)
            {
              notFixCount++;
            }
            else
            {
              fixConcentrationsSum += ingredientRow.fixConc;
            }
          }
        }
        // Fixed rows summing above 100 fail for every button, with their own message.
        if (fixConcentrationsSum > 100)
        {
          customValidatorSumOfPigmentsMustBe100.ErrorMessage = Literals.Instance.GetLiteral("SUM_FIXED_SOLIDS_BIGGER_THAN_100");
          e.Valid = false;
          return;
        }
        customValidatorSumOfPigmentsMustBe100.ErrorMessage = Literals.Instance.GetLiteral("SUM_SOLIDS_MUST_BE_100");
        // The tolerance is 0.1^digits. Example: with 2 digits the tolerance is 0.01, so a total of
        // 99.98 (difference 0.02) is out of range.
        var sumDifference = Math.Abs(100.0 - allConcentrationsSum);
        var noOfDigits = taskController.CalculationParameters.CalculationParameters[0].NoDigitsConcentration;
        var differenceOutOfRange = sumDifference > Math.Pow(0.1, noOfDigits);
        // Both operands of & are evaluated. A sum mismatch fails when at most one row is not
        // fixed. For every button except Match, any mismatch fails. So a mismatch passes only for
        // Match with two or more non-fixed rows.
        if (notFixCount <= 1 & differenceOutOfRange)
        {
          e.Valid = false;
        }
        if (validateForButton != Buttons.Match)
        {
          if (differenceOutOfRange)
          {
            e.Valid = false;
          }
        }
        else if (fixConcentrationsSum > 100)
        {
          e.Valid = false;
        }
      }
    }

    private void customValidatorSumOfFormulationConcentration_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
    {
      e.Valid = true;
      // Applies only to paste mode. It is skipped when the fix column is read-only and the summary
      // checkbox is unchecked.
      if (isSolids)
        return;
      if (colFixFormulationConcentration.ReadOnly && !checkEditFixFormulationConcentrationSummary.Checked)
        return;
      if (gridViewRecipe.RowCount > 0)
      {
        // The target sum is the summary spin edit's value, not 100.
        var sumFormulationConcentration = (double) spinEditFormulationConcentrationSummary.Value;

        var notFixCount = 0;
        var allFormulationConcentrationByIndustrySum = 0.0;
        var fixFormulationConcentrationByIndustrySum = 0.0;
        for (var row = 0; row < gridViewRecipe.RowCount; row++)
        {
          var ingredientRow = gridViewRecipe.GetDataRow(row) as IngredientRow;
          if (ingredientRow != null && ingredientRow.IsFormulationConcentrationNull())
          {
            // Empty concentrations are zeroed through the industry-specific setter, and the sums
            // below read through the matching getter.
            SetFormulationAmountByIndustry(ingredientRow, 0.0);
          }
          if (ingredientRow != null)
          {
            allFormulationConcentrationByIndustrySum += GetFormulationAmountByIndustry(ingredientRow);
            // A row whose fix flag is empty counts as not fixed.
            if (ingredientRow.IsFixFormulationConcentrationNull() || !ingredientRow.FixFormulationConcentration)
            {
              notFixCount++;
            }
            else
            {
              fixFormulationConcentrationByIndustrySum += GetFormulationAmountByIndustry(ingredientRow);
            }
          }
        }

        var sumDifference = Math.Abs(sumFormulationConcentration - allFormulationConcentrationByIndustrySum);
        var noOfDigits = taskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
        // The tolerance is 2·10^-digits. Example: with 1 digit the tolerance is 0.2. A target of
        // 100 against a row sum of 99.7 (difference 0.3) fails.
        var differenceOutOfRange = sumDifference > 2 * Math.Pow(10, -noOfDigits);

        // An out-of-range difference fails for every button. The checks below can only add
        // failures.
        if (differenceOutOfRange)
          e.Valid = false;

        if (notFixCount <= 1 & differenceOutOfRange)
        {
          e.Valid = false;
        }
        if (validateForButton == Buttons.Predict)
        {
          if (differenceOutOfRange)
          {
            e.Valid = false;
          }
        }
        if (validateForButton == Buttons.Match)
        {
          // For Match, fixed rows alone must not exceed the target sum.
          if (fixFormulationConcentrationByIndustrySum > sumFormulationConcentration)
          {
            e.Valid = false;
          }
        }
        // The message is rewritten only when the difference is out of range, showing both sums
        // with noOfDigits decimals and the column caption.
        if (differenceOutOfRange)
          customValidatorSumOfFormulationConcentration.ErrorMessage = string.Format(
            Literals.Instance.GetLiteral("SUM_FORMULATION_CONCENTRATION"),
            sumFormulationConcentration.ToString("N" + noOfDigits) + colFormulationConcentration.Caption,
            allFormulationConcentrationByIndustrySum.ToString("N" + noOfDigits) + colFormulationConcentration.Caption);
      }
    }

    private void customValidatorNoNegativValuesValidator_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
    {
      e.Valid = true;
      // Checks fixConc in solids mode and FormulationConcentration otherwise. Empty values are
      // written back as 0. The loop stops at the first negative value.
      for (var rowHandle = 0; rowHandle < gridViewRecipe.RowCount; rowHandle++)
      {
        if (isSolids)
        {
          if (gridViewRecipe.GetDataRow(rowHandle) is IngredientRow dataRow)
          {
            if (dataRow.IsfixConcNull())
            {
              dataRow.fixConc = 0.0;
            }
            if (dataRow.fixConc < 0.0)
            {
              e.Valid = false;
              break;
            }
          }
        }
        else
        {
          if (gridViewRecipe.GetDataRow(rowHandle) is IngredientRow dataRow)
          {
            if (dataRow.IsFormulationConcentrationNull())
            {
              dataRow.FormulationConcentration = 0.0;
            }
            if (dataRow.FormulationConcentration < 0.0)
            {
              e.Valid = false;
              break;
            }
          }
        }
      }
    }

    private void customValidatorAreEnteredValuesFeasible_Validating(object sender, CustomValidator.ValidatingCancelEventArgs e)
    {
      e.Valid = true;
      // Match skips this check. For other buttons, a SampleBO is rebuilt from the manual recipe so
      // the entered values can be recomputed.
      if (validateForButton == Buttons.Match)
      {
        return;
      }
      var formulation = new Formulation(taskController.ColorantSet);
      var sampleBo = new SampleBO();
      // Fills sampleBo from the manual-recipe ingredients before the combinatorics object is
      // initialised from it.
      taskController.CombinatoricsParametersForManualRecipe.ToSampleBo(sampleBo, taskController.FormulationParameters,
                                                                       taskController.ColorantSet,
                                                                       taskController.CalculationParameters.CalculationParameters[0].Volumetric);
      var bo = new CombinatoricsParametersBO(taskController.CombinatoricsParametersForManualRecipe);
      bo.InitWithRecipeDs(IndustryTypeSafe.FromGuid(taskController.ColorantSet.Industry_OID), sampleBo, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
      // In solids mode the batch and solids calculations round-trip through sampleBo. Each
      // ingredient's recomputed fixConc is then compared with the entered value. In paste mode
      // nothing is compared and the result stays valid.
      if (isSolids)
      {
        formulation.CalculateBatch(bo, taskController.FormulationParameters, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
        bo.ToSampleBo(sampleBo, taskController.FormulationParameters, taskController.ColorantSet,
                      taskController.CalculationParameters.CalculationParameters[0].Volumetric);
        formulation.CalculateSolids(sampleBo, taskController.FormulationParameters,
                                    taskController.CalculationParameters.CalculationParameters[0].Volumetric);
        bo.InitWithRecipeDs(IndustryTypeSafe.FromGuid(taskController.ColorantSet.Industry_OID), sampleBo,
                            taskController.CalculationParameters.CalculationParameters[0].Volumetric);
        // The tolerance defaults to 1e-7. For ORTHO it is recomputed per row and carries over from
        // the previous row when a row has a zero concentration. Example: ShotRounding 0.1,
        // FormulationConcentration 20 and fixConc 10 give a ratio of 2, so epsilon is 0.1. The
        // 1e-7 floor still applies.
        var epsilon = 0.0000001;
        foreach (var row in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
        {
          // The recomputed row is matched to the entered row by Ingredient_OID.
          var checkRow = ((CombinatoricsParametersDS) bo).Ingredient.FindByIngredient_OID(row.Ingredient_OID);
          if (formulationType == FORMULATION_TYPE.ORTHO)
          {
            // epsilon = 2 * rounding[g] / (reference concentration[g] / reference concentration[%]) 
            if (checkRow.FormulationConcentration > 0 && checkRow.fixConc > 0)
              epsilon = 2 * taskController.FormulationParameters.FormulationParameter[0].ShotRounding / (checkRow.FormulationConcentration / checkRow.fixConc);
            if (epsilon < 0.0000001)
              epsilon = 0.0000001;
          }
          // The first ingredient that differs by more than epsilon makes the recipe infeasible.
          if (Math.Abs(checkRow.fixConc - row.fixConc) > epsilon)
          {
            e.Valid = false;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Converts the EditValue of a spin edit to a double.
    /// </summary>
    /// <param name="o">EditValue of a spin edit.</param>
    /// <returns>The value as double, or 0 if it is null, <see cref="DBNull"/> or cannot be converted.</returns>
    public static double FromEditValueObjectToDouble(object o)
    {
      try
      {
        // Null and DBNull give 0. A conversion failure is logged and also gives 0, so callers
        // cannot tell an empty or invalid value from a real zero.
        if (o == null)
          return 0;
        if (o is DBNull)
          return 0;
        return Convert.ToDouble(o);
      }
      catch (Exception ex)
      {
        Log?.Warn(ex);
        return 0;
      }
    }
    protected override void Dispose(bool disposing)
    {
      // The designer component container is disposed only on explicit disposal, before the base
      // class runs.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
