/*
 * Handles the button, grid and closing events of an ink physical-sample editor: it gets spectra by
 * measurement, manual input or copying from a catalog shade, edits ingredient rows in a recipe
 * grid, and saves the result. Spectra from all three input paths go into SpectrumBO entries in
 * TaskController.State under two keys, one for over white and one for over black. Saving validates
 * the form, recalculates the working sample, then persists the physical, corrected and predicted
 * samples and the result row through TaskController. lastMouseDownHitInfo links MouseDown to
 * MouseUp, and InitFormulationType fills formulationDs, formulationRow and formulationType, which
 * saving and scaling read later.
 */
using System;
using static Microsoft.ApplicationBlocks.UIProcess.State;
using static Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using DevExpress.XtraEditors;
using Selratia.Ui.Message.Windows;
using Selratia.Framework.Windows;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors.Controls;
using Selratia.Startup.Common.Abstractions;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using DevExpress.XtraEditors.ViewInfo;
using Selratia.Ui;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using C5.Windows.Utils;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Specify.Infrastructure;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using CombinatoricsParametersDS = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.RecipeCalculation.PopupDialogs;

public partial class InkPhysicalSampleEditor : RootForm2
{
    /// <summary>
    /// Commits the pending grid row, builds a pipe-separated string "contrast|YData|specular" and
    /// stores it in a named thread data slot on the current thread before measuring. For example, a
    /// null contrast, YData "y" and no spectrum conditions give "0|y|SPIN".
    /// </summary>
    private void buttonMeasure_Click(object sender, EventArgs e)
    {
        gridViewRecipe.UpdateCurrentRow();

        var numberOfOverBlackSpectras = TaskController.WorkingPhysicalSampleBacking.NumberOfOverBlackSpectras;
        // Reuses the slot named SimulatorMurksSlot or allocates it; data set in it is seen only on
        // this thread.
        var simulatorMurksSlot = Thread.GetNamedDataSlot("SimulatorMurksSlot") ?? Thread.AllocateNamedDataSlot("SimulatorMurksSlot");
        var sample = TaskController.Target;
        var angle = SampleBO.GetDefaultAngleSpectrumSequence(sample.Sample[0]);
        var initialRow = 0;
        var rowState = 0;

        // rowState counts every row, deleted ones included, so initialRow is a position in the
        // whole Spectrum table. With rows [deleted, live seq 1, live seq = angle], initialRow
        // becomes 2; if nothing matches it stays 0 and Spectrum[0] is used.
        foreach (SampleDS.SpectrumRow row in sample.Spectrum)
        {
            if (row.RowState != DataRowState.Deleted && row.Sequence == angle)
            {
                initialRow = rowState;
                break;
            }

            rowState++;
        }

        var simulatorData = (sample.Sample[0].IsContrastNull() ? 0d : sample.Sample[0].Contrast).ToString() + "|"
                            + sample.Spectrum[initialRow].YData + "|" 
                            + ((sample.SpectrumConditions.Count > 0 
                                && !sample.SpectrumConditions[0].IsSpecularNull()) 
                                ? sample.SpectrumConditions[0].Specular 
                                : "SPIN");

        Thread.SetData(simulatorMurksSlot, simulatorData);

        // With no over-black spectra only the over-white measurement is requested; otherwise both
        // are requested, each going to its own state key.
        if (numberOfOverBlackSpectras == 0)
        {
            Measure(LiteralsResx.MEASURE_OVER_WHITE, null, "{56266BA9-87FE-474b-B553-42272E2E6B88}", null);
        }
        else
        {
            Measure(
                LiteralsResx.MEASURE_OVER_WHITE, LiteralsResx.MEASURE_OVER_BLACK,
                "{56266BA9-87FE-474b-B553-42272E2E6B88}",
                "{78FB5B8D-0B24-4fff-A686-57F95E3DD149}");
        }
    }

    /// <summary>
    /// Opens manual spectrum input on a SampleBO wrapping the working physical sample, and asks for
    /// over-black data only when the backing expects over-black spectra. On OK the entered data is
    /// pushed into the state SpectrumBO entries. The null-conditional calls skip entries that are
    /// missing or not SpectrumBO.
    /// </summary>
    private void buttonManual_Click(object sender, EventArgs e)
    {
        var numberOfOverBlackSpectras = TaskController.WorkingPhysicalSampleBacking.NumberOfOverBlackSpectras;
        var sampleBO = new SampleBO(TaskController.WorkingPhysicalSample);
        var manualSpectrumInputForm = new ManualSpectrumInputForm
        {
            SampleBO = sampleBO,
            NeedOverWhite = true,
            NeedOverBlack = numberOfOverBlackSpectras > 0
        };

        // This may return either Cancel or OK
        if (manualSpectrumInputForm.ShowDialog() == DialogResult.OK)
        {
            (TaskController.State["{56266BA9-87FE-474b-B553-42272E2E6B88}"] as SpectrumBO)?.SetOverWhiteSpectrum(manualSpectrumInputForm.SampleBO);

            if (manualSpectrumInputForm.NeedOverBlack)
            {
                (TaskController.State["{78FB5B8D-0B24-4fff-A686-57F95E3DD149}"] as SpectrumBO)?.SetOverBlackSpectrum(manualSpectrumInputForm.SampleBO);
            }
        }

        // The form is shown modally, so it is disposed here explicitly.
        manualSpectrumInputForm.Dispose();
    }

    /// <summary>
    /// Fills a new SampleBO from the catalog shade selection and applies it only on OK with at
    /// least one sample row. The direct casts throw if a state entry is missing.
    /// </summary>
    private void buttonCopyFrom_Click(object sender, EventArgs e)
    {
        var form = new CatalogShadeSelectionForm();
        var sample = new SampleBO();
        form.SampleBO = sample;

        // This may return either Cancel or OK
        if (form.ShowDialog(this) == DialogResult.OK && sample.Sample.Count > 0)
        {
            ((SpectrumBO) TaskController.State["{56266BA9-87FE-474b-B553-42272E2E6B88}"])
                .SetOverWhiteSpectrum(sample);

            if (TaskController.WorkingPhysicalSampleBacking.NumberOfOverBlackSpectras > 0)
            {
                // A shade with a single spectrum has no over-black curve, so its over-white
                // spectrum is also written into the over-black entry; otherwise the over-black
                // part is used.
                if (sample.Spectrum.Count == 1)
                {
                    ((SpectrumBO) TaskController.State["{78FB5B8D-0B24-4fff-A686-57F95E3DD149}"])
                        .SetOverWhiteSpectrum(sample);
                }
                else
                {
                    ((SpectrumBO) TaskController.State["{78FB5B8D-0B24-4fff-A686-57F95E3DD149}"])
                        .SetOverBlackSpectrum(sample);
                }
            }

            // The name box keeps its text unless the chosen shade has a non-empty name.
            if (!sample.Sample[0].IsNameNull() && sample.Sample[0].Name.Length > 0)
            {
                textEditName.Text = sample.Sample[0].Name;
            }
        }

        form.Dispose();
    }

    /// <summary>
    /// The order of steps matters: the open cell editor is closed first so typed values reach the
    /// data rows before IsValid checks them, and the batch amount and withdrawal corrections run on
    /// the recalculated working sample.
    /// </summary>
    private void ButtonSaveSample_Click(object sender, EventArgs e)
    {
        this.FinishPendingEditor();

        if (!IsValid())
        {
            return;
        }

        // Set amount to sum of formulation concentrations. (only relevant in HG-mode)
        SetAmountToSumOfFormulationConcentration();

        CollectInstrumentCorrectionAndName();

        // Amount and formulation type are written back only while the formulation panel is shown.
        if(panelFormulation.Visible)
        {
            CopyAmountToFormulation();
            TaskController.WorkingPhysicalSample.Sample[0].FormulationType = (int)this.formulationType;
        }

        
        CalculateWorkingPhysicalSample();
        
        // Reset withdrawal data
        this.ReadWithdrawalAmountFromUi();

        // Update total amount (keep skeleton, change background and binder)
        PhysicalSampleEditorService.UpdateBatchAmount(TaskController.WorkingPhysicalSample, this.CurrentAmountType().Enum);

        // Correct main composition with binder mix according to new amount (i.e.: keep concentration ratio of binders)
        PhysicalSampleEditorService.CalcBatchAfterWithdrawal(TaskController.ColorantSet, TaskController.WorkingPhysicalSample, formulationDs, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);

        // Save and update fields
        ResultDS.ResultRow targetRow;

        // A locked result row is never overwritten: a new row is added and selected, and
        // replaceExistingRow later skips UpdatePhysicalSample. For an unlocked row, the old
        // physical sample rows are deleted and saved first so the deletions reach the database
        // before the new data is set.
        var replaceExistingRow = false;
        if (TaskController.SelectedResultRow.IsLocked)
        {
            targetRow = TaskController.Result.AddNewRow();
            TaskController.SelectedResultRow = targetRow;
            replaceExistingRow = true;
        }
        else
        {
            targetRow = TaskController.SelectedResultRow;
            // Delete old samples from the sample estimation in database
            for (var i = TaskController.PhysicalSample.Sample.Count - 1; i >= 0; i--)
            {
                TaskController.PhysicalSample.Sample[i].Delete();
            }

            Samples.SaveSamples(TaskController.PhysicalSample);
        }

        // A value of 2 entered in the form's current unit is converted, so the stored thickness is
        // always in millimetres.
        var thickness = textEditThickness.GetTextEditValueAsDouble();
        var thicknessUnit = TaskController.GetThicknessUnit();

        // We always store the measured sample thickness in mm
        thickness = ThicknessUnit.ThicknessToMillimeter(thickness, thicknessUnit);

        // Patch contrast to allow for back-calculating the measured reflectance curve (by summation)
        var contrast = TaskController.WorkingPhysicalSample.CalculatedContrast;

        // Contrast, thickness and the backing sample id are written to the working sample before
        // it is copied into PhysicalSample, so the copy carries them.
        TaskController.WorkingPhysicalSample.Sample[0].Contrast = contrast;
        
        TaskController.WorkingPhysicalSample.Sample[0].Thickness = thickness;

        TaskController.WorkingPhysicalSample.Sample[0].Backing_Sample_OID = TaskController.WorkingPhysicalSampleBacking.Sample[0].Sample_OID;
        

        // After Set, CreateNewGuids gives the copied sample new ids, and only then are its
        // colorimetry and Sample_OID read into the result row, so the row points at the new id.
        TaskController.PhysicalSample.Set(TaskController.WorkingPhysicalSample);
        TaskController.PhysicalSample.CreateNewGuids();
        targetRow.L = TaskController.PhysicalSample.Sample[0].L;
        targetRow.a = TaskController.PhysicalSample.Sample[0].a;
        targetRow.b = TaskController.PhysicalSample.Sample[0].b;
        targetRow.C = TaskController.PhysicalSample.Sample[0].C;
        targetRow.h = TaskController.PhysicalSample.Sample[0].h;
        targetRow.Physical_Sample_OID = TaskController.PhysicalSample.Sample[0].Sample_OID;


        // Save sample estimation
        Samples.SaveSamples(TaskController.PhysicalSample);
        TaskController.AddToSampleCache(TaskController.PhysicalSample);

        // Update PhysicalSampleCorrected and PredictedRecipe
        TaskController.CopySampleToCorrected(TaskController.PhysicalSample, TaskController.PhysicalSampleCorrected);
        // The corrected sample and the predicted recipe are both derived from PhysicalSample, and
        // each gets new guids so the three saved samples have distinct ids.
        TaskController.PhysicalSampleCorrected.CreateNewGuids();

        TaskController.CopySampleToCorrected(TaskController.PhysicalSample, TaskController.PredictedRecipe);
        TaskController.PredictedRecipe.CreateNewGuids();
        // The predicted recipe drops the render correction, takes the physical sample's fix flags,
        // is typed as predicted by formulation and loses its manually changed flag. Its id and
        // color preview go into the result row before it is saved.
        TaskController.PredictedRecipe.ClearRenderCorrection();
        TaskController.PredictedRecipe.CopyFixFlagsFrom(TaskController.PhysicalSample);
        TaskController.PredictedRecipe.Sample[0].SampleType = (int)SAMPLE_TYPE.PREDICTED_BY_FORMULATION;
        TaskController.PredictedRecipe.ClearManuallyChangedFlag();
        targetRow.Predicted_Sample_OID = TaskController.PredictedRecipe.Sample[0].Sample_OID;
        targetRow.PredictedColor = TaskController.PredictedRecipe.Sample[0].ColorPreview;

        Samples.SaveSamples(TaskController.PredictedRecipe);
        TaskController.AddToSampleCache(TaskController.PredictedRecipe);

        // Save formulation parameters (and adjust samples according to chosen unit name) to CGS item bag ...
        TaskController.CollectFormulationParameters();
        // CollectFormulationParameters runs before SaveResultRow so the saved row includes the
        // collected parameters.
        TaskController.SaveResultRow(targetRow);

        if (!replaceExistingRow)
        {
            TaskController.UpdatePhysicalSample(targetRow);
        }

        // Colorimetry is refreshed on the saved row, and the form closes only after every save
        // step.
        TaskController.UpdateResultRowColorimetry(targetRow);
        this.Close();
    }

    /// <summary>
    /// Refreshes, then closes the active cell editor so its value is pushed into the bound data
    /// row.
    /// </summary>
    private void FinishPendingEditor()
    {
        gridViewRecipe.RefreshEditor(false);
        gridViewRecipe.CloseEditor();
    }

    /// <summary>
    /// Uses factor 1.0 and offset 0.0 for any spin edit that is disabled. The render correction and
    /// the name are applied only when the working sample exists and has at least one sample row.
    /// </summary>
    private void CollectInstrumentCorrectionAndName()
    {
        var corr = 1.0;
        var offset = 0.0;
        if (spinEditInstrumentCorrection.Enabled)
        {
            corr = (double) spinEditInstrumentCorrection.Value;
        }
        if (spinEditInstrumentOffset.Enabled)
        {
            offset = (double) spinEditInstrumentOffset.Value;
        }

        if (TaskController.WorkingPhysicalSample != null && TaskController.WorkingPhysicalSample.Sample.Count > 0)
        {
            TaskController.WorkingPhysicalSample.SetRenderCorrection(corr, offset);
            TaskController.WorkingPhysicalSample.Sample[0].Name = textEditName.Text;
        }
    }

    /// <summary>
    /// The total amount is passed as all four arguments of SetAmountBasedOnSolidRecipe; a total of
    /// zero leaves the formulation unchanged.
    /// </summary>
    private void CopyAmountToFormulation()
    {
        if (panelFormulation.Visible)
        {
            if (snapSpinEditTotalAmount.Value > 0.0M)
            {
                var value = (double)snapSpinEditTotalAmount.Value;
                
                // Copy amount to formulation
                this.formulationRow.SetAmountBasedOnSolidRecipe(value, value, value, value);
            }
        }
    }

    /// <summary>
    /// Setting e.Handled suppresses the default painting of a cell.
    /// </summary>
    private void gridViewRecipe_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        // Draw visual colorant color on representation.
        if (e.Column == colDisplayColor)
        {
            DevExpressHelperWin.DrawColorPreview(e);
        }
        else if (e.Column == colPasteConc)
        {
            // Substitude empty cells for DBNull to avoid resizing the column.
            if (e.CellValue != DBNull.Value && (double)e.CellValue == 0.0)
            {
                // Zero concentrations are drawn as blank cells, while DBNull cells are painted
                // normally.
                e.Handled = true;
            }
        }
        else if (e.Column == colRemove)
        {
            var row = gridViewRecipe.GetDataRow(e.RowHandle) as CombinatoricsParametersDS.IngredientRow;

            _ = row?.IngredientType;

            // Render-correction rows get no remove button drawn.
            if (row != null && row.IngredientType == (int)IngredientType.RenderCorrection)
                e.Handled = true;
        }
    }

    /// <summary>
    /// Blocks editing of render-correction rows, matching the hidden remove button in
    /// CustomDrawCell.
    /// </summary>
    private void gridViewRecipe_ShowingEditor(object sender, CancelEventArgs e)
    {
        if (sender is GridView grid)
        {
            var row = grid.GetDataRow(grid.FocusedRowHandle) as CombinatoricsParametersDS.IngredientRow;

            _ = row?.IngredientType;

            if (row != null && row.IngredientType == (int)IngredientType.RenderCorrection)
                e.Cancel = true;
        }
    }


    /// <summary>
    /// Returns whether 2 GridHitInfo are equal.
    /// </summary>
    public static bool Equals(GridHitInfo hitInfo1, GridHitInfo hitInfo2)
    {
        // Two nulls compare as unequal. Otherwise the hit areas, validity, row handle and column
        // must all match.
        if (hitInfo1 == null || hitInfo2 == null) return false;

        if (hitInfo1.InColumn != hitInfo2.InColumn ||
            hitInfo1.InFilterPanel != hitInfo2.InFilterPanel ||
            hitInfo1.InGroupColumn != hitInfo2.InGroupColumn ||
            hitInfo1.InGroupPanel != hitInfo2.InGroupPanel ||
            hitInfo1.InRow != hitInfo2.InRow ||
            hitInfo1.InRowCell != hitInfo2.InRowCell ||
            hitInfo1.IsValid != hitInfo2.IsValid) return false;

        if (hitInfo1.RowHandle != hitInfo2.RowHandle ||
            hitInfo1.Column != hitInfo2.Column) return false;

        return true;
    }

    /// <summary>
    /// Records where the button went down so MouseUp can tell a real click from a press started
    /// elsewhere.
    /// </summary>
    private void gridViewRecipe_MouseDown(object sender, MouseEventArgs e)
    {
        var grid = sender as GridView;
        lastMouseDownHitInfo = grid.CalcHitInfo(new(e.X, e.Y));
    }
    /// <summary>
    /// Acts only when a MouseDown was recorded and MouseUp lands on the same hit area, row and
    /// column, and only if the grid has rows.
    /// </summary>
    private void gridViewRecipe_MouseUp(object sender, MouseEventArgs e)
    {
        var grid = sender as GridView;
        var currentHit = grid.CalcHitInfo(new(e.X, e.Y));

        // It also fires the event after closing a dialog, so we must check if it is valid.
        if (sender == null || currentHit == null || currentHit.Column == null || currentHit.Column.Name == null)
            return;

        // Was it a real click (MouseDown) or just the mouse hovering the grid?
        if (lastMouseDownHitInfo == null)
            return;

        if (!Equals(lastMouseDownHitInfo, currentHit))
            return;

        // Any row at all?
        var count = grid.RowCount;
        if (count == 0)
            return;

        this.FinishPendingEditor();

        // Clicking the fix column header sets every in-calculation row to the opposite of row 0's
        // fix value. If row 0 is fixed, all in-calculation rows become unfixed; rows out of
        // calculation are left as they are.
        if (currentHit.InColumnPanel && currentHit.Column == this.colFix)
        {
            var row = grid.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;
            var fix = !row.fix;

            for (var i = 0; i < grid.DataRowCount; i++)
            {
                var ingredientRow = grid.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                if (ingredientRow.InCalculation)
                    ingredientRow.fix = fix;
            }
        }
        
        // Binder and render-correction rows can never be removed. In binder-withdrawal mode, the
        // ingredient of the first solid recipe row is also refused, and during a batch correction
        // any ingredient in a non-deleted solid recipe row is refused.
        if (currentHit.InRowCell && currentHit.Column == this.colRemove)
        {
            var temp = grid.GetDataRow(currentHit.RowHandle) as CombinatoricsParametersDS.IngredientRow;
            
            if (temp == null || temp.IngredientType == (int)IngredientType.Binder || temp.IngredientType == (int)IngredientType.RenderCorrection)
                return;

            if (this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.RECIPE_WITH_BINDER_WITHDRAWAL_DEFINITION)
            {
                if (temp.Ingredient_OID == this.TaskController.PhysicalSample.SolidRecipe[0].Ingredient_OID)
                {
                    MessageBoxHelper.Instance.Warning("REMOVE_OF_BINDER_NOT_ALLOWED");
                    return;
                }

                if (this.TaskController.FormulationParameters.FormulationParameter[0].IsABatchCorrection())
                {
                    Guid ingredientOid = temp.Ingredient_OID;
                    foreach (SampleDS.SolidRecipeRow sr in this.TaskController.PhysicalSample.SolidRecipe)
                    {
                        if (sr.RowState != DataRowState.Deleted && sr.Ingredient_OID == ingredientOid)
                        {
                            MessageBoxHelper.Instance.Warning("REMOVE_INGREDIENT_NOT_ALLOWED");
                            return;
                        }
                    }
                }
            }

            // Removal does not delete the row: it clears the flags and concentrations and takes
            // the row out of calculation, so it stays in the grid.
            temp.fix = false;
            temp.Pot1 = false;
            temp.Pot2 = false;
            temp.Pot3 = false;

            temp.InCalculation = false;
            temp.Mandatory = false;
            temp.fixConc = 0.0;
            temp.FormulationConcentration = 0;
            
            gridViewRecipe.ClearSelection();
            // Magic to get the grid updated...
            var i = gridViewRecipe.IsFirstRow ? 1 : -1;
            
            gridViewRecipe.MoveBy(i);
            gridViewRecipe.MoveBy(-i);

            // After removal the freed amount is rescaled into one row, the form is revalidated and
            // the manual recipe is marked as manually changed.
            ScaleOneRow();

            this.IsValid();

            this.TaskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;
        }

        // Clicking a fix cell toggles the fix flag of that row only.
        if (currentHit.InRowCell && currentHit.Column == this.colFix)
        {
            // Fix
            var row = grid.GetDataRow(currentHit.RowHandle) as CombinatoricsParametersDS.IngredientRow;
            row.fix = !row.fix;

            this.TaskController.CombinatoricsParametersForManualRecipe.ManuallyChanged = true;

            gridViewRecipe.UpdateCurrentRow();
        }

        gridViewRecipe.UpdateTotalSummary();
        // Clearing the stored hit means a later MouseUp with no MouseDown before it is ignored.
        lastMouseDownHitInfo = null;
    }

    /// <summary>
    /// Because sample is the constant false, the left operand is always false, so scaling runs only
    /// in binder-withdrawal mode, outside a batch correction, when the formulation is not PHR.
    /// </summary>
    private void ScaleOneRow()
    {
        const bool sample = false;

        if (gridViewRecipe.RowCount > 0 & sample ||
            (this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.RECIPE_WITH_BINDER_WITHDRAWAL_DEFINITION && this.TaskController.FormulationParameters.FormulationParameter[0].IsNotABatchCorrection() && !this.formulationRow.IsPHR))
        {
            var rowZero = gridViewRecipe.GetDataRow(0) as CombinatoricsParametersDS.IngredientRow;
            CombinatoricsParametersDS.IngredientRow rowChanged = null;
            var numberOfRowsMovable = 0;

            CombinatoricsParametersDS.IngredientRow tempRow;
            // Counts unfixed rows and remembers the first of them; a row that is not an
            // IngredientRow throws.
            for (var i = 0; i < gridViewRecipe.RowCount; i++)
            {
                tempRow = (gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow);

                if (tempRow == null)
                {
                    throw new InvalidOperationException();
                }

                if (!tempRow.fix)
                {
                    numberOfRowsMovable++;
                    if (rowChanged == null)
                    {
                        // Save first movable row
                        rowChanged = tempRow;
                    }
                }
            }

            // Do not adjust binder when in HG-mode
            if (!rowZero.fix ||
                numberOfRowsMovable == 1 ||
                this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.HG)
            {
                // When every row is fixed, row zero takes up the difference.
                if (rowChanged == null)
                {
                    // If all rows are fixed, the binder shall be the one to change.
                    rowChanged = rowZero;
                }

                // Sum all amounts expect for the row which shall be scaled.
                double total = 0;
                double value;
                for (var i = 0; i < gridViewRecipe.RowCount; i++)
                {
                    tempRow = gridViewRecipe.GetDataRow(i) as CombinatoricsParametersDS.IngredientRow;
                    if (tempRow != rowChanged && tempRow != null)
                    {
                        value = tempRow.GetAmount(CurrentAmountType().Enum);
                        total += value;
                    }
                }


                // Put total value - row sum into update row.
                var newAmount = Math.Max(0, this.totalAmountAtBeginning - total);

                rowChanged.SetAmount(newAmount, this.CurrentAmountType().Enum);
            }
        }

        gridViewRecipe.UpdateTotalSummary();
    }

    /// <summary>
    /// Unbinds the grid and detaches the state and column-change handlers. A new delegate instance
    /// still removes the handler, because delegates compare equal by target and method.
    /// </summary>
    private void InkPhysicalSampleEditor_Closing(object sender, CancelEventArgs e)
    {
        gridControlRecipe.DataSource = null;
        this.TaskController.State.StateChanged -= this.stateChangeEventHandler;
        this.TaskController.CombinatoricsParametersForManualRecipe.Ingredient.ColumnChanged -= new DataColumnChangeEventHandler(Ingredient_ColumnChanged);
    }

    /// <summary>
    /// Suspends repainting of the recipe grid and the four ingredient controls; each call must be
    /// matched by EndUpdate.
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

    /// <summary>
    /// Takes the formulation parameters from TaskController. In HG mode the row is imported into a
    /// new FormulationParametersBO, so local edits do not touch the controller's dataset. There the
    /// type comes from the physical sample when it has one and the result row is unlocked, and the
    /// combined-binder and PHR flags are switched off.
    /// </summary>
    private void InitFormulationType()
    {
        formulationDs = this.TaskController.FormulationParameters;
        this.formulationRow = this.formulationDs.FormulationParameter[0];
        this.formulationType = (FORMULATION_TYPE)this.formulationRow.FormulationType;

        if (this.TaskController.ManualRecipeMode == MANUAL_RECIPE_INPUT_MODE.HG)
        {
            if (this.TaskController.PhysicalSample.Sample.Count > 0 && !this.TaskController.PhysicalSample.Sample[0].IsFormulationTypeNull() && !this.TaskController.SelectedResultRow.IsLocked)
            {
                this.formulationType = (FORMULATION_TYPE)this.TaskController.PhysicalSample.Sample[0].FormulationType;
            }
            // Copy it for local modifications..
            this.formulationDs = new FormulationParametersBO();
            this.formulationDs.Clear();
            this.formulationDs.FormulationParameter.ImportRow(this.formulationRow);
            this.formulationRow = this.formulationDs.FormulationParameter[0];


            this.formulationRow.FormulationType = (int)this.formulationType;

            this.formulationRow.IsBinderAndWhiteCombined = false;
            this.formulationRow.IsPHR = false;
        }
    }
}
