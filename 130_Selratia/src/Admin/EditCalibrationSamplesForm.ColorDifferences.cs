/*
 * Shows how well fitted optical data reproduces each calibration sample by writing colour
 * differences, with over white, over black and hiding, into the samples grid, averaging them in
 * the footer and colouring the ΔE* cells. UpdateColorDiff first adds the difference columns once
 * through AddColorDifferenceColumns, then copies each fit result into the data row that has the
 * same sample OID. RefreshColorCoordinates turns the measured spectra into sRGB swatch colours
 * that gridView_CustomDrawCell paints. Switching the flux-model check boxes recalculates the
 * optical data and refreshes both charts. Further handlers select the backing, set the
 * refractive-index editor and validate rows.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.BusinessObject;
using Selratia.Computation;
using Selratia.Computation.Colorimetry;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.MessageBoxEx;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Ui.Validators;
using Selratia.ScientificEngine.Abstractions;
using Selratia.XtraGrid;

namespace Selratia.Admin
{
    /// <summary>
    /// Summary description for EditCalibrationSamples.
    /// </summary>
    public partial class EditCalibrationSamplesForm : PopupForm
    {
        /// <summary>
        /// Fills or clears the difference columns of the calibration sample rows. When deleteIt is
        /// true, all nine difference cells become DBNull. Otherwise the over-white deltas are
        /// always written, and hiding plus the over-black deltas only for fits with two
        /// measurements. If the chosen fit array is null, the method returns before any columns are
        /// added.
        /// </summary>
        private void UpdateColorDiff(bool deleteIt, bool volumetric)
        {
            // Clears the viscosity warning first so that the row checks below start from an empty,
            // hidden warning box.
            textBoxViscosityWarning.Text = string.Empty;
            textBoxViscosityWarning.Visible = false;

            CalibrationSampleFitDto[] fitDtos;
            // The fit array is chosen by the Volumetric property, while the column setup below
            // gets the volumetric argument.
            if (Volumetric)
            {
                if (opticalData.CalibrationSampleFitVolumetric == null)
                {
                    return;
                }
                fitDtos = opticalData.CalibrationSampleFitVolumetric;
            }
            else
            {
                if (opticalData.CalibrationSampleFitGravimetric == null)
                {
                    return;
                }
                fitDtos = opticalData.CalibrationSampleFitGravimetric;
            }
            // Does nothing if the columns already exist, so a repeated call only rewrites the cell
            // values.
            AddColorDifferenceColumns(volumetric);

            foreach (var calibrationSampleFitDto in fitDtos)
            {
                // Fits for samples that are missing from the table or already deleted are skipped,
                // because a deleted DataRow cannot be written.
                DataRow row = calibrationSamplesTable.FindBySample_OID(calibrationSampleFitDto.guid);
                if (row != null && row.RowState != DataRowState.Deleted)
                {
                    CheckForSeWarnings(row);
                    if (!deleteIt)
                    {
                        row[columnDeltaLOverwhite] = calibrationSampleFitDto.remission_over_white.delta.L;
                        row[columnDeltaCOverwhite] = calibrationSampleFitDto.remission_over_white.delta.C;
                        row[columnDeltaHOverwhite] = calibrationSampleFitDto.remission_over_white.delta.h;
                        row[columnDeltaEOverwhite] = calibrationSampleFitDto.remission_over_white.delta.e;


                        // Two measurements mean the sample was measured over white and over black,
                        // so hiding and the over-black deltas exist. With one measurement those
                        // cells are set to DBNull so that values from an earlier fit do not
                        // remain.
                        if (calibrationSampleFitDto.number_of_measurements == 2)
                        {
                            row[columnDeltaHiding] = calibrationSampleFitDto.contrast_fit;
                            row[columnDeltaLOverblack] = calibrationSampleFitDto.remission_over_black.delta.L;
                            row[columnDeltaCOverblack] = calibrationSampleFitDto.remission_over_black.delta.C;
                            row[columnDeltaHOverblack] = calibrationSampleFitDto.remission_over_black.delta.h;
                            row[columnDeltaEOverblack] = calibrationSampleFitDto.remission_over_black.delta.e;
                        }
                        else
                        {
                            row[columnDeltaHiding] = DBNull.Value;
                            row[columnDeltaLOverblack] = DBNull.Value;
                            row[columnDeltaCOverblack] = DBNull.Value;
                            row[columnDeltaHOverblack] = DBNull.Value;
                            row[columnDeltaEOverblack] = DBNull.Value;
                        }
                    }
                    else
                    {
                        row[columnDeltaHiding] = DBNull.Value;
                        row[columnDeltaLOverwhite] = DBNull.Value;
                        row[columnDeltaCOverwhite] = DBNull.Value;
                        row[columnDeltaHOverwhite] = DBNull.Value;
                        row[columnDeltaEOverwhite] = DBNull.Value;
                        row[columnDeltaLOverblack] = DBNull.Value;
                        row[columnDeltaCOverblack] = DBNull.Value;
                        row[columnDeltaHOverblack] = DBNull.Value;
                        row[columnDeltaEOverblack] = DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Event for calculating the mean of each column for each summary item which summary type has been custom
        /// </summary>
        private void gridViewRecipes_CalculateAverageColourDifferences(object sender, CustomSummaryEventArgs e)
        {
            // The footer value is set only once, at the Finalize stage of a total summary, because
            // the loop below reads all rows itself instead of collecting values per row.
            if (e.SummaryProcess != CustomSummaryProcess.Finalize)
                return;
            if (!e.IsTotalSummary)
                return;
            // Column Name equals FieldName for the columns made in AddColorDifferenceColumn, which
            // is why the name comparison below finds them.
            var col = gridViewRecipes.Columns[(e.Item as GridSummaryItem).FieldName];
            if (col == null)
                return;

            if (col.Name != columnDeltaLOverwhite &&
                col.Name != columnDeltaCOverwhite &&
                col.Name != columnDeltaHOverwhite &&
                col.Name != columnDeltaEOverwhite &&
                col.Name != columnDeltaLOverblack &&
                col.Name != columnDeltaCOverblack &&
                col.Name != columnDeltaHOverblack &&
                col.Name != columnDeltaEOverblack &&
                col.Name != columnDeltaHiding)
                return;
            try
            {
                var sum = 0.0;
                var n = 0;
                // Takes the mean of the absolute values over the selected rows only. A selected
                // row whose cell is DBNull or null still counts in n but adds nothing. For
                // example, selected values -1.5, 2.0 and DBNull give sum 3.5, n 3 and a footer of
                // 1.17. Rows whose Selected cell is not a bool are left out entirely.
                for (var i = 0; i < gridViewRecipes.RowCount; i++)
                {
                    var isSelected = gridViewRecipes.GetRowCellValue(i, colSelected);
                    if (!(isSelected is bool))
                        continue;
                    var selected = (bool)isSelected;
                    if (!selected)
                        continue;
                    n++;
                    if (gridViewRecipes.GetRowCellValue(i, col) == DBNull.Value)
                        continue;
                    {
                        var val = gridViewRecipes.GetRowCellValue(i, col);
                        if (val == null)
                        {
                            Log?.Debug(
                                $"gridViewRecipes.GetRowCellValue(i, col) was null, i={i}, col={col}");
                            continue;
                        }

                        sum += Math.Abs((double)val);
                    }
                }
                // With no selected rows, TotalValue is left as the grid supplied it.
                if (n > 0)
                {
                    e.TotalValue = sum / n;
                }
            }
            catch
            {
                // empty
            }
        }
        /// <summary>
        /// The colour preview is calculated before the colorant set is saved, so the saved set
        /// contains the preview. Afterwards opticalDataCalculated is reset to false.
        /// </summary>
        private void SaveOpticalData()
        {
            Cursor = Cursors.WaitCursor;
            colorPreviewCalculator.CalculateColorPreview(TaskController.ColorantSet, true);
            TaskController.SaveColorantSet();
            opticalDataCalculated = false;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Checks the boxes in a fixed order, and the first checked one decides the model. If none
        /// is checked, the result is the enum value 0.
        /// </summary>
        private ScientificEngineModel GetModelFromRadioGroup()
        {
            var model = 0;
            if (checkEdit6Flux.Checked)
            {
                model = (int)ScientificEngineModel.Na;
            }
            else if (checkEdit16Flux.Checked)
            {
                model = (int)ScientificEngineModel.Multiflux;
            }
            else if (checkEdit32Flux.Checked)
            {
                model = (int)ScientificEngineModel.Mf32;
            }
            else if (checkEdit128Flux.Checked)
            {
                model = (int)ScientificEngineModel.Mf128;
            }

            return (ScientificEngineModel)model;
        }

        /// <summary>
        /// Checks the box that matches the model; any value outside the four handled cases leaves
        /// the boxes unchanged.
        /// </summary>
        private void SetModelInRadioGroup(ScientificEngineModel newScientificEngineModel)
        {
            switch ((int)newScientificEngineModel)
            {
                case (int)ScientificEngineModel.Na:
                    checkEdit6Flux.Checked = true;
                    break;
                case (int)ScientificEngineModel.Multiflux:
                    checkEdit16Flux.Checked = true;
                    break;
                case (int)ScientificEngineModel.Mf32:
                    checkEdit32Flux.Checked = true;
                    break;
                case (int)ScientificEngineModel.Mf128:
                    checkEdit128Flux.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Recomputes everything that depends on the flux model after the user picks a different
        /// one. Calls during form initialisation are ignored through inInit.
        /// </summary>
        private void radioGroupModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            /* Since radio groups work that way that also unchecked radio edits trigger this function,
             * we only want to continue when a checked thing was selected.
             */
            if (inInit)
            {
                return;
            }

            if (!(sender as CheckEdit).Checked)
            {
                return;
            }

            // Read once so that the delete check, the recalculation and the calculation mode all
            // use the same volumetric state.
            var volumetric = Volumetric;

            // The model is stored before the prompt, so the comparison and every call below use
            // the newly chosen model.
            ScientificEngineModel = GetModelFromRadioGroup();

            // Switching a recommended basic colorant that already has multi-flux data down to the
            // one-flux model asks the user about the multi-flux data. Answering Yes deletes the
            // two-, four- and sixteen-flux optical data.
            if (ingredientRow.IngredientType == (int)IngredientType.Binder &&
                ingredientRow.Recommended && opticalData.HasMultiFluxData(volumetric) &&
                (int)ScientificEngineModel == (int)ScientificEngineModel.Na)
            {
                var box = MessageBoxExManager.CreateMessageBox();
                box.Text = LiteralsResx.WANT_TO_DELETE_16FLUX_DATA;
                box.Caption = LiteralsResx.QUESTION;
                box.Icon = MessageBoxExIcon.Question;
                box.AddButtons(MessageBoxButtons.YesNo);
                // No is the default button, so the multi-flux data is deleted only when Yes is
                // chosen explicitly.
                box.SetCustomDefaultButton(MessageBoxExButtons.No);
                var befehl = box.Show();
                if (befehl.Button == MessageBoxExResult.ButtonEnum.Yes)
                {
                    DeleteOpticalData(ScientificEngineModel.Multiflux);
                    DeleteOpticalData(ScientificEngineModel.Mf32);
                    DeleteOpticalData(ScientificEngineModel.Mf128);
                }
            }

            // Runs after any deletion, so the recalculation and both charts reflect the data that
            // remains.
            CalculateOpticalData(OPTICAL_DATA_MODE.CALCULATE, false, volumetric);
            SetRefractiveIndex(false);
            SetCalculationMode(volumetric);
            opticalDataChartControl1.Chart.ScientificEngineModel = ScientificEngineModel;
            opticalDataChartControl1.UpdateView();
            opticalDataChartControl2.Chart.ScientificEngineModel = ScientificEngineModel;
            opticalDataChartControl2.UpdateView();
        }


        private void radioGroupRefractiveIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 of the radio group means an explicit value, and only then can the spin
            // editor be edited.
            spinEditRefractiveIndex.Enabled = radioGroupRefractiveIndex.SelectedIndex == 1; // selected==Value
            if (!IsRefractiveIndexDefault)
                spinEditRefractiveIndex.Focus();
        }

        /// <summary>
        /// Opens backing editing through the task controller. The spectrum condition is then taken
        /// over from the controller's current selection.
        /// </summary>
        private void btnSelectBacking_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            TaskController.ToEditBacking(true);
            CurrentSpectrumCondition = TaskController.SelectedSpectrumCondition;
            Cursor = Cursors.Default;
        }



        /// <summary>
        /// Computes the Ref1 and Ref2 swatch colours for every non-deleted sample. The spectrum
        /// YData string becomes an array, then XYZ under the global observer and illuminant, then
        /// sRGB against the light's white point, which is stored as an ARGB int. Without a spectrum
        /// condition nothing is computed, because the light cannot be built.
        /// </summary>
        private void RefreshColorCoordinates(SampleBO calibSamples)
        {
            if (currentSpectrumCondition == null)
                return;
            var l = Light.GetInstance(
                currentSpectrumCondition.ValuesCount,
                (int)ColorimetryGlobals.OBSERVER,
                ColorimetryGlobals.ILLUMINANT,
                currentSpectrumCondition.GetBandpassCorrectedState());
            // Rows are addressed by index into the typed table, so deleted rows are still reached
            // and must be skipped by their RowState.
            SampleDS.SampleDataTable schuet = calibSamples.Sample;
            var targetSampleDtos = new TargetSampleDto[schuet.Rows.Count];

            if (schuet.Rows.Count == 0)
                return;
            for (int i = 0; i < schuet.Rows.Count; i++)
            {
                targetSampleDtos[i] = new TargetSampleDto();

                var schluck = schuet[i];
                if (schluck.RowState != DataRowState.Deleted)
                {
                    var schluck2 = schluck.GetSample_SpectrumRows();
                    // Samples without a spectrum keep their Ref cells unchanged, and
                    // gridView_CustomDrawCell draws a red cross where the value is DBNull.
                    if (schluck2.Length == 0)
                        continue;
                    // Only the first spectrum row and its first default-angle spectrum are used;
                    // this is the over-white reflectance for Ref1.
                    var schluck3 = schluck2[0].DefaultAngleSpectrumRows[0];
                    targetSampleDtos[i].rw = Selratia.Computation.SpectrumCalc.SpectrumHelper.SpectrumStringToArray(schluck3.YData);
                    var xyz1 = colorCoordinateCalculator.XYZxyFromSpectrum(targetSampleDtos[i].rw, l);
                    var rgb1 = colorCoordinateCalculator.StandardRGBFromXYZ(xyz1, colorCoordinateCalculator.GetWhitePoint(l));
                    schluck["Ref1"] = Color.FromArgb(rgb1.R, rgb1.G, rgb1.B).ToArgb();

                    SampleDS.SpectrumRow overBlackSpectrumRow = schluck3.OverBlackSpectrumRow;

                    // Ref2 is only set when an over-black spectrum is linked, so one-measurement
                    // samples have no second swatch.
                    if (overBlackSpectrumRow != null)
                    {
                        targetSampleDtos[i].rb =
                            Selratia.Computation.SpectrumCalc.SpectrumHelper.SpectrumStringToArray(
                                overBlackSpectrumRow.YData);
                        var xyz2 = colorCoordinateCalculator.XYZxyFromSpectrum(targetSampleDtos[i].rb, l);
                        var rgb2 = colorCoordinateCalculator.StandardRGBFromXYZ(xyz2, colorCoordinateCalculator.GetWhitePoint(l));
                        schluck["Ref2"] = Color.FromArgb(rgb2.R, rgb2.G, rgb2.B).ToArgb();
                    }
                }
            }
        }

        /// <summary>
        /// Owner-draws three kinds of cell. Ref cells are filled with the stored colour, or crossed
        /// out in red when empty. ΔE* cells are tinted by size. Backing names get a warning
        /// background when the backing is not measured.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == colRef1 || e.Column == colRef2)
            {
                if (e.CellValue == DBNull.Value)
                {
                    e.Graphics.DrawLine(Pens.Red, new Point(e.Bounds.Left, e.Bounds.Bottom),
                        new Point(e.Bounds.Right, e.Bounds.Top));
                    e.Graphics.DrawLine(Pens.Red, new Point(e.Bounds.Left, e.Bounds.Top),
                        new Point(e.Bounds.Right, e.Bounds.Bottom));
                }
                else
                {
                    var br = new SolidBrush(Color.FromArgb((int)e.CellValue));
                    e.Graphics.FillRectangle(br, e.Bounds);
                }
                // Handled stops the grid's default painting, so the swatch shows no number.
                e.Handled = true;
            }
            else if (e.Column.Name == columnDeltaEOverwhite || e.Column.Name == columnDeltaEOverblack)
            {
                if (e.CellValue == DBNull.Value)
                {
                    return;
                }
                SampleDS.SampleRow row = gridViewRecipes.GetDataRow(e.RowHandle) as SampleDS.SampleRow;
                // Rows whose remembered selection flag is false keep the normal background. The
                // flag is only checked when that column exists in the table.
                if (row.Table.Columns.Contains("RememberedSelectedCalibration")
                    && !(bool)row["RememberedSelectedCalibration"])
                {
                    return;
                }
                SolidBrush br;
                var val = (double?)e.CellValue;

                if (double.IsNaN(val ?? double.NaN)) return;

                // The thresholds are upper bounds that include their limit: ≤1 light green, ≤2
                // yellow, ≤3 orange, above 3 red. For example, ΔE* 2.5 is orange and exactly 1.0
                // is light green.
                if (val <= 1)
                {
                    br = new SolidBrush(Color.LightGreen);
                }
                else if (val > 1 && val <= 2)
                {
                    br = new SolidBrush(Color.Yellow);
                }
                else if (val > 2 && val <= 3)
                {
                    br = new SolidBrush(Color.Orange);
                }
                else
                {
                    br = new SolidBrush(Color.Red);
                }

                e.Graphics.FillRectangle(br, e.Bounds);
            }
            else if (e.Column == colBackingName)
            {
                SampleDS.SampleRow row = gridViewRecipes.GetDataRow(e.RowHandle) as SampleDS.SampleRow;
                // A null status gets OrangeRed, and any status other than Measured gets Red, so a
                // missing status and an unmeasured one can be told apart.
                if (row.IsNull("BackingStatus"))
                {
                    e.Appearance.BackColor = Color.OrangeRed;
                }
                else if ((int)row["BackingStatus"] != (int)BackingStatus.Measured)
                {
                    e.Appearance.BackColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Adds the extra data columns that the grid binds to and fixes the visible order. Ref1 and
        /// Ref2 are ints because they hold the ARGB values written by RefreshColorCoordinates. A
        /// DataTable rejects duplicate column names, so this can run only once per table.
        /// </summary>
        private void AddColumnsToCalibrationSamplesTable()
        {
            dataColumnRef1 = new DataColumn();
            dataColumnRef2 = new DataColumn();
            dataColumnThicknessU = new DataColumn();
            dataColumnTopcoatU = new DataColumn();
            dataColumnBinder = new DataColumn();
            dataColumnColorant = new DataColumn();
            dataColumnBlack = new DataColumn();
            dataColumnWhite = new DataColumn();
            dataColumnAdditionalIngredient1 = new DataColumn();
            dataColumnAdditionalIngredient2 = new DataColumn();

            dataColumnRef1.Caption = "Ref.1";
            dataColumnRef1.ColumnName = "Ref1";
            dataColumnRef1.DataType = typeof(int);


            dataColumnRef2.Caption = "Ref.2";
            dataColumnRef2.ColumnName = "Ref2";
            dataColumnRef2.DataType = typeof(int);

            dataColumnThicknessU.ColumnName = "ThicknessU";
            dataColumnThicknessU.DataType = typeof(double);
            dataColumnTopcoatU.ColumnName = "TopcoatU";
            dataColumnTopcoatU.DataType = typeof(double);
            dataColumnBinder.ColumnName = "Binder";
            dataColumnBinder.DataType = typeof(double);
            dataColumnBinder.AllowDBNull = true;
            dataColumnColorant.ColumnName = "Colorant";
            dataColumnColorant.DataType = typeof(double);
            dataColumnColorant.AllowDBNull = true;
            dataColumnWhite.ColumnName = "White";
            dataColumnWhite.DataType = typeof(double);
            dataColumnWhite.AllowDBNull = true;
            dataColumnBlack.ColumnName = "Black";
            dataColumnBlack.DataType = typeof(double);
            dataColumnBlack.AllowDBNull = true;
            dataColumnAdditionalIngredient1.ColumnName = "AdditionalIngredient1";
            dataColumnAdditionalIngredient1.DataType = typeof(double);
            dataColumnAdditionalIngredient1.AllowDBNull = true;
            dataColumnAdditionalIngredient2.ColumnName = "AdditionalIngredient2";
            dataColumnAdditionalIngredient2.DataType = typeof(double);
            dataColumnAdditionalIngredient2.AllowDBNull = true;

            calibrationSamplesTable.Columns.AddRange(
                new[]
                {
                    dataColumnRef1,
                    dataColumnRef2,
                    dataColumnThicknessU,
                    dataColumnTopcoatU,
                    dataColumnBinder,
                    dataColumnColorant,
                    dataColumnBlack,
                    dataColumnWhite,
                    dataColumnAdditionalIngredient1,
                    dataColumnAdditionalIngredient2
                });

            // Chains the visible indices, which gives Ref1 0, Ref2 1, Selected 2, Name 3,
            // Thickness 4, Topcoat 5, Binder 6, Colorant 7, White 8, Black 9 and the two
            // additional ingredients 10 and 11.
            colRef1.VisibleIndex = 0;
            colRef2.VisibleIndex = colRef1.VisibleIndex + 1;
            colSelected.VisibleIndex = colRef2.VisibleIndex + 1;
            colName.VisibleIndex = colSelected.VisibleIndex + 1;
            colThickness.VisibleIndex = colName.VisibleIndex + 1;
            colTopcoat.VisibleIndex = colThickness.VisibleIndex + 1;
            colBinder.VisibleIndex = colTopcoat.VisibleIndex + 1;
            colColorant.VisibleIndex = colBinder.VisibleIndex + 1;
            colWhite.VisibleIndex = colColorant.VisibleIndex + 1;
            colBlack.VisibleIndex = colWhite.VisibleIndex + 1;
            colAdditionalIngredient1.VisibleIndex = colBlack.VisibleIndex + 1;
            colAdditionalIngredient2.VisibleIndex = colAdditionalIngredient1.VisibleIndex + 1;
        }

        /// <summary>
        /// Creates a read-only grid column and a double DataColumn with the same name, so the grid
        /// binds the column to the table by field name. The custom summary type sends the footer
        /// value through the averaging handler above.
        /// </summary>
        private void AddColorDifferenceColumn(string caption, string fieldName, int index)
        {
            GridColumn col = new ColibriGridColumn();
            col.Caption = caption;
            col.FieldName = fieldName;
            // without the name, if changing the column order in design, saved layout info can be applied and cause an error
            col.Name = fieldName;
            // For example, index 3 gives visible index 16, and index 0 gives 13.
            col.VisibleIndex = index + 6 + 7; // place after Binders, Black, White, First Color
            col.Width = 65;
            col.DisplayFormat.FormatString = "f2";
            col.DisplayFormat.FormatType = FormatType.Numeric;
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowFocus = false;
            col.OptionsColumn.ShowInCustomizationForm = false;

            col.SummaryItem.DisplayFormat = "{0:f2}";
            col.SummaryItem.SummaryType = SummaryItemType.Custom;
            gridViewRecipes.Columns.Add(col);

            var dataColumn = new DataColumn();
            dataColumn.ColumnName = fieldName;
            dataColumn.DataType = typeof(double);
            calibrationSamplesTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Adds the nine difference columns once per form. The flag is only set after the columns
        /// have been added, so a call made while the model has no optical data returns early and a
        /// later call can still add them.
        /// </summary>
        private void AddColorDifferenceColumns(bool volumetric)
        {
            if (isColorDifferenceShowing)
            {
                return;
            }

            if (!opticalData.HasData(scientificEngineModel, volumetric))
                return;

            // Hiding and over-white ΔL* both ask for offset 0, so the grid decides their order at
            // the same visible index.
            AddColorDifferenceColumn("ΔHiding", columnDeltaHiding, 0);
            AddColorDifferenceColumn("ΔL*", columnDeltaLOverwhite, 0);
            AddColorDifferenceColumn("ΔC*", columnDeltaCOverwhite, 1);
            AddColorDifferenceColumn("ΔH*", columnDeltaHOverwhite, 2);
            AddColorDifferenceColumn("ΔE*", columnDeltaEOverwhite, 3);

            AddColorDifferenceColumn("ΔL*", columnDeltaLOverblack, 4);
            AddColorDifferenceColumn("ΔC*", columnDeltaCOverblack, 5);
            AddColorDifferenceColumn("ΔH*", columnDeltaHOverblack, 6);
            AddColorDifferenceColumn("ΔE*", columnDeltaEOverblack, 7);

            // Without over-black measurements, the hiding and over-black columns exist in the
            // table but stay hidden.
            if (!HasOverBlackAndOverWhite())
            {
                gridViewRecipes.Columns[columnDeltaHiding].Visible = false;
                gridViewRecipes.Columns[columnDeltaLOverblack].Visible = false;
                gridViewRecipes.Columns[columnDeltaCOverblack].Visible = false;
                gridViewRecipes.Columns[columnDeltaHOverblack].Visible = false;
                gridViewRecipes.Columns[columnDeltaEOverblack].Visible = false;
            }
            isColorDifferenceShowing = true;
            // Sizes all columns to their content once the new columns are in place.
            gridViewRecipes.BestFitColumns();
        }

        /// <summary>
        /// Decides whether any sample was measured over both backgrounds. Only the gravimetric fit
        /// results are consulted; any fit with two measurements is enough.
        /// </summary>
        private bool HasOverBlackAndOverWhite()
        {
            // if opticalData is null or this calibration hasn't been calculated yet, look at the spectrumRow to determine if it has overBlack and overWhite.
            if (opticalData == null
                || opticalData.CalibrationSampleFitGravimetric == null
                || opticalData.CalibrationSampleFitGravimetric.Length == 0)
            {

                // The first non-deleted spectrum row that has an over-white spectrum link returns
                // true. If there is none, the result is false.
                foreach (SampleDS.SpectrumRow spectrumRow in TaskController.CalibrationSamples.Spectrum)
                {
                    if (
                        spectrumRow.RowState != DataRowState.Deleted
                        && !spectrumRow.IsOverwhiteSpectrum_OidNull())
                    {
                        return true;
                    }
                }
            }
            else
            {
                foreach (CalibrationSampleFitDto item in opticalData.CalibrationSampleFitGravimetric)
                {
                    if (item.number_of_measurements == 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #region【Inhalt: Methoden Handler ValidateRow, InvalidRowException】
        /// <summary>
        /// Checks every rule without stopping early, so all failing cells get their errors marked
        /// in one pass. Name is required, and Thickness is required and must be greater than zero.
        /// </summary>
        private void gridViewRecipes_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            if (!CellValidation.RequiredRowCell(gridViewRecipes, e.RowHandle, colName))
            {
                e.Valid = false;
            }

            if (!CellValidation.RequiredRowCell(gridViewRecipes, e.RowHandle, colThickness))
            {
                e.Valid = false;
            }
            else if (!CellValidation.CompareRowCell(gridViewRecipes, e.RowHandle, colThickness, ">", 0d))
            {
                e.Valid = false;
            }

            // Viscosity is only checked when its column is shown after the first position. An
            // empty value is first filled with the colorant set's default viscosity, and the row
            // is invalid only if the cell is still empty after that.
            if (colViscosity.VisibleIndex > 0 && !CellValidation.RequiredRowCell(gridViewRecipes, e.RowHandle, colViscosity))
            {
                gridViewRecipes.SetRowCellValue(e.RowHandle, colViscosity, TaskController.ColorantSet.DefaultViscosity);
                if (!CellValidation.RequiredRowCell(gridViewRecipes, e.RowHandle, colViscosity))
                {
                    e.Valid = false;
                }
            }

            // The concentration-sum error is attached to the Binder column, so it shows there
            // whatever column is being edited.
            if (!IsTotalConcValid())
            {
                gridViewRecipes.SetColumnError(colBinder, LiteralsResx.CONC_SUM_TOO_SMALL);
                e.Valid = false;
            }
        }

        /// <summary>
        /// NoAction suppresses the grid's default error dialog. The user then sees only the cell
        /// and column errors set during validation, and the row stays invalid.
        /// </summary>
        private void gridViewRecipes_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
        {
            e.ExceptionMode = ExceptionMode.NoAction;
        }
        #endregion
    }
}
