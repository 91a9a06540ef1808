/*
 * Validates and reacts to edits in the calibration-sample recipe grid, keeps the chart selection
 * in step with the selected rows, and opens sample and substrate edit dialogs. Cell edits pass
 * through gridViewRecipes_ValidatingEditor while the new value is still in the editor. Once the
 * editor closes, gridViewRecipes_HiddenEditor recomputes Binder or BatchAmount from the committed
 * row. Several handlers share form state: validation sets calibrationSamplesHasChanges,
 * DeleteOpticalData sets opticalDataCalculated, and CheckDensityOfIngredients fills
 * allIngredientsHaveDensityOne, which SetVisibilityForVolumetricWarning reads. The dialog handlers
 * call FinalizeGridEditing first and do nothing if it returns false.
 */
namespace Selratia.Admin
{
    using Selratia.Biz.Datasets;
    using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
    using Selratia.Domain.Constants;
    using Selratia.Framework.Collections;
    using Selratia.Localization.Abstractions;
    using Selratia.XtraGrid;
    using DevExpress.Data;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class EditCalibrationSamplesForm : PopupForm
    {
        #region Events

        /// <summary>
        /// Runs before the grid commits a cell, so e.Value holds the pending text or value while
        /// the row still holds the old value. Setting e.Valid to false keeps the editor open and
        /// shows e.ErrorText.
        /// </summary>
        private void gridViewRecipes_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Name and selection edits need no value check; they only mark the samples as changed.
            if (
                (gridViewRecipes.FocusedColumn == colName) ||
                (gridViewRecipes.FocusedColumn == colSelected)
                )
            {
                calibrationSamplesHasChanges = true;
            }
            if (gridViewRecipes.FocusedColumn == colViscosity)
            {
                // interpret input, make sure it is a number
                double viscosity;
                try
                {
                    // A blank viscosity falls back to the colorant set's default, or to -1.0 if
                    // there is none, so the > 0 check below rejects a blank entry only when no
                    // default exists.
                    if (String.IsNullOrWhiteSpace(e.Value as string))
                    {
                        viscosity = (double)TaskController.ColorantSet.DefaultViscosity.GetValueOrDefault(-1.0);
                    }
                    else
                    {
                        viscosity = Convert.ToDouble(e.Value);
                    }
                }
                catch (Exception)
                {
                    e.Valid = false;
                    e.ErrorText = LiteralsResx.MUST_BE_NUMERIC;
                    return;
                }

                // input must be > 0
                if (viscosity <= 0)
                {
                    e.Valid = false;
                    e.ErrorText = LiteralsResx.MUST_BE_GREATER_0;
                    return;
                }
            }

            // Thickness shares the numeric parsing with the concentration columns but skips the
            // sign and sum checks in the else branch.
            if (gridViewRecipes.FocusedColumn == colBinder ||
                gridViewRecipes.FocusedColumn == colWhite ||
                gridViewRecipes.FocusedColumn == colBlack ||
                gridViewRecipes.FocusedColumn == colColorant ||
                gridViewRecipes.FocusedColumn == colAdditionalIngredient1 ||
                gridViewRecipes.FocusedColumn == colAdditionalIngredient2 ||
                gridViewRecipes.FocusedColumn == colThickness)
            {
                // interpret input, make sure it is a number
                double inputValue;
                try
                {
                    // Unlike viscosity, an empty concentration or thickness counts as 0 rather
                    // than taking a default.
                    if (e.Value is null || e.Value.ToString()?.Length == 0)
                    {
                        inputValue = 0;
                    }
                    else
                    {
                        inputValue = Convert.ToDouble(e.Value);
                    }
                }
                catch (Exception)
                {
                    e.Valid = false;
                    e.ErrorText = LiteralsResx.MUST_BE_NUMERIC;
                    return;
                }

                // Thickness only has to parse as a number; any parsed value is accepted and
                // flagged as a change.
                if (gridViewRecipes.FocusedColumn == colThickness)
                {
                    calibrationSamplesHasChanges = true;
                }
                // input must be >= 0
                else
                {
                    // check the current value
                    if (inputValue < 0)
                    {
                        e.Valid = false;
                        e.ErrorText = LiteralsResx.MUST_BE_GREATER_EQUAL_0;
                        return;
                    }

                    // Sums the non-binder concentrations. GetConcValue substitutes the pending
                    // editor value for the focused column. Example: White 20 and Black 10 are
                    // stored, and 75 is typed into Colorant with the others empty, giving a sum of
                    // 105.
                    double sum = 0;
                    sum += GetConcValue(colWhite, inputValue);
                    sum += GetConcValue(colBlack, inputValue);
                    sum += GetConcValue(colColorant, inputValue);
                    sum += GetConcValue(colAdditionalIngredient1, inputValue);
                    sum += GetConcValue(colAdditionalIngredient2, inputValue);

                    // For the SINGLE formulation type the binder is left out, because
                    // gridViewRecipes_HiddenEditor derives it as 100 minus this sum. The 105 from
                    // the example is rejected here.
                    if (TaskController.ColorantSet.FormulationType == FORMULATION_TYPE.SINGLE)
                    {
                        if (sum > 100)
                        {
                            e.Valid = false;
                            e.ErrorText = "Sum of concentrations must be <= 100";
                        }
                    }
                    else
                    {
                        // For other formulation types the binder counts too, and the total only
                        // has to stay positive. Example: all other components are 0 and Colorant
                        // is set to 0, so the sum is 0. This is rejected in every column except
                        // Binder.
                        sum += GetConcValue(colBinder, inputValue);
                        if (sum <= 0 && gridViewRecipes.FocusedColumn != colBinder)
                        {
                            // binder can always be adjusted until sum > 0
                            e.Valid = false;
                            e.ErrorText = "Sum of concentrations must be > 0";
                        }
                    }

                    calibrationSamplesHasChanges = true;
                }
            }
        }

        /// <summary>
        /// Uses committed cell values of the focused row, not editor values, and always includes
        /// Binder whatever the formulation type. Returns false when the six concentrations add up
        /// to within 1e-7 of zero. DBNull cells count as 0. Any other value is cast straight to
        /// double.
        /// </summary>
        private bool IsTotalConcValid()
        {
            double sum = 0;
            object v = gridViewRecipes.GetRowCellValue(gridViewRecipes.FocusedRowHandle, colBinder);
            if (v != DBNull.Value)
            {
                sum += (double)v;
            }

            v = gridViewRecipes.GetRowCellValue(gridViewRecipes.FocusedRowHandle, colColorant);
            if (v != DBNull.Value)
            {
                sum += (double)v;
            }

            v = gridViewRecipes.GetRowCellValue(gridViewRecipes.FocusedRowHandle, colWhite);
            if (v != DBNull.Value)
            {
                sum += (double)v;
            }

            v = gridViewRecipes.GetRowCellValue(gridViewRecipes.FocusedRowHandle, colBlack);
            if (v != DBNull.Value)
            {
                sum += (double)v;
            }

            v = gridViewRecipes.GetRowCellValue(gridViewRecipes.FocusedRowHandle, colAdditionalIngredient1);
            if (v != DBNull.Value)
            {
                sum += (double)v;
            }

            v = gridViewRecipes.GetRowCellValue(gridViewRecipes.FocusedRowHandle, colAdditionalIngredient2);
            if (v != DBNull.Value)
            {
                sum += (double)v;
            }

            // Compares within a tolerance instead of testing == 0, so sums that should cancel to
            // zero but leave tiny floating-point residue also count as empty.
            if (Math.Abs(sum) <= 0.0000001)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads one concentration for the focused row. During validation the focused column's cell
        /// still has the old value, so the editor's parsed value is used for that column. Example:
        /// editing White with 40 returns 40 for colWhite, and for the other columns it returns the
        /// stored value, or 0 if the cell is DBNull.
        /// </summary>
        private double GetConcValue(GridColumn column, double editorValue)
        {
            // special handling if value is coming from the editor in validation
            if (gridViewRecipes.FocusedColumn == column) return editorValue;

            // special handling if null
            object v = gridViewRecipes.GetRowCellValue(gridViewRecipes.FocusedRowHandle, column);
            if (v == DBNull.Value) return 0d;

            // was retrieved from grid already
            return (double)v;
        }

        /// <summary>
        /// Called when the grid rejects a value. For double columns, an empty entry is stored as
        /// DBNull if the underlying DataTable column allows nulls. ExceptionMode.Ignore then
        /// suppresses the error. In every other case the grid's default error handling stays in
        /// effect.
        /// </summary>
        private void gridViewRecipes_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // Override the default InvalidValueException event handler
            GridView currentView = sender as GridView;

            if (currentView.FocusedColumn.ColumnType == typeof(double))
            {
                // Check whether the current cell value is null or empty
                if (e.Value == DBNull.Value || e.Value as string == "")
                {
                    // The null is written to the DataRow directly, bypassing the editor value that
                    // the grid failed to convert.
                    DataRow row = currentView.GetDataRow(currentView.FocusedRowHandle);

                    // Check whether the data column allows null values
                    if (row.Table.Columns[currentView.FocusedColumn.FieldName].AllowDBNull)
                    {
                        // Set the current cell value to NULL
                        row[currentView.FocusedColumn.FieldName] = DBNull.Value;

                        e.ExceptionMode = ExceptionMode.Ignore;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the editor closes, reading committed values by DataTable column name rather
        /// than by grid column.
        /// </summary>
        private void gridViewRecipes_HiddenEditor(object sender, EventArgs e)
        {
            DataRow row = gridViewRecipes.GetDataRow(gridViewRecipes.FocusedRowHandle);

            double sum = 0;
            if (row["Colorant"] != DBNull.Value)
            {
                sum += (double)row["Colorant"];
            }

            if (row["White"] != DBNull.Value)
            {
                sum += (double)row["White"];
            }

            if (row["Black"] != DBNull.Value)
            {
                sum += (double)row["Black"];
            }

            if (row["AdditionalIngredient1"] != DBNull.Value)
            {
                sum += (double)row["AdditionalIngredient1"];
            }

            if (row["AdditionalIngredient2"] != DBNull.Value)
            {
                sum += (double)row["AdditionalIngredient2"];
            }

            // SINGLE formulation: binder = 100 - sum, floored at 0. Example: Colorant 30 and White
            // 50 give a binder of 20. A sum of 105 gives 0, not -5.
            if (TaskController.ColorantSet.FormulationType == FORMULATION_TYPE.SINGLE)
            {
                // binder fills up the rest to 100
                double binder = 100 - sum;
                if (binder < 0)
                {
                    binder = 0;
                }

                // This path writes through the grid so the binder cell refreshes, then returns
                // without touching BatchAmount.
                gridViewRecipes.SetRowCellValue(gridViewRecipes.FocusedRowHandle, colBinder, binder);
                return;
            }

            // For other formulation types the binder is entered by hand, and BatchAmount becomes
            // the total of all six components.
            if (row["Binder"] != DBNull.Value)
            {
                sum += (double)row["Binder"];
            }

            row["BatchAmount"] = sum;
        }

        /// <summary>
        /// Removes optical data for the given model, including rows whose Model is that value
        /// combined with the UniversalKubelkaMunk bit.
        /// </summary>
        private void DeleteOpticalData(ScientificEngineModel theScientificEngineModel)
        {
            // Walks the list backwards because Delete on a newly added row removes it from the
            // collection, and iterating forwards would then skip the next row.
            for (var i = ((ColorantSetDS)TaskController.ColorantSet).OpticalData.Count - 1; i >= 0; i--)
            {
                var data = ((ColorantSetDS)TaskController.ColorantSet).OpticalData[i];
                // Fields of rows already marked Deleted cannot be read, so those rows are skipped.
                if (data.RowState != DataRowState.Deleted)
                {
                    if (data.Model == (int)theScientificEngineModel || data.Model == ((int)theScientificEngineModel | (int)ScientificEngineModel.UniversalKubelkaMunk))
                    {
                        data.Delete();
                        opticalDataCalculated = true;
                    }
                }
            }

            // Replaces the form's optical data object with a fresh one, initialised for the
            // current ingredient row and spectrum condition.
            this.opticalData = ObjectFactory.Create<BusinessLayer.I_BL_DALTELIX_API.IOpticalData>();
            this.opticalData.Init(ingredientRow, TaskController.SelectedSpectrumCondition);
            // update ingredient amount to put warning sign
            OnColorantSetChanged(true);
            // Refreshes with volumetric true, then false, so the last refresh is by weight
            // whatever the radio group shows.
            OnColorantSetChanged(false);
        }

        /// <summary>
        /// Maps the selected grid rows to spectrum indices and shows only those in both charts.
        /// With nothing selected, SelectedForDisplay is set to null.
        /// </summary>
        private void gridViewRecipes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int[] selectedRows = gridViewRecipes.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                spectrumChartControl1.GetChart().SelectedForDisplay = null;
                spectrumChartControl2.GetChart().SelectedForDisplay = null;
            }
            else
            {
                // The focused row's backing becomes the selected backing, and it is reassigned
                // only when the OID differs from the current one.
                SampleDS.SampleRow sampleRow = GetSampleRowWithFocus();
                if (sampleRow != null && !sampleRow.IsBacking_Sample_OIDNull())
                {
                    SampleDS.SampleRow backingsRow = TaskController.Backings.Sample.FindBySample_OID(sampleRow.Backing_Sample_OID);
                    if (backingsRow != null)
                    {
                        if (TaskController.SelectedBacking == null || TaskController.SelectedBacking.Sample[0].Sample_OID != backingsRow.Sample_OID)
                        {
                            TaskController.SelectedBacking = TaskController.Backings.SelectSample_BySample_OID(backingsRow.Sample_OID);
                        }
                    }
                }

                var hashSet = new HashSet<int>();
                foreach (int selectedRow in selectedRows)
                {
                    // Converts a visible row handle into a position in the data source, so sorting
                    // and filtering do not shift the mapping.
                    int spectrumIndex = gridViewRecipes.GetDataSourceRowIndex(selectedRow);

                    // sampleToSpectrum translates that position into a spectrum index. If the map
                    // is missing or too short, the raw position is used instead. The HashSet drops
                    // duplicate indices.
                    if (sampleToSpectrum != null && sampleToSpectrum.Length > spectrumIndex)
                    {
                        spectrumIndex = sampleToSpectrum[spectrumIndex];
                    }

                    hashSet.Add(spectrumIndex);
                }

                spectrumChartControl1.GetChart().SelectedForDisplay = hashSet;
                spectrumChartControl2.GetChart().SelectedForDisplay = hashSet;
            }

            spectrumChartControl1.UpdateView();
            spectrumChartControl2.UpdateView();
        }

        /// <summary>
        /// Only the footer of the last visible column is drawn here, and e.Handled stops the
        /// default drawing of that cell even when no label is shown.
        /// </summary>
        private void gridViewRecipes_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            if (e.Column == lastVisibleGridColumn)
            {
                if (isColorDifferenceShowing)
                {
                    string text = LiteralsResx.AVG_OF_SAMPLES;

                    StringFormat stringFormat = new StringFormat();
                    // The rectangle starts 304 px left of the cell and is 300 px wider. With far
                    // alignment the label ends near the cell's right edge and can extend over
                    // neighbouring footer cells.
                    Rectangle innerRectangle = new Rectangle(e.Bounds.X - 304, e.Bounds.Y + 2, e.Bounds.Width + 300, e.Bounds.Height);

                    stringFormat.Alignment = StringAlignment.Far;

                    e.Graphics.DrawString(text, DevExpress.Utils.AppearanceObject.DefaultFont, Brushes.Black, innerRectangle, stringFormat);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Commits pending grid edits, saves the calibration samples, and opens the focused sample
        /// in the sample editor. Afterwards it reloads that sample so the grid shows the dialog's
        /// changes.
        /// </summary>
        private void OnColumnEdit(object sender, EventArgs e)
        {
            if (!FinalizeGridEditing())
            {
                return;
            }

            SampleDS.SampleRow sampleRow = GetSampleRowWithFocus();
            if (sampleRow == null)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            TaskController.SaveCalibrationSamples();

            new Selratia.EditSample.StandardDefForm().Edit(sampleRow.Sample_OID);

            ReloadSample(sampleRow);

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Called after child edit dialogs. Reloads sample, resets focus.
        /// </summary>
        private void ReloadSample(SampleDS.SampleRow sampleRow)
        {
            // The row handle is captured before the reload and restored afterwards, so focus
            // returns to the same grid position rather than to the same sample.
            int focusedRowHandle = gridViewRecipes.FocusedRowHandle;
            TaskController.CalibrationSamples.ReloadOneSample(sampleRow.Sample_OID);
            TaskController.CalibrationSamples.SolidRecipesToSampleRows();
            ConvertThickness();
            RefreshViews();
            gridViewRecipes.FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>
        /// Edits the currently selected backing, which gridViewRecipes_SelectionChanged keeps in
        /// step with the focused sample.
        /// </summary>
        private void btnEditSubstrate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!FinalizeGridEditing())
            {
                return;
            }

            if ((TaskController.SelectedBacking == null) || (TaskController.SelectedBacking.Sample.Count == 0))
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            new Selratia.EditSample.StandardDefForm().Edit(TaskController.SelectedBacking, TaskController.SelectedBacking.Sample[0], null);

            // These self-assignments only take effect through the setters of these members, which
            // run again after the dialog has edited the data.
            TaskController.SelectedBacking = TaskController.SelectedBacking;
            TaskController.Backings = TaskController.Backings;

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Ignored while inInit is set. Otherwise the Volumetric flag is read once and passed to
        /// the recalculation, colour difference, calculation mode and warning updates.
        /// </summary>
        private void radioGroupWeightVolume_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (inInit)
            {
                return;
            }

            bool _volumetric = Volumetric;

            OnColorantSetChanged(_volumetric);
            UpdateColorDiff(false, _volumetric);
            SetCalculationMode(_volumetric);
            SetVisibilityForVolumetricWarning(_volumetric);
        }

        /// <summary>
        /// The warning is visible only in volumetric mode and only when
        /// allIngredientsHaveDensityOne is set. CheckDensityOfIngredients must run first for this
        /// to reflect the current ingredients.
        /// </summary>
        private void SetVisibilityForVolumetricWarning(bool isVolumetric)
        {
            if (isVolumetric)
            {
                labelControlVolumetricWarning.Visible = allIngredientsHaveDensityOne;
            }
            else
            {
                labelControlVolumetricWarning.Visible = false;
            }
        }

        private void CheckDensityOfIngredients()
        {
            allIngredientsHaveDensityOne = ColorantSetDS.AreAllIngredientDensitiesOne(TaskController.ColorantSet.Ingredient);
        }

        /// <summary>
        /// Edits the backing of the focused sample, which can differ from the selected backing used
        /// by btnEditSubstrate_ItemClick.
        /// </summary>
        private void buttonEditSubstrate_Click(object sender, EventArgs e)
        {
            if (!FinalizeGridEditing())
            {
                return;
            }

            SampleDS.SampleRow sampleRow = GetSampleRowWithFocus();
            if (sampleRow == null || sampleRow.IsBacking_Sample_OIDNull())
            {
                return;
            }

            SampleDS.SampleRow backingRow = TaskController.Backings.Sample.FindBySample_OID(sampleRow.Backing_Sample_OID);
            if (backingRow == null)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            new Selratia.EditSample.StandardDefForm().Edit(TaskController.Backings, backingRow, null);

            TaskController.Backings = TaskController.Backings;
            // If the edited backing is the selected one, the selected dataset is refilled with the
            // freshly queried sample before it is reassigned.
            if ((TaskController.SelectedBacking != null) && (TaskController.SelectedBacking.Sample[0].Sample_OID == backingRow.Sample_OID))
            {
                TaskController.SelectedBacking.Set((SampleDS)TaskController.Backings.SelectSample_BySample_OID(backingRow.Sample_OID));
            }
            TaskController.SelectedBacking = TaskController.SelectedBacking;

            this.Cursor = Cursors.Default;
        }

        private void btnSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Optical data is saved before the samples.
            SaveOpticalData();
            SaveSamples();
        }

        /// <summary>
        /// Shows only the ViscosityInfluencedBinderWarning and ViscosityWarning entries of the
        /// sample's SeWarning text. With no warning, or neither label present, the text box is left
        /// as it was.
        /// </summary>
        private void CheckForSeWarnings(DataRow calibSampleRow)
        {
            string seWarning = (calibSampleRow as SampleDS.SampleRow)?.SeWarning;
            if (string.IsNullOrEmpty(seWarning))
            {
                return;
            }

            KeyValuePairs warnings = KeyValuePairs.FromSerialString(seWarning); // grammar example: "'ViscosityInfluencedBinderWarning':'this is the first warning for sample'", or  "'ViscosityInfluencedBinderWarning':'this is the first warning for sample', 'ViscosityWarning':'this is the second warning for sample'".
            List<string> warningItems = new List<string>();
            if (warnings.Count > 0)
            {
                // Add warnings to display in a TextBox. ViscosityInfluencedStaticBinderFractionWarning is treated identically to ViscosityInfluencedBinderWarning and need not be checked explicitly. 
                ILabelValueData warningLvd = warnings.TryGetLabel("ViscosityInfluencedBinderWarning");
                if (warningLvd != null)
                {
                    warningItems.Add($"'{warningLvd.Label}':'{warningLvd.Value}'");
                }
                warningLvd = warnings.TryGetLabel("ViscosityWarning"); 
                if (warningLvd != null)
                {
                    warningItems.Add($"'{warningLvd.Label}':'{warningLvd.Value}'");
                }
            }

            if (warningItems.Count <= 0)
            {
                return;
            }

            // The items are joined with no separator. Two warnings give
            // "'ViscosityInfluencedBinderWarning':'a''ViscosityWarning':'b'".
            string warningText = string.Concat(warningItems);
            textBoxViscosityWarning.Text = warningText;
            textBoxViscosityWarning.Visible = true;
        }
        #endregion

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer-created components only on an explicit dispose, then lets the
            // base form dispose itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
