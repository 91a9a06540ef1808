/*
 * Handles the recipe grid and the form's refresh helpers for manual recipe input. A mouse-up on
 * the grid does one of two things. A click on a fix-column header toggles that flag on every row
 * in the calculation. A click in the remove column takes an ingredient out of the calculation and
 * then rescales, revalidates and refreshes the calculate button. The footer-draw handler places
 * live summary editors over footer cells and starts automatic prediction when totals change. The
 * other helpers push the controller's backing, sample, target and predicted spectra into the shade
 * preview, recompute delta columns, reload the amount editor and rebuild ingredient rows from a
 * new predicted recipe, mostly through taskController and its
 * CombinatoricsParametersForManualRecipe dataset.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Linq;
using Selratia.Controls.UI;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.RecipeCalculation.PopupDialogs
{
	public partial class ManualRecipeInputForm : RootForm2
	{

		/// <summary>
		/// Acts on a click only when the release lands where lastMouseDownHitInfo recorded the
		/// press. Header clicks toggle the fix columns, and cells in the remove column remove an
		/// ingredient.
		/// </summary>
		private void gridViewRecipe_MouseUp(object sender, MouseEventArgs e)
		{
			GridView view = sender as GridView;
			if (view == null)
				return;

			// Hit-tests the release point against the grid, so the code below knows whether it hit
			// a header (InColumnPanel) or a data cell (InRowCell), and in which column.
			GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
			if (hitInfo == null || hitInfo.Column == null || hitInfo.Column.Name == null)
				return;

			// Only handle a click when the same cell was pressed and released.
			if (lastMouseDownHitInfo == null || !Equals(lastMouseDownHitInfo, hitInfo))
				return;

			// An empty grid ends here, which also keeps GetDataRow(0) below from running with no
			// rows.
			if (view.RowCount == 0)
				return;
			// Runs before any row is read or changed, so whatever it settles happens before the
			// toggles and the removal.
			FinishPendingEditor();

			// Handle ingredient “fix” column
			if (hitInfo.InColumnPanel && hitInfo.Column == colFix && !colFix.OptionsColumn.ReadOnly)
			{
				// The new state is the opposite of row 0's flag, and every other row simply takes
				// it on. For example, if row 0 has fix=false, all rows in the calculation become
				// fixed. If row 0 is not an IngredientRow, newValue is false and all such rows are
				// cleared.
				var firstRow = view.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;
				bool newValue = firstRow != null && !firstRow.fix;

				for (int i = 0; i < view.DataRowCount; i++)
				{
					var row = view.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
					// Rows outside the calculation keep their flag untouched.
					if (row != null && row.InCalculation)
					{
						row.fix = newValue;
						// fix and FixFormulationConcentration are kept exclusive: turning one on
						// clears the other on the same row.
						if (newValue)
							row.FixFormulationConcentration = false;
					}
				}
				// The enabled state depends on whether every row in the calculation is now fixed.
				UpdateButtonCalculate();
			}

			// Handle “fix formulation concentration”
			if (hitInfo.InColumnPanel && hitInfo.Column == colFixFormulationConcentration && !colFixFormulationConcentration.OptionsColumn.ReadOnly)
			{
				// Same toggle scheme as the fix column, with row 0's FixFormulationConcentration
				// deciding the new state.
				var firstRow = view.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;
				bool newValue = firstRow != null && !firstRow.FixFormulationConcentration;

				for (int i = 0; i < view.DataRowCount; i++)
				{
					var row = view.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
					if (row != null && row.InCalculation)
					{
						row.FixFormulationConcentration = newValue;
						if (newValue)
							row.fix = false;
					}
				}
				UpdateButtonCalculate();
			}

			// A cell click in the remove column takes that row's ingredient out of the
			// calculation.
			if (hitInfo.InRowCell && hitInfo.Column == colRemove)
			{
				// remove row
				var ingredientRow = view.GetDataRow(hitInfo.RowHandle) as CombinatoricsParametersDS.IngredientRow;

				// In reformulation based on a saved recipe, two guards can block the removal
				// before any row is touched.
				if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.REFORMULATION_BASED_ON_SAVED_RECIPE)
				{
					// The ingredient of the first solid recipe row cannot be removed; the warning
					// key names it the binder.
					if (ingredientRow != null && ingredientRow.Ingredient_OID == taskController.PhysicalSample.SolidRecipe[0].Ingredient_OID)
					{
						MessageBoxHelper.Instance.Warning("REMOVE_OF_BINDER_NOT_ALLOWED");
						return;
					}
					// For a batch correction, no ingredient that appears in the saved solid recipe
					// may be removed.
					if (taskController.FormulationParameters.FormulationParameter[0].IsABatchCorrection() && ingredientRow != null)
					{
						Guid ingredient_OID = ingredientRow.Ingredient_OID;
						foreach (SampleDS.SolidRecipeRow row in taskController.PhysicalSample.SolidRecipe)
						{
							// Deleted rows are skipped because ADO.NET throws when a deleted row's
							// current values are read.
							if (row.RowState != System.Data.DataRowState.Deleted && row.Ingredient_OID == ingredient_OID)
							{
								MessageBoxHelper.Instance.Warning("REMOVE_INGREDIENT_NOT_ALLOWED");
								return;
							}
						}
					}
				}

				// The row is not deleted from the dataset. Its flags are cleared and its amounts
				// set to zero, so it stays listed but leaves the calculation.
				if (ingredientRow != null)
				{
					ingredientRow.fix = false;
					ingredientRow.Pot1 = false;
					ingredientRow.Pot2 = false;
					ingredientRow.Pot3 = false;
					ingredientRow.InCalculation = false;
					ingredientRow.Mandatory = false;
					ingredientRow.fixConc = 0.0;
					ingredientRow.FormulationConcentration = 0.0;
				}

				// Work around for refreshing the removed row, clear the selection (BEFORE the MoveBy actions because row index changes)
				// Then move by one row down or up (depend on first or last row)
				// so no single cell stays visible from the previous row
				// Move with -1, then with 1 back to the current to avoid scrolling effects
				gridViewRecipe.ClearSelection();
				// On the first row the move goes down and back; otherwise it goes up and back, so
				// the focused row ends where it started.
				int moveDirection = gridViewRecipe.IsFirstRow ? 1 : -1;
				gridViewRecipe.MoveBy(moveDirection);
				gridViewRecipe.MoveBy(-moveDirection);

				// Scaling, validation and the button state are refreshed after the row has left
				// the calculation.
				ScaleOneRow();
				IsValid();
				UpdateButtonCalculate();

				// Marks the parameters as edited by hand after a removal.
				taskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
			}

			// Reached after header toggles and removals alike, so footer totals reflect the
			// changed rows.
			gridViewRecipe.UpdateTotalSummary();
			// Cleared so the next release needs a fresh press before it counts as a click.
			lastMouseDownHitInfo = null;
		}

		private void gridViewRecipe_LostFocus(object sender, EventArgs e)
        {
            // Refresh data to remove focus rectangle when the control loses focus
            gridViewRecipe.RefreshData();
        }

		/// <summary>
		/// Does not paint these footer cells itself; it moves real editor controls over them and
		/// keeps their state in sync with the columns.
		/// </summary>
		private void gridViewRecipe_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
		{
			try
			{
				if (e?.Column == null || e.Info == null || this.colFixFormulationConcentration == null || this.colFormulationConcentration == null)
					return;

				// TFS #21488
				if (e.Column == colFixFormulationConcentration)
				{
					if (checkEditFixFormulationConcentrationSummary?.PreferredSize == null)
						return;
					// Centres the check box horizontally in the cell: X = cell X + (cell width −
					// box width) / 2. For a cell at X=100 that is 60 wide and a box 20 wide, X =
					// 100 + 20 = 120. Setting Handled suppresses the default footer text.
					checkEditFixFormulationConcentrationSummary.Location = new Point(e.Info.Bounds.Location.X + (e.Info.Bounds.Size.Width - checkEditFixFormulationConcentrationSummary.PreferredSize.Width) / 2, e.Info.Bounds.Location.Y);
					e.Handled = true;
				}
				else if (e.Column == colFormulationConcentration || e.Column == colHeavyInkAmount || e.Column == colPRInkAmount || e.Column == colPasteInkAmount) // TFS #23308 
				{
					// The ink amount columns share this branch, so whichever of these footer cells
					// is drawn sets the spin editor's position and size.
					if (spinEditFormulationConcentrationSummary == null || checkEditFixFormulationConcentrationSummary == null || e.Column?.DisplayFormat == null || e.Info.Value == null)
						return;
					spinEditFormulationConcentrationSummary.Location = new Point(e.Info.Bounds.Location.X, e.Info.Bounds.Location.Y);
					spinEditFormulationConcentrationSummary.Size = e.Info.Bounds.Size;

					double? footerValue = e.Info.Value as double?;
					// A footer value that is not a double becomes 0.
					decimal newValue = (decimal)(footerValue ?? 0);

					// Only update if not checked and value changed significantly
					if (!checkEditFixFormulationConcentrationSummary.Checked &&
						Math.Abs(spinEditFormulationConcentrationSummary.Value - newValue) > 0.0000001m &&
						spinEditFormulationConcentrationSummary.Visible)
					{
						// Because the footer repaints often, the tolerance check stops
						// AutomaticPredict from running on every paint while the total is
						// unchanged.
						spinEditFormulationConcentrationSummary.Value = newValue;
						AutomaticPredict();
					}

					// The column's format string is copied to display, edit and mask, so the
					// editor shows the same digits as the footer.
					spinEditFormulationConcentrationSummary.Properties.DisplayFormat.FormatString = e.Column.DisplayFormat.FormatString;
					spinEditFormulationConcentrationSummary.Properties.EditFormat.FormatString = e.Column.DisplayFormat.FormatString;
					spinEditFormulationConcentrationSummary.Properties.EditMask = e.Column.DisplayFormat.FormatString;
				}
				else if (e.Column == colConcentration)
				{
					double? footerValue = e.Info.Value as double?;
					if (!footerValue.HasValue || double.IsNaN(footerValue.Value))
						return;
					// Prediction starts when the concentration column totals 100 within 1e-7.
					if (Math.Abs(100.0 - footerValue.Value) < 0.0000001)
					{
						AutomaticPredict();
					}
				}

				// Visible and enabled state updates
				checkEditFixFormulationConcentrationSummary.Visible = colFixFormulationConcentration.Visible;
				checkEditFixFormulationConcentrationSummary.Enabled = !colFixFormulationConcentration.OptionsColumn.ReadOnly;
				// In the inks industry the spin editor is shown and enabled even when the
				// formulation concentration column is hidden or read-only.
				spinEditFormulationConcentrationSummary.Visible = colFormulationConcentration.Visible || currentIndustry == Selratia.Domain.Constants.INDUSTRY_GUID.INKS;
				spinEditFormulationConcentrationSummary.Enabled = (!colFormulationConcentration.OptionsColumn.ReadOnly) || currentIndustry == Selratia.Domain.Constants.INDUSTRY_GUID.INKS;
				spinEditFormulationConcentrationSummary.BackColor = colFixFormulationConcentration.AppearanceCell.BackColor;
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown, so a failure cannot escape the paint event.
				Log?.Error("Error in gridViewRecipe_CustomDrawFooterCell.", ex);
			}
		}

		/// <summary>
		/// Suspends redraw on the recipe grid and the four ingredient controls. EndUpdate releases
		/// the same five in the same order.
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
			// The button is disabled when either check holds: all rows in the calculation have
			// fixed concentrations, or all have fixed formulation amounts.
			buttonCalculate.Enabled = !(taskController.CombinatoricsParametersForManualRecipe.DoAllInCalculationRowsAlsoHaveFixedConcentrations() || taskController.CombinatoricsParametersForManualRecipe.DoAllInCalculationRowsAlsoHaveFixedFormulationAmounts());
		}

		private void UpdateShadePreview()
		{
			// BeginInit/EndInit bracket all spectrum assignments so the preview takes them as one
			// change.
			shadePreview1.BeginInit();

			// Backing is preferred over the working sample's backing. If neither has a sample, the
			// label and backing spectra keep their previous values.
			if (taskController.Backing != null && taskController.Backing.Sample.Count > 0)
			{
				labelBackingName.Text = taskController.Backing.Sample[0].Name;
				int numberOfOverWhiteSpectras = taskController.Backing.NumberOfOverWhiteSpectras;
				int numberOfOverBlackSpectras = taskController.Backing.NumberOfOverBlackSpectras;
				// There are three cases. With white spectra only, the over-white spectrum fills
				// both slots. With both kinds, each slot gets its own. Otherwise both slots are
				// cleared.
				if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
				{
					shadePreview1.BackingWhite = (IOverWhiteSpectrum)taskController.Backing.OverWhiteSpectrum;
					shadePreview1.BackingBlack = (IOverBlackSpectrum)taskController.Backing.OverWhiteSpectrum;
				}
				else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
				{
					shadePreview1.BackingWhite = (IOverWhiteSpectrum)taskController.Backing.OverWhiteSpectrum;
					shadePreview1.BackingBlack = (IOverBlackSpectrum)taskController.Backing.OverBlackSpectrum;
				}
				else
				{
					shadePreview1.BackingWhite = (IOverWhiteSpectrum)null;
					shadePreview1.BackingBlack = (IOverBlackSpectrum)null;
				}
			}
			else if (taskController.WorkingPhysicalSampleBacking != null && taskController.WorkingPhysicalSampleBacking.Sample.Count > 0)
			{
				labelBackingName.Text = taskController.WorkingPhysicalSampleBacking.Sample[0].Name;
				int numberOfOverWhiteSpectras = taskController.WorkingPhysicalSampleBacking.NumberOfOverWhiteSpectras;
				int numberOfOverBlackSpectras = taskController.WorkingPhysicalSampleBacking.NumberOfOverBlackSpectras;
				if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
				{
					shadePreview1.BackingWhite = (IOverWhiteSpectrum)taskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
					shadePreview1.BackingBlack = (IOverBlackSpectrum)taskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
				}
				else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
				{
					shadePreview1.BackingWhite = (IOverWhiteSpectrum)taskController.WorkingPhysicalSampleBacking.OverWhiteSpectrum;
					shadePreview1.BackingBlack = (IOverBlackSpectrum)taskController.WorkingPhysicalSampleBacking.OverBlackSpectrum;
				}
				else
				{
					shadePreview1.BackingWhite = (IOverWhiteSpectrum)null;
					shadePreview1.BackingBlack = (IOverBlackSpectrum)null;
				}
			}

			// A working sample that exists but has no over-white spectrum matches neither branch,
			// so its preview slots keep their earlier values.
			if (taskController.WorkingPhysicalSample != null && taskController.WorkingPhysicalSample.Sample.Count > 0)
			{
				int numberOfOverWhiteSpectras = taskController.WorkingPhysicalSample.NumberOfOverWhiteSpectras;
				int numberOfOverBlackSpectras = taskController.WorkingPhysicalSample.NumberOfOverBlackSpectras;
				if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
				{
					shadePreview1.OverWhiteSpectraPhysicalSample = (IOverWhiteSpectrum)taskController.WorkingPhysicalSample.OverWhiteSpectrum;
					shadePreview1.OverBlackSpectraPhysicalSample = (IOverBlackSpectrum)taskController.WorkingPhysicalSample.OverWhiteSpectrum;
				}
				else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
				{
					shadePreview1.OverWhiteSpectraPhysicalSample = (IOverWhiteSpectrum)taskController.WorkingPhysicalSample.OverWhiteSpectrum;
					shadePreview1.OverBlackSpectraPhysicalSample = (IOverBlackSpectrum)taskController.WorkingPhysicalSample.OverBlackSpectrum;
				}
			}
			else
			{
				shadePreview1.OverWhiteSpectraPhysicalSample = (IOverWhiteSpectrum)null;
				shadePreview1.OverBlackSpectraPhysicalSample = (IOverBlackSpectrum)null;
			}
			// There is no outer else here, so a missing or empty TargetCorrected leaves the
			// standard slots as they were.
			if (taskController.TargetCorrected != null && taskController.TargetCorrected.Sample.Count > 0)
			{
				int numberOfOverWhiteSpectras = taskController.TargetCorrected.NumberOfOverWhiteSpectras;
				int numberOfOverBlackSpectras = taskController.TargetCorrected.NumberOfOverBlackSpectras;
				if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
				{
					shadePreview1.OverWhiteSpectraStandard = (IOverWhiteSpectrum)taskController.TargetCorrected.OverWhiteSpectrum;
					shadePreview1.OverBlackSpectraStandard = (IOverBlackSpectrum)taskController.TargetCorrected.OverWhiteSpectrum;
				}
				else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
				{
					shadePreview1.OverWhiteSpectraStandard = (IOverWhiteSpectrum)taskController.TargetCorrected.OverWhiteSpectrum;
					shadePreview1.OverBlackSpectraStandard = (IOverBlackSpectrum)taskController.TargetCorrected.OverBlackSpectrum;
				}
				else
				{
					shadePreview1.OverWhiteSpectraStandard = (IOverWhiteSpectrum)null;
					shadePreview1.OverBlackSpectraStandard = (IOverBlackSpectrum)null;
				}
			}
			// Runs inside the outer BeginInit, so its own Begin/EndInit pair is nested within it.
			UpdatePredictedShadePreview();
			shadePreview1.EndInit();
		}

		private void UpdatePredictedShadePreview()
		{
			// Without a predicted sample nothing is touched, and the previous predicted spectra
			// stay shown.
			if (taskController.PredictedRecipe != null && taskController.PredictedRecipe.Sample.Count > 0)
			{
				shadePreview1.BeginInit();
				int numberOfOverWhiteSpectras = taskController.PredictedRecipe.NumberOfOverWhiteSpectras;
				int numberOfOverBlackSpectras = taskController.PredictedRecipe.NumberOfOverBlackSpectras;
				if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras == 0)
				{
					shadePreview1.OverWhiteSpectraPredicted = (IOverWhiteSpectrum)taskController.PredictedRecipe.OverWhiteSpectrum;
					shadePreview1.OverBlackSpectraPredicted = (IOverBlackSpectrum)taskController.PredictedRecipe.OverWhiteSpectrum;
				}
				else if (numberOfOverWhiteSpectras > 0 && numberOfOverBlackSpectras > 0)
				{
					shadePreview1.OverWhiteSpectraPredicted = (IOverWhiteSpectrum)taskController.PredictedRecipe.OverWhiteSpectrum;
					shadePreview1.OverBlackSpectraPredicted = (IOverBlackSpectrum)taskController.PredictedRecipe.OverBlackSpectrum;
				}
				else
				{
					shadePreview1.OverWhiteSpectraPredicted = (IOverWhiteSpectrum)null;
					shadePreview1.OverBlackSpectraPredicted = (IOverBlackSpectrum)null;
				}
				shadePreview1.EndInit();
			}
		}

		private void UpdateDeltaValues()
		{
			foreach (var r in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
			{
				if (!r.IsfixConcNull() && !r.IsNull("PhysicalConc"))
				{
					// Delta = set value − physical value. For example, fixConc 12.5 with
					// PhysicalConc 10 gives DeltaConc 2.5. When either side is null the old delta
					// stays.
					r["DeltaConc"] = r.fixConc - (double)r["PhysicalConc"];
				}
				if (!r.IsFormulationConcentrationNull() && !r.IsNull("PhysicalFormulation"))
				{
					r["DeltaFormulation"] = r.FormulationConcentration - (double)r["PhysicalFormulation"];
				}
			}
		}

		private void UpdateSpinEditAmount()
		{
			// The flag is raised only around this programmatic assignment and lowered right after.
			disableChangedEvent = true;
			spinEditAmount.Value = (decimal)taskController.GetFormulationAmount(taskController.CombinatoricsParametersForManualRecipe);
			disableChangedEvent = false;
		}

		private void UpdateAfterPredictedRecipeChange()
		{
			if (taskController.PredictedRecipe != null && taskController.PredictedRecipe.Sample.Count > 0)
			{
				// Rebuilds the ingredient rows from the predicted recipe, using the colorant set's
				// industry and the volumetric setting.
				taskController.CombinatoricsParametersForManualRecipe.InitWithRecipeDs(Selratia.Domain.Constants.IndustryTypeSafe.FromGuid(taskController.ColorantSet.Industry_OID), taskController.PredictedRecipe, taskController.CalculationParameters.CalculationParameters[0].Volumetric);
				if (taskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.MANUAL_INPUT)
				{
					foreach (var ingredientRow in taskController.CombinatoricsParametersForManualRecipe.Ingredient)
					{
						// In manual input mode, mandatory ingredients dropped from the calculation
						// are put back in, with zero concentration and zero formulation amount.
						if (ingredientRow.Mandatory && !ingredientRow.InCalculation)
						{
							ingredientRow.InCalculation = true;
							ingredientRow.FormulationConcentration = 0.0;
							ingredientRow.fixConc = 0.0;
						}
					}
				}
			}
			// Deltas are computed only when one of the delta columns is visible.
			if (colDeltaConc.Visible || colDeltaFormulation.Visible)
			{
				UpdateDeltaValues();
			}
			UpdatePredictedShadePreview();
			UpdateThicknessEdit();
		}
	}
}
