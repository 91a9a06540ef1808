/*
 * A dialog for choosing which illuminants are active and in what order, the default illuminant and
 * observer, the two user-defined light spectra, and a change-log setting. The constructor takes
 * private copies of the user-defined spectra and builds a DataTable of every illuminant, which is
 * bound to the grid. Toggling a row's check or moving it up updates that table and rebuilds the
 * default-illuminant list from its active rows. On OK, the pending choices are compared with
 * ColorimetryGlobals to decide whether stored colour data must be recalculated. The choices are
 * then written to ColorimetryGlobals and ColibriStatus, and any recalculation runs on a background
 * worker while the dialog keeps pumping messages.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Computation.Colorimetry;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Database;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selratia.Client.UI
{
    public partial class LightEditorForm : RootForm2
    {
        /// <summary>
        /// One row per illuminant. Index is the display position: the grid sorts ascending on it,
        /// the up button swaps it, and SaveData orders the active list by it.
        /// </summary>
        private DataTable illuminantsDataTable;
        private readonly Light light;
        /// <summary>
        /// Working copies of the two user-defined spectra. They are shown in the editors, compared
        /// by NeedRecalculation and applied by SaveData.
        /// </summary>
        private readonly double[] ul1;
        private readonly double[] ul2;

        // LightFactory keeps its lights and lists in static state; its members are instance members.
        private readonly LightFactory lightFactory = new LightFactory();

        public LightEditorForm()
        {
            light = Light.GetInstance(31, 10, "D65", Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown);
            // Cloning keeps the factory's arrays untouched until OK, so SequenceEqual in
            // NeedRecalculation can detect an edit.
            ul1 = (double[])lightFactory.GetUd1().Clone();
            ul2 = (double[])lightFactory.GetUd2().Clone();

            // Must run before PopulateData, which binds and sets the controls created here.
            InitializeComponent();

            PopulateData();

        }

        /// <summary>
        /// Index follows the enumeration order of GetAllIlluminants, starting at 0. For example,
        /// all = {D65, A, F11} with active = {D65, F11} gives the rows (0, D65, true), (1, A,
        /// false) and (2, F11, true).
        /// </summary>
        private void PopulateData()
        {
            var dataSet = new DataSet();
            illuminantsDataTable = dataSet.Tables.Add("Lights");

            illuminantsDataTable.Columns.Add("Index", typeof(int));
            illuminantsDataTable.Columns.Add("Illuminant", typeof(string));
            illuminantsDataTable.Columns.Add("Active", typeof(bool));

            var allIlluminants = lightFactory.GetAllIlluminants();
            var activeIlluminants = lightFactory.GetActiveIlluminants();
            var i = 0;

            foreach (var item in allIlluminants)
            {
                var dataRow = illuminantsDataTable.NewRow();
                dataRow["Index"] = i++;
                dataRow["Illuminant"] = item;
                dataRow["Active"] = activeIlluminants.Contains(item);

                illuminantsDataTable.Rows.Add(dataRow);
            }

            gridControlLights.DataSource = illuminantsDataTable;

            // The combo is filled before the global default is assigned. If the combo's text at
            // this point is not an active name, the fill falls back to the first item.
            FillDefaultIlluminantComboBox();

            comboBoxDefaultIlluminant.Text = ColorimetryGlobals.ILLUMINANT;

            checkEditObserver10.Checked = ColorimetryGlobals.OBSERVER == OBSERVER._10;
            checkEditObserver2.Checked = ColorimetryGlobals.OBSERVER == OBSERVER._2;

            // Both groups need ChangeDefaultLightAllowed and stay disabled when no ObjectFactory
            // is registered. The change-log group also requires its stored procedure to exist.
            groupControlActiveIlluminants.Enabled = ServiceLocator.ObjectFactory is not null && 
                                                    ServiceLocator.ObjectFactory.Create<IUserState>()
                                                        .Principal.HasColibriPermission(Permission.ChangeDefaultLightAllowed);
            groupControlDefaultIlluObs.Enabled = ServiceLocator.ObjectFactory is not null && 
                                                 ServiceLocator.ObjectFactory.Create<IUserState>()
                                                     .Principal.HasColibriPermission(Permission.ChangeDefaultLightAllowed);
            colibriGroupControlChangeLog.Visible = ServiceLocator.ObjectFactory is not null && 
                                                   ServiceLocator.ObjectFactory.Create<IUserState>()
                                                       .Principal.HasColibriPermission(Permission.ChangeLogView) && 
                                                   DatabaseDO.CheckIfStoredProcExists("usp_Select_ChangeLog_ByRecordOid");
            checkEditChangeLogEnabled.Checked = ColibriStatus.ChangeLogEnabled;            
        }

        /// <summary>
        /// Rebuilds the default-illuminant items from the active rows, in the table's insertion
        /// order. The current choice is kept if it is still active; otherwise the first item is
        /// selected. Setting SelectedIndex raises SelectedIndexChanged, which runs
        /// FocusedRowChanged.
        /// </summary>
        private void FillDefaultIlluminantComboBox()
        {
            var current = comboBoxDefaultIlluminant.Text;
            var contains = false;

            comboBoxDefaultIlluminant.Properties.Items.Clear();

            foreach (DataRow dataRow in illuminantsDataTable.Rows)
            {
                if ((bool)dataRow["Active"])
                {
                    var illuminant = (string)dataRow["Illuminant"];

                    if (illuminant == current)
                    {
                        contains = true;
                    }

                    comboBoxDefaultIlluminant.Properties.Items.Add(illuminant);
                }
            }

            if (contains)
            {
                comboBoxDefaultIlluminant.Text = current;
            }
            else
            {
                comboBoxDefaultIlluminant.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Each setting goes to both ColorimetryGlobals and ColibriStatus. Only the change-log flag
        /// is also saved through StatusDO here.
        /// </summary>
        private void SaveData()
        {
            // Ordering by Index carries the user's reordering over. For example, after F11 is
            // moved above D65, the Index values become F11 = 0 and D65 = 1, and the saved list is
            // [F11, D65].
            var activeIlluminants = illuminantsDataTable.Rows.Cast<DataRow>()
                .Where(dataRow => (bool)dataRow["Active"])
                .OrderBy(dataRow => (int)dataRow["Index"])
                .Select(dataRow => (string)dataRow["Illuminant"])
                .ToArray();

            ColorimetryGlobals.SetActiveIlluminants(activeIlluminants);
            ColibriStatus.ActiveIlluminants = activeIlluminants;

            ColorimetryGlobals.ILLUMINANT = comboBoxDefaultIlluminant.Text;
            ColibriStatus.DefaultIlluminant = comboBoxDefaultIlluminant.Text;

            ColorimetryGlobals.OBSERVER = checkEditObserver2.Checked ? OBSERVER._2 : OBSERVER._10;
            ColibriStatus.DefaultObserver = checkEditObserver2.Checked ? OBSERVER._2 : OBSERVER._10;

            ColorimetryGlobals.SetUserDefinedLight1(ul1);
            ColibriStatus.UserDefinedLight1 = ul1;
            ColorimetryGlobals.SetUserDefinedLight2(ul2);
            ColibriStatus.UserDefinedLight2 = ul2;
            ColibriStatus.ChangeLogEnabled = checkEditChangeLogEnabled.Checked;

            var statusDS = new StatusDS();
            statusDS.Status.AddStatusRow(STATUS.ChangeLogEnabled, checkEditChangeLogEnabled.Checked.ToString());

            using var statusDO = new StatusDO();
            statusDO.SaveStatus(statusDS);
        }

        /// <summary>
        /// The non-short-circuit | evaluates every operand. The UD1 and UD2 clauses test the old
        /// global default, so editing a user light forces a recalculation only while that light is
        /// the current default. This must be read before SaveData overwrites the globals.
        /// </summary>
        protected bool NeedRecalculation => ColorimetryGlobals.ILLUMINANT != comboBoxDefaultIlluminant.Text |
                                            ColorimetryGlobals.OBSERVER != (checkEditObserver2.Checked ? OBSERVER._2 : OBSERVER._10) |
                                            (ColorimetryGlobals.ILLUMINANT == "UD1" && !ul1.SequenceEqual(lightFactory.GetUd1())) |
                                            (ColorimetryGlobals.ILLUMINANT == "UD2" && !ul2.SequenceEqual(lightFactory.GetUd2()));

        /// <summary>
        /// The form is disabled while saving so it cannot be clicked again. CloseEditor commits a
        /// pending checkbox edit into the table before anything reads it.
        /// </summary>
        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            UseWaitCursor = true;
            Enabled = false;

            gridViewLights.CloseEditor();

            var needRecalculation = NeedRecalculation;

            if (needRecalculation)
            {
                // Declining leaves everything unsaved and the dialog open.
                if (MessageBoxHelper.Instance.YesNoQuestion("NEED_RECALCULATION") == DialogResult.No)
                {
                    UseWaitCursor = false;
                    Enabled = true;

                    return;
                }
            }

            SaveData();

            if (needRecalculation)
            {
                var worker = new BackgroundWorker();
                worker.DoWork += DoWork;
                worker.RunWorkerAsync();

                // Polls the worker every 100 ms while Application.DoEvents keeps the window
                // painting, so the dialog closes only after the recalculation ends.
                do
                {
                    Application.DoEvents();

                    System.Threading.Thread.Sleep(100);

                } while (worker.IsBusy);
            }

            DialogResult = DialogResult.OK;
            
            Close();

            UseWaitCursor = false;
        }

        /// <summary>
        /// Runs on the worker thread after SaveData, so the three updates see the new globals. They
        /// run in sequence. An exception is reported and ends the work instead of escaping the
        /// worker.
        /// </summary>
        private static void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ((SimpleBackgroundWorker)new CalculateLABsInSample()).DoIt();
                ((SimpleBackgroundWorker)new UpdateColorPreviewInResult()).DoIt();
                new UpdateColorPreviewInFolder().DoIt();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        /// <summary>
        /// Closes without SaveData, so the table edits and the cloned spectra are dropped.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Hands the working copy ul1 to the editor; NeedRecalculation and SaveData later read ul1.
        /// </summary>
        private void buttonUserLight1_Click(object sender, EventArgs e)
        {
            var lightEmissionEditForm = new LightEmissionEditForm
            {
                IlluminantName = Literals.Instance["USER_DEFINED_LIGHT_1"],
                Values = ul1
            };

            lightEmissionEditForm.ShowDialog(this);
            lightEmissionEditForm.Dispose();

        }

        private void buttonUserLight2_Click(object sender, EventArgs e)
        {
            var lightEmissionEditForm = new LightEmissionEditForm
            {
                IlluminantName = Literals.Instance["USER_DEFINED_LIGHT_2"],
                Values = ul2
            };

            lightEmissionEditForm.ShowDialog(this);
            lightEmissionEditForm.Dispose();
        }

        /// <summary>
        /// Only a double click on a data cell opens a viewer, and it is always read-only.
        /// ASTM-normalised illuminants show a label instead of values. UD1 and UD2 show the working
        /// copies, including unsaved edits. Any other illuminant loads its 5 nm emission through
        /// Light.GetInstance.
        /// </summary>
        private void gridControlLights_DoubleClick(object sender, EventArgs e)
        {
            var mouseEvent = (MouseEventArgs)e;
            var hitInfo = gridViewLights.CalcHitInfo(new(mouseEvent.X, mouseEvent.Y));

            if (hitInfo.InRowCell)
            {
                var dataRow = gridViewLights.GetDataRow(hitInfo.RowHandle);
                var lightEmissionEditForm = new LightEmissionEditForm();

                var illuminant = dataRow["Illuminant"].ToString();
                lightEmissionEditForm.IlluminantName = illuminant;

                if (Light.UsesAstmNormalization(illuminant))
                {
                    lightEmissionEditForm.DisplayAstmNormalizationLabel();
                }
                else if (illuminant == "UD1")
                {
                    lightEmissionEditForm.Values = ul1;
                }
                else if (illuminant == "UD2")
                {
                    lightEmissionEditForm.Values = ul2;
                }
                else
                {
                    lightEmissionEditForm.Values = Light.GetInstance(31, 10, illuminant, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown).Light5Nm;
                }

                lightEmissionEditForm.ReadOnly = true;

                lightEmissionEditForm.ShowDialog(this);
                lightEmissionEditForm.Dispose();
            }
        }

        /// <summary>
        /// This handler is wired both to grid focus changes and to the combo's selection change. It
        /// locks the Active checkbox on the row that is the current default, so the default cannot
        /// be deactivated. For example, with D65 as the default, focusing the D65 row sets
        /// AllowEdit to false.
        /// </summary>
        private void FocusedRowChanged(object sender, EventArgs e)
        {
            var illu = (string)gridViewLights.GetFocusedRowCellValue(gridColumnLight);

            gridColumnActive.OptionsColumn.AllowEdit = comboBoxDefaultIlluminant.Text != illu;
        }

        /// <summary>
        /// int.MinValue is the grid's invalid row handle. Row handles follow the sorted view, so
        /// handle − 1 is the row shown above. On the top row there is no such data row, and nothing
        /// changes.
        /// </summary>
        private void repoItemButtonUp_Click(object sender, EventArgs e)
        {
            var focusedRowHandle = gridViewLights.FocusedRowHandle;

            if (focusedRowHandle != int.MinValue)
            {
                var dataRow = gridViewLights.GetDataRow(focusedRowHandle);
                var previousDataRow = gridViewLights.GetDataRow(focusedRowHandle - 1);

                if (dataRow != null && previousDataRow != null)
                {
                    var index = (int)dataRow["Index"];

                    // Coloca as colunas Index pretendidas
                    dataRow["Index"] = previousDataRow["Index"];
                    // Swapping the Index values makes the ascending Index sort show the focused
                    // row one place higher.
                    previousDataRow["Index"] = index;

                    FillDefaultIlluminantComboBox();
                }
            }
        }


        /// <summary>
        /// CloseEditor writes the toggled value into the row first. Without it,
        /// FillDefaultIlluminantComboBox would read the previous Active state.
        /// </summary>
        private void repoItemCheckEditActive_CheckedChanged(object sender, EventArgs e)
        {
            gridViewLights.CloseEditor();
            FillDefaultIlluminantComboBox();
        }
    }
}
