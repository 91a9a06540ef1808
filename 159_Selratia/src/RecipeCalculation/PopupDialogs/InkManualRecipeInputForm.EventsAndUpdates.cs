/*
 * Handles the grid and editor events of the manual ink recipe form and keeps the shade preview,
 * delta columns, amount spin edit and Calculate button in line with the task controller's data
 * sets. Check box and radio group changes are saved to user settings right away. Mouse-down stores
 * a hit info that mouse-up compares, so column-header toggles and row removal act only when press
 * and release land on the same element. Footer painting also lays out the summary editors over
 * footer cells and can start AutomaticPredict. The disableChangedEvent flag, set by
 * UpdateSpinEditAmount, keeps spinEditAmount_EditValueChanged from recalculating when the value is
 * written from code.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Ui.Message.Windows;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selratia.RecipeCalculation.PopupDialogs;

public partial class InkManualRecipeInputForm : RootForm2
{
	private void checkAutoRecalculate_CheckedChanged(object sender, EventArgs e)
	{
		UserSettings.Instance.AutoRecalculate = checkAutoRecalculate.Checked;
	}

	private void checkEditAutoScale_CheckedChanged(object sender, EventArgs e)
	{
		UserSettings.Instance.AutoScaling = checkEditAutoScale.Checked;
	}

	private void radioGroupRecipeInputType_EditValueChanged(object sender, EventArgs e)
	{
		// EditValue must hold a boxed int; the unboxing cast throws for any other type.
		UserSettings.Instance.ManualRecipeInputType = (int)radioGroupRecipeInputType.EditValue;
		// Any open cell edit is finished before the layout switches to the elements of the new
		// input type.
		FinishPendingEditor();
		UpdateVisibilityOfElements();
	}

	private void radioGroupRecipeInputType_EditValueChanging(object sender, ChangingEventArgs e)
	{
		// The change is vetoed only once loadingPhase is above zero and IsValid reports false;
		// while loadingPhase is zero every value is accepted.
		if (loadingPhase > 0 && !IsValid())
		{
			e.Cancel = true;
		}
	}

	private void spinEditAmount_EditValueChanged(object sender, EventArgs e)
	{
		// UpdateSpinEditAmount raises disableChangedEvent while it writes Value, so only edits by
		// the user reach this recalculation.
		if (!disableChangedEvent)
		{
			double totalFormulationAmount = (double)spinEditAmount.Value;
			((FormulationParametersDS)taskController.FormulationParameters).FormulationParameter[0].SetAmountBasedOnSolidRecipe(totalFormulationAmount, totalFormulationAmount, totalFormulationAmount, totalFormulationAmount);
			// The batch is recalculated with the volumetric flag of the first calculation
			// parameter row, and the footer summary then shows the new total.
			new Selratia.BusinessLayer.Formulation((ColorantSetDS)taskController.ColorantSet).CalculateBatch(taskController.CombinatoricsParametersForManualRecipe, taskController.FormulationParameters, ((CalculationParametersDS)taskController.CalculationParameters).CalculationParameters[0].Volumetric);
			spinEditFormulationConcentrationSummary.Value = (decimal)taskController.GetTotalFormulationAmount(taskController.CombinatoricsParametersForManualRecipe);
			// The return value is ignored; the call only runs validation again on the recalculated
			// batch.
			IsValid();
		}
	}

	private void gridViewRecipe_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		if (e.Column == colDisplayColor)
		{
			// Setting Handled without drawing suppresses the grid's default painting, so the zero
			// paste concentration cells below appear blank and type 6 or 8 rows show no remove
			// button. The cast to double needs CellValue to be a boxed double.
			DevExpressHelperWin.DrawColorPreview(e);
		}
		else if (e.Column == colPasteConc && e.CellValue != DBNull.Value && Math.Abs((double)e.CellValue - 0.0) < 1E-07)
		{
			((CustomDrawEventArgs)e).Handled = true;
		}
		else if (e.Column == colRemove && gridViewRecipe.GetDataRow(e.RowHandle) is CombinatoricsParametersDS.IngredientRow { IngredientType: 6 or 8 })
		{
			((CustomDrawEventArgs)e).Handled = true;
		}
	}

	private void gridViewRecipe_ShowingEditor(object sender, CancelEventArgs e)
	{
		if (!(sender is GridView gridView))
		{
			return;
		}
		CombinatoricsParametersDS.IngredientRow ingredientRow = gridView.GetDataRow(gridView.FocusedRowHandle) as CombinatoricsParametersDS.IngredientRow;
		// Ingredient rows of type 8 get no editor in any column, which makes them read-only in the
		// grid.
		if (ingredientRow != null && ingredientRow.IngredientType == 8)
		{
			e.Cancel = true;
		}
	}

	private void gridViewRecipe_MouseDown(object sender, MouseEventArgs e)
	{
		if (sender is GridView gridView)
		{
			// Kept for MouseUp, which acts only when the release hits the same element as this
			// press.
			lastMouseDownHitInfo = gridView.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
		}
	}

	private void gridViewRecipe_MouseUp(object sender, MouseEventArgs e)
	{
		if (!(sender is GridView gridView))
		{
			return;
		}
		GridHitInfo gridHitInfo = gridView.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
		// The two hit infos are compared with Equals. An empty grid or a click outside a named
		// column ends here without clearing lastMouseDownHitInfo.
		if (gridHitInfo == null || gridHitInfo.Column == null || gridHitInfo.Column.Name == null || lastMouseDownHitInfo == null || !Equals(lastMouseDownHitInfo, gridHitInfo) || gridView.RowCount == 0)
		{
			return;
		}
		FinishPendingEditor();
		if (gridHitInfo.InColumnPanel && gridHitInfo.Column == colFix && !colFix.OptionsColumn.ReadOnly)
		{
			// The toggle direction comes from row 0 alone. If row 0 is unfixed, every
			// in-calculation row becomes fixed; otherwise all become unfixed. Rows not in
			// calculation keep their value.
			bool fixAllRows = gridView.GetDataRow(0) is CombinatoricsParametersDS.IngredientRow { fix: false };
			for (int i = 0; i < gridView.DataRowCount; i++)
			{
				if (gridView.GetDataRow(i) is CombinatoricsParametersDS.IngredientRow ingredientRow && ingredientRow.InCalculation)
				{
					ingredientRow.fix = fixAllRows;
					// Fixed concentration and fixed formulation concentration are kept mutually
					// exclusive: turning one on clears the other.
					if (fixAllRows)
					{
						ingredientRow.FixFormulationConcentration = false;
					}
				}
			}
			UpdateButtonCalculate();
		}
		if (gridHitInfo.InColumnPanel && gridHitInfo.Column == colFixFormulationConcentration && !colFixFormulationConcentration.OptionsColumn.ReadOnly)
		{
			// This mirrors the fix toggle above, taking its direction from row 0's
			// FixFormulationConcentration.
			bool fixAllFormulationConcentrations = gridView.GetDataRow(0) is CombinatoricsParametersDS.IngredientRow { FixFormulationConcentration: false };
			for (int j = 0; j < gridView.DataRowCount; j++)
			{
				if (gridView.GetDataRow(j) is CombinatoricsParametersDS.IngredientRow ingredientRow && ingredientRow.InCalculation)
				{
					ingredientRow.FixFormulationConcentration = fixAllFormulationConcentrations;
					if (fixAllFormulationConcentrations)
					{
						ingredientRow.fix = false;
					}
				}
			}
			UpdateButtonCalculate();
		}
		if (gridHitInfo.InRowCell && gridHitInfo.Column == colRemove)
		{
			// Rows of type 6 or 8 cannot be removed. The method returns here, before the summary
			// update and the reset of lastMouseDownHitInfo.
			if (!(gridView.GetDataRow(gridHitInfo.RowHandle) is CombinatoricsParametersDS.IngredientRow { IngredientType: not 6, IngredientType: not 8 } ingredientRow))
			{
				return;
			}
			if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.PHYSICAL_SAMPLE_INK)
			{
				// In physical-sample ink mode, the ingredient of the first solid recipe row cannot
				// be removed.
				if (ingredientRow.Ingredient_OID == ((SampleDS)taskController.PhysicalSample).SolidRecipe[0].Ingredient_OID)
				{
					MessageBoxHelper.Instance.Warning("REMOVE_OF_BINDER_NOT_ALLOWED");
					return;
				}
				// For a batch correction, any ingredient still present in a non-deleted solid
				// recipe row of the sample is also protected.
				if (((FormulationParametersDS)taskController.FormulationParameters).FormulationParameter[0].IsABatchCorrection())
				{
					Guid ingredient_OID = ingredientRow.Ingredient_OID;
					foreach (SampleDS.SolidRecipeRow solidRecipeRow in ((SampleDS)taskController.PhysicalSample).SolidRecipe)
					{
						if (solidRecipeRow.RowState != DataRowState.Deleted && solidRecipeRow.Ingredient_OID == ingredient_OID)
						{
							MessageBoxHelper.Instance.Warning("REMOVE_INGREDIENT_NOT_ALLOWED");
							return;
						}
					}
				}
			}
			// Removal does not delete the row. It clears the flags and concentrations so the row
			// drops out of the calculation but stays in the table.
			ingredientRow.fix = false;
			ingredientRow.Pot1 = false;
			ingredientRow.Pot2 = false;
			ingredientRow.Pot3 = false;
			ingredientRow.InCalculation = false;
			ingredientRow.Mandatory = false;
			ingredientRow.fixConc = 0.0;
			ingredientRow.FormulationConcentration = 0.0;
			gridViewRecipe.ClearSelection();
			// Focus steps one row away and back, down from the first row and up otherwise, so the
			// focused row ends where it started.
			int focusStep = (gridViewRecipe.IsFirstRow ? 1 : (-1));
			gridViewRecipe.MoveBy(focusStep);
			gridViewRecipe.MoveBy(-focusStep);
			ScaleOneRow();
			IsValid();
			UpdateButtonCalculate();
			((CombinatoricsParametersDS)taskController.CombinatoricsParametersForManualRecipe).ManuallyChanged = true;
		}
		// Runs after every click that passed the hit checks above, so footer totals reflect
		// toggles and removals.
		gridViewRecipe.UpdateTotalSummary();
		lastMouseDownHitInfo = null;
	}

	private void gridViewRecipe_LostFocus(object sender, EventArgs e)
	{
		gridViewRecipe.RefreshData();
	}

	private void gridViewRecipe_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
	{
		if (e.Column == colFixFormulationConcentration)
		{
			// Centers the check edit horizontally in the footer cell. For example, a cell at X=100
			// with width 80 and a preferred width of 20 puts it at X=130.
			checkEditFixFormulationConcentrationSummary.Location = new System.Drawing.Point(e.Info.Bounds.Location.X + (e.Info.Bounds.Size.Width - checkEditFixFormulationConcentrationSummary.PreferredSize.Width) / 2, e.Info.Bounds.Location.Y);
			((CustomDrawEventArgs)e).Handled = true;
		}
		else if (e.Column == colFormulationConcentration || e.Column == colHeavyInkAmount || e.Column == colPRInkAmount || e.Column == colPasteInkAmount)
		{
			spinEditFormulationConcentrationSummary.Location = e.Info.Bounds.Location;
			spinEditFormulationConcentrationSummary.Size = e.Info.Bounds.Size;
			spinEditFormulationConcentrationSummary.Visible = true;
			// The footer total is read from the summary value the grid computed for this cell.
			decimal footerTotal = Convert.ToDecimal(((FooterCellInfoArgs)e.Info).Value);
			// When the summary is not fixed and differs from the footer total by more than 1e-7,
			// the spin edit follows the footer and a new prediction runs.
			if (!checkEditFixFormulationConcentrationSummary.Checked && Math.Abs(spinEditFormulationConcentrationSummary.Value - footerTotal) > 1E-07m)
			{
				if (spinEditFormulationConcentrationSummary.Visible)
				{
					spinEditFormulationConcentrationSummary.Value = footerTotal;
				}
				AutomaticPredict();
			}
			// The spin edit takes its display, edit and mask format from the column being painted.
			spinEditFormulationConcentrationSummary.Properties.DisplayFormat.FormatString = e.Column.DisplayFormat.FormatString;
			spinEditFormulationConcentrationSummary.Properties.EditFormat.FormatString = e.Column.DisplayFormat.FormatString;
			spinEditFormulationConcentrationSummary.Properties.EditMask = e.Column.DisplayFormat.FormatString;
		}
		else if (e.Column == colConcentration && Math.Abs(100m - (decimal)((FooterCellInfoArgs)e.Info).Value) < 1E-07m)
		{
			AutomaticPredict();
		}
		checkEditFixFormulationConcentrationSummary.Visible = colFixFormulationConcentration.Visible;
		checkEditFixFormulationConcentrationSummary.Enabled = !colFixFormulationConcentration.OptionsColumn.ReadOnly;
		// This runs after the branches above, so each footer paint ends with the summary spin edit
		// shown only while an amount or concentration column is shown.
		spinEditFormulationConcentrationSummary.Visible = colFormulationConcentration.Visible || colHeavyInkAmount.Visible || colPRInkAmount.Visible || colPasteInkAmount.Visible;
		spinEditFormulationConcentrationSummary.BackColor = colFixFormulationConcentration.AppearanceCell.BackColor;
	}

	/// <summary>
	/// This must be paired with EndUpdate; it suspends redraw of the recipe grid and the four
	/// ingredient controls together.
	/// </summary>
	private void BeginUpdate()
	{
		gridControlRecipe.BeginUpdate();
		controlBindersAdditives.BeginUpdate();
		controlBWEffects.BeginUpdate();
		controlColorants.BeginUpdate();
		controlLeftovers.BeginUpdate();
	}

	private void EndUpdate()
	{
		gridControlRecipe.EndUpdate();
		controlBindersAdditives.EndUpdate();
		controlBWEffects.EndUpdate();
		controlColorants.EndUpdate();
		controlLeftovers.EndUpdate();
	}

	private void UpdateButtonCalculate()
	{
		// Calculate is enabled only when not every in-calculation row has a fixed concentration
		// and not every one has a fixed formulation amount.
		buttonCalculate.Enabled = !((CombinatoricsParametersDS)taskController.CombinatoricsParametersForManualRecipe).DoAllInCalculationRowsAlsoHaveFixedConcentrations() && !((CombinatoricsParametersDS)taskController.CombinatoricsParametersForManualRecipe).DoAllInCalculationRowsAlsoHaveFixedFormulationAmounts();
	}

	private void UpdateShadePreview()
	{
		shadePreview1.BeginInit();
		// The backing comes from Backing if it holds a sample, otherwise from the working physical
		// sample's backing. If neither holds one, the backing spectra and label are left
		// unchanged.
		if (taskController.Backing != null && ((SampleDS)taskController.Backing).Sample.Count > 0)
		{
			labelBackingName.Text = ((SampleDS)taskController.Backing).Sample[0].Name;
			int numberOfOverWhiteSpectras = taskController.Backing.NumberOfOverWhiteSpectras;
			int numberOfOverBlackSpectras = taskController.Backing.NumberOfOverBlackSpectras;
			// With only over-white spectra, the white spectrum fills both the white and black
			// slots. With both kinds, each goes to its own slot. With no over-white spectra, both
			// slots are cleared.
			if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
			{
				shadePreview1.BackingWhite = taskController.Backing.OverWhiteSpectrum;
				shadePreview1.BackingBlack = taskController.Backing.OverWhiteSpectrum;
			}
			else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
			{
				shadePreview1.BackingWhite = taskController.Backing.OverWhiteSpectrum;
				shadePreview1.BackingBlack = taskController.Backing.OverBlackSpectrum;
			}
			else
			{
				shadePreview1.BackingWhite = null;
				shadePreview1.BackingBlack = null;
			}
		}
		else if (taskController.WorkingPhysicalSampleBacking != null && ((SampleDS)taskController.WorkingPhysicalSampleBacking).Sample.Count > 0)
		{
			labelBackingName.Text = ((SampleDS)taskController.WorkingPhysicalSampleBacking).Sample[0].Name;
			int numberOfOverWhiteSpectras = taskController.WorkingPhysicalSampleBacking.NumberOfOverWhiteSpectras;
			int numberOfOverBlackSpectras = taskController.WorkingPhysicalSampleBacking.NumberOfOverBlackSpectras;
			if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
			{
				shadePreview1.BackingWhite = taskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
				shadePreview1.BackingBlack = taskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
			}
			else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
			{
				shadePreview1.BackingWhite = taskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
				shadePreview1.BackingBlack = taskController.WorkingPhysicalSampleBacking.OverBlackSpectrum;
			}
			else
			{
				shadePreview1.BackingWhite = null;
				shadePreview1.BackingBlack = null;
			}
		}
		if (taskController.WorkingPhysicalSample != null && ((SampleDS)taskController.WorkingPhysicalSample).Sample.Count > 0)
		{
			int numberOfOverWhiteSpectras = taskController.WorkingPhysicalSample.NumberOfOverWhiteSpectras;
			int numberOfOverBlackSpectras = taskController.WorkingPhysicalSample.NumberOfOverBlackSpectras;
			// In this branch, a sample without over-white spectra leaves the physical sample
			// spectra unchanged; only an absent sample clears them.
			if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
			{
				shadePreview1.OverWhiteSpectraPhysicalSample = taskController.WorkingPhysicalSample.OverWhiteSpectrum;
				shadePreview1.OverBlackSpectraPhysicalSample = taskController.WorkingPhysicalSample.OverWhiteSpectrum;
			}
			else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
			{
				shadePreview1.OverWhiteSpectraPhysicalSample = taskController.WorkingPhysicalSample.OverWhiteSpectrum;
				shadePreview1.OverBlackSpectraPhysicalSample = taskController.WorkingPhysicalSample.OverBlackSpectrum;
			}
		}
		else
		{
			shadePreview1.OverWhiteSpectraPhysicalSample = null;
			shadePreview1.OverBlackSpectraPhysicalSample = null;
		}
		if (taskController.TargetCorrected != null && ((SampleDS)taskController.TargetCorrected).Sample.Count > 0)
		{
			int numberOfOverWhiteSpectras = ((SampleBO)taskController.TargetCorrected).NumberOfOverWhiteSpectras;
			int numberOfOverBlackSpectras = ((SampleBO)taskController.TargetCorrected).NumberOfOverBlackSpectras;
			if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
			{
				shadePreview1.OverWhiteSpectraStandard = ((SampleBO)taskController.TargetCorrected).OverWhiteSpectrum;
				shadePreview1.OverBlackSpectraStandard = ((SampleBO)taskController.TargetCorrected).OverWhiteSpectrum;
			}
			else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
			{
				shadePreview1.OverWhiteSpectraStandard = ((SampleBO)taskController.TargetCorrected).OverWhiteSpectrum;
				shadePreview1.OverBlackSpectraStandard = ((SampleBO)taskController.TargetCorrected).OverBlackSpectrum;
			}
			else
			{
				shadePreview1.OverWhiteSpectraStandard = null;
				shadePreview1.OverBlackSpectraStandard = null;
			}
		}
		// The predicted spectra are set inside this method's own BeginInit/EndInit block, which
		// contains UpdatePredictedShadePreview's nested pair.
		UpdatePredictedShadePreview();
		shadePreview1.EndInit();
	}

	private void UpdatePredictedShadePreview()
	{
		// Without a predicted recipe, the predicted spectra keep whatever the preview last held.
		if (taskController.PredictedRecipe != null && ((SampleDS)taskController.PredictedRecipe).Sample.Count > 0)
		{
			shadePreview1.BeginInit();
			int numberOfOverWhiteSpectras = taskController.PredictedRecipe.NumberOfOverWhiteSpectras;
			int numberOfOverBlackSpectras = taskController.PredictedRecipe.NumberOfOverBlackSpectras;
			if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
			{
				shadePreview1.OverWhiteSpectraPredicted = taskController.PredictedRecipe.OverWhiteSpectrum;
				shadePreview1.OverBlackSpectraPredicted = taskController.PredictedRecipe.OverWhiteSpectrum;
			}
			else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
			{
				shadePreview1.OverWhiteSpectraPredicted = taskController.PredictedRecipe.OverWhiteSpectrum;
				shadePreview1.OverBlackSpectraPredicted = taskController.PredictedRecipe.OverBlackSpectrum;
			}
			else
			{
				shadePreview1.OverWhiteSpectraPredicted = null;
				shadePreview1.OverBlackSpectraPredicted = null;
			}
			shadePreview1.EndInit();
		}
	}

	private void UpdateDeltaValues()
	{
		foreach (CombinatoricsParametersDS.IngredientRow ingredientRow in ((CombinatoricsParametersDS)taskController.CombinatoricsParametersForManualRecipe).Ingredient)
		{
			// A delta is written only when both the row's value and the physical value are
			// present; otherwise the old delta stays. For example, fixConc 12.5 with PhysicalConc
			// 10 gives DeltaConc 2.5.
			if (!ingredientRow.IsfixConcNull() && !ingredientRow.IsNull("PhysicalConc"))
			{
				ingredientRow["DeltaConc"] = ingredientRow.fixConc - (double)ingredientRow["PhysicalConc"];
			}
			if (!ingredientRow.IsFormulationConcentrationNull() && !ingredientRow.IsNull("PhysicalFormulation"))
			{
				ingredientRow["DeltaFormulation"] = ingredientRow.FormulationConcentration - (double)ingredientRow["PhysicalFormulation"];
			}
		}
	}

	private void UpdateSpinEditAmount()
	{
		// The flag blocks spinEditAmount_EditValueChanged while Value is set from code, so showing
		// the amount does not feed it back into the batch calculation.
		disableChangedEvent = true;
		double formulationAmount = taskController.GetFormulationAmount(taskController.CombinatoricsParametersForManualRecipe);
		spinEditAmount.Value = (decimal)formulationAmount;
		disableChangedEvent = false;
	}

	private void UpdateAfterPredictedRecipeChange()
	{
		if (taskController.PredictedRecipe != null && ((SampleDS)taskController.PredictedRecipe).Sample.Count > 0)
		{
			// The manual recipe ingredients are rebuilt from the predicted recipe, using the
			// volumetric flag of the first calculation parameter row.
			taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(industryType, taskController.PredictedRecipe, ((CalculationParametersDS)taskController.CalculationParameters).CalculationParameters[0].Volumetric);
			if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.FORMULATION_MODE)
			{
				foreach (CombinatoricsParametersDS.IngredientRow ingredientRow in ((CombinatoricsParametersDS)taskController.CombinatoricsParametersForManualRecipe).Ingredient)
				{
					// In formulation mode, mandatory ingredients left out of the prediction are
					// put back into the calculation with zero concentrations.
					if (ingredientRow.Mandatory && !ingredientRow.InCalculation)
					{
						ingredientRow.InCalculation = true;
						ingredientRow.FormulationConcentration = 0.0;
						ingredientRow.fixConc = 0.0;
					}
				}
			}
		}
		// Deltas are recomputed only while one of the delta columns is visible.
		if (colDeltaConc.Visible || colDeltaFormulation.Visible)
		{
			UpdateDeltaValues();
		}
		UpdatePredictedShadePreview();
		UpdateThicknessEdit();
	}
}
