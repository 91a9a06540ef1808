/*
 * Handles the per-sample actions of the calibration-sample grid in the recipe calculation form:
 * manual spectrum entry, measuring on the instrument, copying measurements from another sample,
 * saving a sample as a recipe, and including or excluding samples from the calculation. Each
 * action first commits pending grid edits through FinalizeGridEditing, then checks the backing and
 * spectrum conditions, and only then writes spectra and flags into the shared calibrationSamples
 * dataset and hands it back to the TaskController. The first spectrum condition accepted becomes
 * currentSpectrumCondition, and every later measurement, backing and inclusion check is compared
 * against it. The optical-data calculation validates the selection, shows a glass pane and
 * progress bar through InCalculationLook, runs synchronously, and then refreshes the colour
 * differences and the model in OnCalculateOpticalDataCompleted.
 */
namespace Selratia.Admin
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;

  using Selratia.Biz.Datasets;
  using Selratia.BusinessLayer.I_BL_DALTELIX_API;
  using Selratia.BusinessObject;
  using Selratia.Biz.Interfaces;
  using Selratia.Computation.Matching.Calculation;
  using Selratia.Computation.SpectrumCalc;
  using Selratia.Controls.InfiniteProgressbar;
  using Selratia.Controls.UI;
  using Selratia.DataBrowser.DataBrowserCommands;
  using Selratia.DataBrowser.SelectionForms;
  using Selratia.DataLayer;
  using Selratia.Dialogs;
  using Selratia.Domain.Computation;
  using Selratia.Domain.Constants;
  using SampleAggregate = Selratia.Specify.Domain.Models.SampleAggregate;
  using Selratia.Framework;
  using Selratia.Framework.Extensions;
  using Selratia.Framework.Interfaces;
  using Selratia.Localization.Abstractions;
  using Selratia.RecipeCalculation.PopupDialogs;
  using Selratia.Spectrometer.Abstractions.Interfaces;
  using Selratia.Spectrometer.Legacy.Biz;
  using Selratia.Ui.Message.Windows;
  using Selratia.Ui.Validators;

  using DevExpress.Data;
  using DevExpress.Utils.Drawing;
  using DevExpress.Utils.Menu;
  using DevExpress.Utils.Svg;
  using DevExpress.Utils.VisualEffects;
  using DevExpress.XtraBars;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Controls;
  using DevExpress.XtraEditors.Repository;
  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Menu;
  using DevExpress.XtraGrid.Registrator;
  using DevExpress.XtraGrid.Tab;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;

  /// <summary>
  /// UI for the complete recipe calculation process.
  /// </summary>
  public partial class EditCalibrationSamplesForm : PopupForm
  {
        /// <summary>
        /// Terminates edit modus for the views and enforce update of the bound data.
        /// </summary>
        /// <returns>
        /// <c>true</c> if finalization was successful,
        /// otherwise <c>false</c>.
        /// </returns>
        private bool FinalizeGridEditing()
        {
            // The focused row and the selection are read before CloseEditor and UpdateCurrentRow,
            // because committing the row can move focus away from it.
            int rowHandle = this.gridViewRecipes.FocusedRowHandle;
            int[] selectedRows = this.gridViewRecipes.GetSelectedRows();
            this.gridViewRecipes.CloseEditor();

            // Returns false only when the grid can't commit the current row; callers then leave
            // without acting on half-edited data.
            if (!this.gridViewRecipes.UpdateCurrentRow())
            {
                return false;
            }

            // If focus was on the row with handle -999998, it is moved to currentRowHandle, the
            // row last tracked by gridViewIngredient_MouseMove.
            if (rowHandle == -999998)
            {
                this.gridViewRecipes.FocusedRowHandle = this.currentRowHandle;
            }

            // The selection is repaired the same way, but only when that special row was the sole
            // selected row; multi-row selections are left as they are.
            if (selectedRows.GetLength(0) == 1 && selectedRows[0] == -999998)
            {
                this.gridViewRecipes.ClearSelection();
                this.gridViewRecipes.SelectRow(this.currentRowHandle);
            }

            // The display unit for thickness comes from the first colorant set row. A null value
            // is cast to enum value 0.
            SampleAggregate.THICKNESS_UNIT defaultThicknessUnit = (SampleAggregate.THICKNESS_UNIT)
            (this.TaskController.ColorantSet.ColorantSet[0].IsDefaultThicknessUnitNull()
                ? 0
                : this.TaskController.ColorantSet.ColorantSet[0].DefaultThicknessUnit);

            // Copies the user-unit columns back into the millimetre columns. This runs only when
            // the table has a "ThicknessU" column, and deleted rows are skipped because reading
            // their values would throw.
            if (this.calibrationSamplesTable != null)
            {
                foreach (SampleDS.SampleRow row in this.calibrationSamplesTable)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (row.Table.Columns.Contains("ThicknessU"))
                        {
                            // An empty thickness falls back to 0.1 mm and an empty topcoat to 0.
                            // Otherwise the user-unit value is converted to millimetres with the
                            // default unit.
                            row.Thickness = row.IsNull("ThicknessU") ? 0.1 : SampleAggregate.ThicknessUnit.ThicknessToMillimeter((double)row["ThicknessU"], defaultThicknessUnit);
                            row.Topcoat = row.IsNull("TopcoatU") ? 0 : SampleAggregate.ThicknessUnit.ThicknessToMillimeter((double)row["TopcoatU"], defaultThicknessUnit);
                        }
                    }
                }
            }

            // Runs after the thickness columns are updated, so the solid recipe is built from the
            // converted millimetre values.
            this.calibrationSamples.SampleRowsToSolidRecipe();
            return true;
        }

        /// <summary>
        /// Handles the MouseMove event of the gridViewIngredient
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "InitializeComponent")]
        private void gridViewIngredient_MouseMove(object sender, MouseEventArgs e)
        {
            // The cast assumes the handler is attached only to a GridView, because sender is
            // dereferenced without a null check.
            GridView gridView = sender as GridView;

            GridHitInfo hitInfo = gridView.CalcHitInfo(new Point(e.X, e.Y));
            // A negative hit handle means the pointer is not over a data row, so the last row is
            // used instead. For example, over empty space with 5 rows, currentRowHandle becomes 4.
            this.currentRowHandle = hitInfo.RowHandle < 0 ? gridView.RowCount - 1 : hitInfo.RowHandle;
        }

        /// <summary>
        /// Handles the Manual event of the Calibration sample.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void OnColumnManual(object sender, EventArgs e)
        {
            // The wait cursor is restored after ManualSpectrumInput returns, including on every
            // early return inside it.
            this.Cursor = Cursors.WaitCursor;
            this.ManualSpectrumInput();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// This getter should be used in every column action.
        /// It checks if there is a sample with focus in the grid.
        /// </summary>
        /// <returns>Current sample</returns>
        private SampleDS.SampleRow GetSampleRowWithFocus()
        {
            // int.MinValue is treated as "no focused row". Any other handle is resolved through
            // GetDataRow, and the as-cast still yields null if that row is not a SampleRow.
            int row = this.gridViewRecipes.FocusedRowHandle;
            if (row == int.MinValue)
            {
                return null;
            }

            return this.gridViewRecipes.GetDataRow(row) as SampleDS.SampleRow;
        }

        /// <summary>
        /// Performs the manual spectrum input for the focused calibration sample.
        /// </summary>
        private void ManualSpectrumInput()
        {
            // The order matters. Edits are committed first so the focused row is current, then a
            // backing is required, and that backing must match the spectrum condition already in
            // use.
            if (!this.FinalizeGridEditing())
            {
                return;
            }

            if (!this.IsBackingSelected())
            {
                return;
            }

            if (!this.IsBackingSpecCondOk())
            {
                return;
            }

            SampleDS.SampleRow calSampleRow = this.GetSampleRowWithFocus();

            if (calSampleRow == null)
            {
                return;
            }

            // Loads the sample's own dataset by OID so the dialog edits a business object rather
            // than the grid row directly.
            SampleBO sampleBO = new SampleBO(this.calibrationSamplesTable.DataSet).SelectSample_BySample_OID(calSampleRow.Sample_OID);

            // Over-black input is requested only when the selected backing has at least one
            // over-black spectrum.
            bool hasOverBlack = this.TaskController.SelectedBacking.NumberOfOverBlackSpectras > 0;

            ManualSpectrumInputForm manualSpectrumInputForm = new ManualSpectrumInputForm
            {
                NeedOverWhite = true,
                NeedOverBlack = hasOverBlack,
                AllowSpecCondChange = false,
                SampleBO = sampleBO
            };

            if (DialogResult.OK == manualSpectrumInputForm.ShowDialog(this))
            {
                // The entered spectra must be compatible with currentSpectrumCondition; otherwise
                // nothing is written and a warning is shown.
                SpectrumConditionsDS.SpectrumConditionsRow spectrumCondition
                    = BusinessLayerHelper.GetSpectrumConditions(sampleBO).SpectrumConditions[0];

                if (!BusinessLayerHelper.IsSpectrumConditionCompatible(
                    spectrumCondition, this.currentSpectrumCondition, ColibriStatus.GetCompatibleWarningLevel(), InstrumentTypeService))
                {
                    MessageBoxHelper.Instance.Warning("CHANGE_IN_SPECTRUMCONDITIONS_NOT_ALLOWED");

                    return;
                }

                // The over-white spectrum replaces any existing measurement of the sample. The
                // returned collection is kept so the over-black spectrum can be attached to it.
                ISpectrumMeas sampleSpectra = new SampleImpl(this.calibrationSamples, calSampleRow)
                    .SpectrumMeasCollection
                    .AddOrOverrideMeasurement(sampleBO.OverWhiteSpectrum)
                    ;

                if (hasOverBlack)
                {
                    // With exactly two spectra the sample has a real over-black spectrum. With any
                    // other count, the over-white spectrum is also stored as the over-black
                    // measurement.
                    if (sampleBO.Spectrum.Count == 2)
                    {
                        sampleSpectra.AddOverBlackMeasurement(sampleBO.OverBlackSpectrum);
                    }
                    else
                    {
                        sampleSpectra.AddOverBlackMeasurement(sampleBO.OverWhiteSpectrum);
                    }
                }

                // A sample that has received spectra is included in the calibration automatically
                // and linked to the backing it was measured over.
                calSampleRow.SelectedCalibration = true;
                calSampleRow.Backing_Sample_OID = this.TaskController.SelectedBacking.Sample[0].Sample_OID;

                this.calibrationSamplesHasChanges = true;

                // Handing the dataset back to the TaskController and refreshing the colour
                // coordinates makes the new spectra visible in the views.
                this.TaskController.CalibrationSamples = this.calibrationSamples;
                this.RefreshColorCoordinates(this.calibrationSamples);
            }
        }

        /// <summary>
        /// Handles the Measure event of the Calibration sample.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void OnColumnMeasure(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Measure();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Performs the default case Measure
        /// </summary>
        private void Measure()
        {
            if (!this.FinalizeGridEditing())
            {
                return;
            }

            // A missing driver and a driver without spectrum conditions both end here with the
            // same information message.
            SpectrumConditionsDS spectrumCondition = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;

            if (spectrumCondition == null)
            {
              MessageBoxHelper.Instance.Information("NO_INSTRUMENT_CONFIGURED");
              return;
            }

            SpectrumConditionsDS.SpectrumConditionsRow newSpectrumCondition = spectrumCondition.SpectrumConditions[0];

            // Checking the instrument's conditions first means that, when no condition is set yet,
            // the instrument's condition becomes the form's reference through
            // IsSpectrumConditionsOk.
            if (!this.IsSpectrumConditionsOk(newSpectrumCondition))
            {
                return;
            }

            if (!this.IsBackingSelected())
            {
                return;
            }

            if (!this.IsBackingSpecCondOk())
            {
                return;
            }

            // Measure decides over-black from HasOverBlackSpectra, while ManualSpectrumInput
            // counts NumberOfOverBlackSpectras.
            bool hasOverBlack = this.TaskController.SelectedBacking.HasOverBlackSpectra;

            SampleDS.SampleRow calSampleRow = this.GetSampleRowWithFocus();

            if (calSampleRow == null)
            {
                return;
            }

            // In the Measure task the measurement must take place with a new state.
            this.TaskController.CalibrationSampleWhiteSpectrum = new SpectrumBO(this.TaskController.State, "CalibrationSampleWhiteSpectrum");
            this.TaskController.CalibrationSampleBlackSpectrum = new SpectrumBO(this.TaskController.State, "CalibrationSampleBlackSpectrum");

            // Without backing spectra there is nothing to measure against, so the action stops
            // after the sample spectra were reset.
            if (!this.TaskController.SelectedBacking.HasSpectra)
            {
                return;
            }

            // Each branch lets the TaskController run the measurement into the freshly created
            // SpectrumBO objects. An empty white spectrum is taken as a cancelled or failed
            // measurement, and nothing is stored.
            if (hasOverBlack)
            {
                this.TaskController.ToMeasureOverWhiteAndBlack();
                if (this.TaskController.CalibrationSampleWhiteSpectrum.Spectrum.Count == 0)
                {
                    return;
                }
            }
            else
            {
                this.TaskController.ToMeasureOverWhite();
                if (this.TaskController.CalibrationSampleWhiteSpectrum.Spectrum.Count == 0)
                {
                    return;
                }
            }

            // Both spectra are attached to the sample. The black one is attached even after an
            // over-white-only measurement, in which case it is the fresh object created above.
            new SampleImpl(this.calibrationSamples, calSampleRow)
                .SpectrumMeasCollection
                .AddOrOverrideMeasurement(this.TaskController.CalibrationSampleWhiteSpectrum)
                .AddOverBlackMeasurement(this.TaskController.CalibrationSampleBlackSpectrum)
                ;

            calSampleRow.SelectedCalibration = true;
            calSampleRow.Backing_Sample_OID = this.TaskController.SelectedBacking.Sample[0].Sample_OID;

            this.calibrationSamplesHasChanges = true;

            // RefreshViews also re-runs OnBackingChanged, because the sample is now linked to the
            // selected backing.
            this.RefreshViews();
        }

        /// <summary>
        /// Refreshes the views.
        /// </summary>
        private void RefreshViews()
        {
            this.TaskController.CalibrationSamples = this.calibrationSamples;
            // Passing null for sender and args calls the backing-changed handler directly as a
            // refresh.
            this.OnBackingChanged(null, null);
            this.RefreshColorCoordinates(this.calibrationSamples);
        }

        /// <summary>
        /// Check if the current backing has compatible spectrum conditions to the current sample spectrum condition.
        /// </summary>
        private bool IsBackingSpecCondOk()
        {
            bool isBackingSpecCondOk = true;

            // With no reference condition yet, any backing passes. Otherwise its lowest warning
            // level against the reference must not exceed the level configured as compatible.
            if (this.currentSpectrumCondition != null)
            {
                // check if backing is compatible
                var warningLvl = this.TaskController.SelectedBacking.GetMinimumWarningLevel(this.currentSpectrumCondition);
                if (warningLvl > ColibriStatus.GetCompatibleWarningLevel())
                {
                    MessageBoxHelper.Instance.Warning("BACKING_SPECCOND_NOT_COMPATIBLE");
                    isBackingSpecCondOk = false;
                }
            }

            return isBackingSpecCondOk;
        }

        /// <summary>
        /// Check if the appropriate spectrum conditions rows are compatible.
        /// </summary>
        /// <param name="newSpectrumCondition">The new spectrum condition.</param>
        private bool IsSpectrumConditionsOk(SpectrumConditionsDS.SpectrumConditionsRow newSpectrumCondition)
        {
            bool specCondOk = true;
            // The first call adopts the new condition as the reference and adds a copy of it to
            // the TaskController's spectrum conditions.
            if (this.currentSpectrumCondition == null)
            {
                this.currentSpectrumCondition = newSpectrumCondition;

                SpectrumConditionsDS.SpectrumConditionsRow newCondRow = this.TaskController.SpectrumConditions.SpectrumConditions.NewSpectrumConditionsRow();
                BusinessLayerHelper.CopyRow(newSpectrumCondition, newCondRow);

                this.TaskController.SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(newCondRow);
                // Assigning the property to itself runs its setter again, so the controller sees
                // the added row.
                this.TaskController.SpectrumConditions = this.TaskController.SpectrumConditions;

                this.TaskController.SelectedSpectrumCondition = newCondRow;
            }
            else
            {
                // Once a reference exists, an incompatible condition is rejected with a warning
                // and nothing is changed.
                if (!BusinessLayerHelper.IsSpectrumConditionCompatible(
                    newSpectrumCondition,
                    this.currentSpectrumCondition,
                    ColibriStatus.GetCompatibleWarningLevel(),
                    InstrumentTypeService))
                {
                    MessageBoxHelper.Instance.Warning("CHANGE_IN_SPECTRUMCONDITIONS_NOT_ALLOWED");
                    specCondOk = false;
                }
            }

            return specCondOk;
        }

        /// <summary>
        /// Check if a backing is selected.
        /// </summary>
        private bool IsBackingSelected()
        {
            // Without a backing the user is sent to the backing editor. The check passes only if a
            // backing was chosen there.
            if (this.TaskController.SelectedBacking == null)
            {
                MessageBoxHelper.Instance.Warning("SELECT_A_SUBSTRATE");
                this.TaskController.ToEditBacking();
                if (this.TaskController.SelectedBacking == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles the Save event of the Calibration sample.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void OnColumnSave(object sender, EventArgs e)
        {
            // Saving goes through the same commit-and-focus steps as the other column actions,
            // then hands the sample's own dataset to the save-as-recipe command with this form as
            // owner.
            if (!this.FinalizeGridEditing())
            {
                return;
            }

            SampleDS.SampleRow calSampleRow = this.GetSampleRowWithFocus();

            if (calSampleRow == null)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            SampleDS sample = new SampleBO(this.calibrationSamplesTable.DataSet).SelectSample_BySample_OID(calSampleRow.Sample_OID);
            CommandSampleSaveAsRecipe command = new CommandSampleSaveAsRecipe("CommandSampleSaveAsRecipe");
            command.UserInterface(sample, this);
            command.Execute(null);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Handles the Copy event of the Calibration sample.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void OnColumnCopy(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Copy();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Performs the copy case
        /// </summary>
        private void Copy()
        {
            if (!this.FinalizeGridEditing())
            {
                return;
            }

            SampleDS.SampleRow calSampleRow = this.GetSampleRowWithFocus();

            if (calSampleRow == null)
            {
                return;
            }

            // The same check as IsBackingSelected, with one difference: when a backing is picked
            // here, the controller's selected spectrum condition also becomes this form's current
            // condition.
            if (this.TaskController.SelectedBacking == null)
            {
                MessageBoxHelper.Instance.Warning("SELECT_A_SUBSTRATE");
                this.TaskController.ToEditBacking();
                if (this.TaskController.SelectedBacking == null)
                {
                    return;
                }

                this.CurrentSpectrumCondition = this.TaskController.SelectedSpectrumCondition;
            }

            // The browser offers both catalogue and standard samples. The chosen sample is read
            // from the form after it has been closed.
            OpenSamplesForm openSampleForm = new OpenSamplesForm();

            openSampleForm.DataBrowser.BrowseCatalog = true;
            openSampleForm.DataBrowser.BrowseStandard = true;
            openSampleForm.Text = LiteralsResx.SELECT_SAMPLE;
            DialogResult result = openSampleForm.ShowDialog();
            openSampleForm.Dispose();

            if (result != DialogResult.OK)
            {
                return;
            }

            // save calibration samples to fix foreign key constraint
            this.TaskController.SaveCalibrationSamples();

            // The target sample is reloaded from the database by OID rather than taken from the
            // grid row, so the copy works on the stored state that was just saved.
            SampleBO sampleSource = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSample(sampleSource, calSampleRow.Sample_OID);
            }

            // White/black conversion is allowed only when the selected backing has over-black
            // spectra.
            bool allowWhiteBlackConversion = this.TaskController.SelectedBacking.NumberOfOverBlackSpectras > 0;
            CopyMeasurementFrom copyDialog = new CopyMeasurementFrom(sampleSource, openSampleForm.SelectedSample)
            {
                SpecCondRow = this.CurrentSpectrumCondition,
                AllowWhiteBlackConversion = allowWhiteBlackConversion
            };

            // Copy returns true only when measurements were copied. Only then is the sample saved
            // and its grid row reloaded.
            if (copyDialog.Copy())
            {
                // An existing backing link is kept. Only a sample without one is linked to the
                // selected backing.
                if (sampleSource.Sample[0].IsBacking_Sample_OIDNull())
                {
                    sampleSource.Sample[0].Backing_Sample_OID = this.TaskController.SelectedBacking.Sample[0].Sample_OID;
                }

                using (SampleDO sampleDo = new SampleDO())
                {
                    sampleDo.SaveSamples(sampleSource);
                }

                this.ReloadSample(calSampleRow);
            }
        }

        /// <summary>
        /// Handles the IncludeAll event of the Calibration sample.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void btnIncludeAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Include-all selects only the samples that have a spectrum for the current spectrum
            // condition and clears the flag on the rest.
            foreach (SampleDS.SampleRow calSampleRow in this.calibrationSamplesTable)
            {
                if (calSampleRow.RowState != DataRowState.Deleted)
                {
                    calSampleRow.SelectedCalibration = this.calibrationSamples.HasSpectrum(calSampleRow, this.currentSpectrumCondition);
                }
            }

            this.gridViewRecipes.RefreshData();
        }

        /// <summary>
        /// Handles the IncludeNone event of the Calibration sample.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void btnIncludeNone_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clears the inclusion flag on every live row, whether or not it has spectra.
            foreach (SampleDS.SampleRow calSampleRow in this.calibrationSamplesTable)
            {
                if (calSampleRow.RowState != DataRowState.Deleted)
                {
                    calSampleRow.SelectedCalibration = false;
                }
            }

            this.gridViewRecipes.RefreshData();
        }

        /// <summary>
        /// Handles the EditValueChanged event of the checkEditSelected control.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void checkEditSelected_EditValueChanged(object sender, EventArgs e)
        {
            CheckEdit control = (CheckEdit)sender;

            // The focused row is taken to be the row whose check box changed.
            SampleDS.SampleRow calSampleRow = this.gridViewRecipes.GetDataRow(this.gridViewRecipes.FocusedRowHandle) as SampleDS.SampleRow;

            // A sample without a spectrum for the current condition can't be included, so its
            // check box is forced back to unchecked before the value is stored.
            if (!this.calibrationSamples.HasSpectrum(calSampleRow, this.currentSpectrumCondition))
            {
                control.Checked = false;
            }

            if (calSampleRow != null)
            {
                calSampleRow.SelectedCalibration = control.Checked;
            }

            // The summaries are updated right away so the counts reflect the new selection.
            this.gridViewRecipes.UpdateSummary();
            this.gridViewRecipes.UpdateGroupSummary();

            // Rebuilds the set of chart indices of all included samples. sampleToSpectrum maps a
            // sample index to its curve index when it covers that sample; otherwise the sample
            // index itself is used. For example, with a map of {2,0,1} and samples 0 and 3
            // included, the set is {2,3}.
            ISet<int> selectedSpectra = new HashSet<int>();
            for (int sample = 0; sample < this.calibrationSamplesTable.Count; sample++)
            {
                if (this.calibrationSamplesTable[sample].RowState != DataRowState.Deleted && this.calibrationSamplesTable[sample].SelectedCalibration)
                {
                    int spectrumIndex = sample;
                    if (this.sampleToSpectrum != null && this.sampleToSpectrum.Length > sample)
                    {
                        spectrumIndex = this.sampleToSpectrum[sample];
                    }

                    selectedSpectra.Add(spectrumIndex);
                }
            }

            // Both charts receive the same set instance and are redrawn so only included spectra
            // are marked.
            this.spectrumChartControl1.GetChart().SelectedForCalculation = selectedSpectra;
            this.spectrumChartControl2.GetChart().SelectedForCalculation = selectedSpectra;
            this.spectrumChartControl1.UpdateView();
            this.spectrumChartControl2.UpdateView();

            this.calibrationSamplesHasChanges = true;
        }

        /// <summary>
        /// Handles the Action event of the Calibration sample optical calculation set.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void btnOpticalDataCalculate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Equals matches Control alone, so Ctrl with Shift or Alt falls through to the normal
            // calculation.
            if (ModifierKeys.Equals(Keys.Control))
            {
                ManualOmegaTauInputForm form = new ManualOmegaTauInputForm();
                // Manual editing applies by default to this form's optical data. A binder may
                // instead pick one of up to three sources.
                IOpticalData selectedOpticalData = this.opticalData;

                // pre-calculation source from gravimetric to volumetric
                if (ingredientRow.IsBinder())
                {
                    ManualOmegaTauInputSourceChooser sourceChooser = new ManualOmegaTauInputSourceChooser();
                    sourceChooser.AddItem(this.opticalData.GetOpticalDataRow(this.scientificEngineModel, Volumetric).IngredientRow.Name, this.opticalData);

                    // The W and B optical data are offered only when they exist and their
                    // ingredient is used in a selected sample.
                    if (this.opticalDataW != null
                        && this.calibrationSamples.IsIngredientUsedInSelectedSamples(this.opticalDataW.GetOpticalDataRow(this.scientificEngineModel, Volumetric).IngredientRow.Ingredient_OID))
                    {
                        sourceChooser.AddItem(this.opticalDataW.GetOpticalDataRow(this.scientificEngineModel, Volumetric).IngredientRow.Name, this.opticalDataW);
                    }

                    if (this.opticalDataB != null
                        && this.calibrationSamples.IsIngredientUsedInSelectedSamples(this.opticalDataB.GetOpticalDataRow(this.scientificEngineModel, Volumetric).IngredientRow.Ingredient_OID))
                    {
                        sourceChooser.AddItem(this.opticalDataB.GetOpticalDataRow(this.scientificEngineModel, Volumetric).IngredientRow.Name, this.opticalDataB);
                    }

                    // Cancelling the chooser ends the action without opening the editor.
                    if (sourceChooser.ShowDialog(this) == DialogResult.OK)
                    {
                        selectedOpticalData = (IOpticalData)sourceChooser.GetSelectedItem();
                    }
                    else
                    {
                        return;
                    }
                }

                // The spectrum format is derived from the length of the stored omega array. Omega
                // and tau are both converted to it for display and converted with the same format
                // when written back.
                double[] tempOmega = SpectrumHelper.SpectrumStringToArray(selectedOpticalData.GetOpticalDataRow(this.scientificEngineModel, Volumetric).Omega);
                int spectrumFormat = FormatDecisionMaker.GetFormatForSe(tempOmega.Length);

                double[] omegTemp = SpectrumHelper.ConvertSpectrumFormat(tempOmega, spectrumFormat);
                form.InitOmega(omegTemp);
                double[] tempTau = SpectrumHelper.ConvertSpectrumFormat(SpectrumHelper.SpectrumStringToArray(selectedOpticalData.GetOpticalDataRow(this.scientificEngineModel, Volumetric).Tau), spectrumFormat);
                form.InitTau(tempTau);

                // The edited values are written back into the optical data row only on OK. Cancel
                // leaves the row untouched.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    double[] omega = form.GetOmegaValues();
                    selectedOpticalData.GetOpticalDataRow(this.scientificEngineModel, Volumetric).Omega = SpectrumHelper.SpectrumArrayToString(SpectrumHelper.ConvertSpectrumFormat(omega, spectrumFormat));

                    double[] tau = form.GetTauValues();
                    selectedOpticalData.GetOpticalDataRow(this.scientificEngineModel, Volumetric).Tau = SpectrumHelper.SpectrumArrayToString(SpectrumHelper.ConvertSpectrumFormat(tau, spectrumFormat));
                }
            }
            else
            {
                // A plain click runs the normal calculation in the form's current mode, with
                // messages shown.
                this.CalculateOpticalData(this.OpticalDataMode, true, Volumetric);
            }
        }

        /// <summary>
        /// Switches the form into or out of calculation mode. The flag also blocks
        /// CalculateOpticalData from being re-entered while a calculation is running.
        /// </summary>
        internal void InCalculationLook(bool inCalculationFlag)
        {
            this.inCalculation = inCalculationFlag;

            this.btnCalculate.Enabled = !inCalculationFlag;
            this.osProgress.Visible = inCalculationFlag;
            this.osProgress.AutoProgress = inCalculationFlag;

            if (inCalculationFlag)
            {
                // The progress speed grows with the processor count. For example, with 4
                // processors it is 60 + 20 * 4 = 140.
                this.osProgress.AutoProgressSpeed = 60 + (20 * Environment.ProcessorCount);

                this.Cursor = Cursors.WaitCursor;

                // A glass pane docked over the whole form covers the controls during the
                // calculation. The progress bar is brought in front of it so it stays visible.
                this.glassPane = new GlassPane();
                this.Controls.Add(this.glassPane);
                this.glassPane.Dock = DockStyle.Fill;
                this.glassPane.Visible = true;
                this.glassPane.BringToFront();
                this.glassPane.InvalidateEx();

                this.osProgress.BringToFront();
            }
            else
            {
                this.Cursor = Cursors.Default;

                // The pane is created per calculation, so it is removed, disposed and cleared
                // here. A second call with false then does nothing.
                if (this.glassPane != null)
                {
                    this.glassPane.Visible = false;
                    this.Controls.Remove(this.glassPane);
                    this.glassPane.Dispose();
                    this.glassPane = null;
                }
            }
        }

        /// <summary>
        /// Performs the calculation of the optical data.
        /// </summary>
        /// <param name="opticalDataMode">The optical data mode to be used.</param>
        /// <param name="showMessages">if set to <c>true</c> than the messages are displayed.</param>
        private void CalculateOpticalData(OPTICAL_DATA_MODE opticalDataMode, bool showMessages, bool volumetric)
        {
            if (!this.FinalizeGridEditing())
            {
                return;
            }

            // A running calculation makes the call a no-op.
            if (!this.inCalculation)
            {
                // The checks run in order: any samples at all, at least one live included sample,
                // optical data present in check mode, and optical data for every used ingredient.
                // Each failure returns, with a message only when showMessages is set.
                if (this.calibrationSamples.Sample.Rows.Count == 0)
                {
                    if (showMessages)
                    {
                        MessageBoxHelper.Instance.Information("NO_SAMPLES_FOR_CALCULATION");
                    }

                    return;
                }

                bool samplesNotselected = true;
                foreach (SampleDS.SampleRow calSample in this.calibrationSamplesTable)
                {
                    if (calSample.RowState != DataRowState.Deleted && calSample.SelectedCalibration)
                    {
                        samplesNotselected = false;
                        break;
                    }
                }

                if (samplesNotselected)
                {
                    if (showMessages)
                    {
                        MessageBoxHelper.Instance.Information("NO_SAMPLES_SELECTED_FOR_CALCULATION");
                    }

                    return;
                }

                // In CheckCalibrationSamples mode, missing optical data is not an error. The
                // colour differences are only updated and the calculation is skipped.
                if ((opticalDataMode == OPTICAL_DATA_MODE.CheckCalibrationSamples)
                    && (!this.opticalData.HasData(this.ScientificEngineModel, volumetric)))
                {
                    this.UpdateColorDiff(true, volumetric);
                    return;
                }

                if (!this.opticalData.CheckOpticalDataOfUsedIngredients(this.calibrationSamples, this.scientificEngineModel, volumetric))
                {
                    Log?.Debug("Optical data for default ingredients is missing for volumetric case.");
                    if (showMessages)
                    {
                        MessageBoxHelper.Instance.Information("CALCULATE_OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS");
                    }

                    return;
                }

                //force display selection form when user is preparing an opaque ingredient
                if (showMessages && this.ingredientRow.IngredientType == 1 && opticalDataMode != OPTICAL_DATA_MODE.CheckCalibrationSamples)
                {
                    CalculateOpticalDataForm calcOmegaTauForm = new CalculateOpticalDataForm();

                    calcOmegaTauForm.calibrationSamples = this.calibrationSamples;
                    DialogResult res = calcOmegaTauForm.ShowDialog();
                    calcOmegaTauForm.Dispose();

                    if (res == DialogResult.Cancel)
                    {
                        return;
                    }

                    this.selected = calcOmegaTauForm.Selected;
                }
                else
                {
                    if (this.ingredientRow.IngredientType == 1)
                    {
                        // The default six flags for type 1 turn on the first four entries. For
                        // every other type only the second entry is on.
                        this.selected = new bool[] { true, true, true, true, false, false };
                    }
                    else
                    {
                        this.selected = new bool[] { false, true, false, false, false, false };
                    }
                }

                // All form settings, including the refractive index from the spin edit, are
                // captured into one input object, so the calculation does not read the controls
                // itself.
                OpticalDataUserInput opticalDataUserInput = new OpticalDataUserInput(this.selected, this.IsTransparent, this.IsBinderOpaque, this.IsWithConcCorr, this.IsWithConcCorrBlack, this.IsRefractiveIndexDefault, (double)this.spinEditRefractiveIndex.Value, opticalDataMode);

                // The calculation runs synchronously between these calls.
                // OnCalculateOpticalDataCompleted is what turns calculation mode off again.
                this.InCalculationLook(true);

                this.CalculateOpticalData(opticalDataUserInput);
                this.OnCalculateOpticalDataCompleted(opticalDataUserInput);
            }
        }

        /// <summary>
        /// Performs the calculation of the optical data.
        /// </summary>
        /// <param name="userInput">The user input.</param>
        internal void CalculateOpticalData(OpticalDataUserInput userInput)
        {
            // A null input is rejected with ArgumentException rather than ArgumentNullException.
            if (userInput is null)
            {
                throw new ArgumentException($"{nameof(OpticalDataUserInput)} was null.");
            }

            Log?.Info("OpticalDataCalculate -> CalcOpticalData");

            // Volumetric and gravimetric results are computed in one call. The colorant set's
            // optical-data mode is passed alongside the user's mode. The returned text is kept in
            // errorText and read by OnCalculateOpticalDataCompleted.
            this.errorText = this.opticalData.CalcOpticalDataVolumetricAndGravimetric(
                this.calibrationSamples,
                this.TaskController.Backings,
                userInput,
                userInput.OpticalDataMode,
                ScientificEngineModel,
                this.TaskController.ColorantSet.ColorantSetDs.ColorantSet[0].GetOptDatMode());

            Log?.Info("OpticalDataCalculate -> CalcOpticalData done");
        }

        /// <summary>
        /// Called when the optical data is calculated.
        /// </summary>
        /// <param name="userInput">The user input that was used for calculation.</param>
        private void OnCalculateOpticalDataCompleted(OpticalDataUserInput userInput)
        {
            // Calculation mode is turned off first, so an error message is shown without the glass
            // pane and the buttons are usable again.
            this.InCalculationLook(false);

            if (!string.IsNullOrEmpty(this.errorText))
            {
                MessageBoxHelper.Instance.Warning(this.errorText);
                return;
            }

            // The current Volumetric setting is used here, not the flag the calculation was
            // started with.
            bool volumetric = this.Volumetric;

            this.UpdateColorDiff(false, volumetric);

            this.ShowHideRef2Column();

            // A null input ends after the colour differences and columns are refreshed.
            if (userInput == null)
            {
                return;
            }

            // Self-assignment runs the ColorantSet setter again so the controller picks up the new
            // optical data.
            this.TaskController.ColorantSet = this.TaskController.ColorantSet;

            this.gridViewRecipes.RefreshData();

            // A check-only run stops here. It never marks the optical data as calculated or
            // changes the model.
            if (userInput.OpticalDataMode == OPTICAL_DATA_MODE.CheckCalibrationSamples)
            {
                return;
            }

            this.opticalDataCalculated = true;

            this.SetCalculationMode(volumetric);

            this.SetModel(true, volumetric);

            // Runs after SetModel so the model column is added for the model just set.
            this.TaskController.ColorantSet.AddAndSetModelColumn();
        }

        private void ShowHideRef2Column()
        {
            // With both over-black and over-white spectra the second reflectance column is shown
            // right after the first. Otherwise it is hidden.
            if (this.HasOverBlackAndOverWhite())
            {
                this.colRef2.VisibleIndex = this.colRef1.VisibleIndex + 1;
            }
            else
            {
                this.colRef2.Visible = false;
            }
        }
    }
}
