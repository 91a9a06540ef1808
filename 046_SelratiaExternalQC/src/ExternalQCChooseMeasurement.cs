/*
 * Shows the samples of a QC job in a grid and lets the user pick one, returning it through
 * SelectedSample with DialogResult OK. The constructor asks the adapter for the job's measurement
 * parameter names and adds one grid column per name. It also keeps the result grid data of the
 * job's first result. When a parameter cell is painted, its value is looked up in that data by
 * matching the row's sample and the column name. Columns keep no bound field for these values.
 */
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.ExternalQC.Dravavo.Adapter;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.ExternalQC
{
    public class ExternalQCChooseMeasurement:RootForm2
    {
        private Biz.Interfaces.ISample selectedSample;
        /// <summary>
        /// Rows from the job's first result; CustomDrawCell searches these rows to find values for
        /// the parameter columns.
        /// </summary>
        private System.ComponentModel.BindingList<Selratia.QC.Model.ResultGridData> data;

        /// <summary>
        /// Marks columns added at run time, so CustomDrawCell can tell them from designer columns,
        /// whose Tag is null.
        /// </summary>
        private const string MEASPARAMTAG = "MeasurementParameters";

        private DevExpress.XtraGrid.GridControl gridControlMeasurements;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewMeasurements;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorPreview;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnId;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnChooseMeasurement;
        private RepositoryItemButtonEdit repositoryItemButtonChooseMeasurement;
        private System.ComponentModel.IContainer components = null;

        public ExternalQCChooseMeasurement(Biz.Interfaces.IJob qcJob, Framework.Collections.ObservableCollectionSafe<SampleImpl> measurements)
        {
            // Must run first, because AddCustomPropertiesToMeasurementGrid reads the grid view and
            // the choose column created here.
            InitializeComponent();
            string[] parameters = DravavoExternalQCAdapter.GetMeasurementParameters(qcJob);
            AddCustomPropertiesToMeasurementGrid(parameters);

            QC.Model.QcData qcdata = new QC.Model.QcData(qcJob);
            // Index 0 requires the job to have at least one result; only that first result
            // supplies the values shown.
            data = qcdata.GetResultGridData(qcdata.Job.AllResult[0].OID);
            gridControlMeasurements.DataSource = measurements;
            gridControlMeasurements.RefreshDataSource();
        }

        private void AddCustomPropertiesToMeasurementGrid(string[] parameters)
        {
            List<DevExpress.XtraGrid.Columns.GridColumn> newColumns = new List<DevExpress.XtraGrid.Columns.GridColumn>();

            // Each parameter name becomes one read-only column with no FieldName, so its cells get
            // text only from CustomDrawCell.
            foreach (string param in parameters)
            {
                DevExpress.XtraGrid.Columns.GridColumn column = new DevExpress.XtraGrid.Columns.GridColumn();
                column.Caption = param;
                if (column.Caption.StartsWith("d"))
                {
                    // A leading "d" becomes a Greek delta in the caption only, so "dL" is shown as
                    // "ΔL".
                    column.Caption = "Δ" + column.Caption.Substring(1);
                }
                // Name keeps the raw parameter, such as "dL", because CustomDrawCell passes it to
                // GetAttributeValue as the attribute key.
                column.Name = param;
                column.Tag = MEASPARAMTAG;
                column.OptionsColumn.AllowEdit = false;
                column.OptionsColumn.ReadOnly = true;
                column.Visible = true;
                // Every new column is given the same index, one less than the choose column: with
                // the button column at 3, each new column asks for index 2.
                column.VisibleIndex = gridColumnChooseMeasurement.VisibleIndex - 1;
                newColumns.Add(column);
            }

            gridViewMeasurements.Columns.AddRange(newColumns.ToArray());
        }

        public Biz.Interfaces.ISample SelectedSample
        {
            get { return selectedSample; }
        }

        private void repositoryItemButtonChooseMeasurement_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The focused row handle is mapped to the collection index, as the view's order can
            // differ from the collection's.
            int indexInCollection = gridViewMeasurements.GetDataSourceRowIndex(gridViewMeasurements.FocusedRowHandle);
            if (indexInCollection < 0) // sanity check
            {
                // The dialog stays open when no row maps to the collection.
                return;
            }
            selectedSample = ((Framework.Collections.ObservableCollectionSafe<SampleImpl>)gridViewMeasurements.DataSource)[indexInCollection];
            if (selectedSample != null)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }

        private void gridViewMeasurements_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.Equals(gridColumnColorPreview))
            {
                C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
            }
            else if ((string)e.Column.Tag == MEASPARAMTAG)
            {
                int indexInCollection = gridViewMeasurements.GetDataSourceRowIndex(e.RowHandle);
                if (indexInCollection < 0) // sanity check
                {
                    return;
                }
                Biz.Interfaces.ISample sample = ((Framework.Collections.ObservableCollectionSafe<SampleImpl>)gridViewMeasurements.DataSource)[indexInCollection];
                QC.Model.ResultGridData resultGridData = null;
                // A linear search for the first row whose physical sample is the same object as
                // this row's sample, run for every parameter cell painted.
                foreach (QC.Model.ResultGridData d in data)
                {
                    if (d.ResultSequenceLine.PhysicalSample == sample)
                    {
                        resultGridData = d;
                        break;
                    }
                }
                if (resultGridData != null)
                {
                    // Rounds to two decimals, with midpoints going to the even digit, and formats
                    // with the current culture: 1.23456 shows as "1.23". With no match, the
                    // default text stays.
                    e.DisplayText = Math.Round(resultGridData.GetAttributeValue(e.Column.Name), 2).ToString();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalQCChooseMeasurement));
            gridControlMeasurements = new DevExpress.XtraGrid.GridControl();
            gridViewMeasurements = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnId = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnChooseMeasurement = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemButtonChooseMeasurement = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((System.ComponentModel.ISupportInitialize)gridControlMeasurements).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewMeasurements).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonChooseMeasurement).BeginInit();
            SuspendLayout();
            // 
            // gridControlMeasurements
            // 
            resources.ApplyResources(gridControlMeasurements, "gridControlMeasurements");
            gridControlMeasurements.MainView = gridViewMeasurements;
            gridControlMeasurements.Name = "gridControlMeasurements";
            gridControlMeasurements.RepositoryItems.AddRange(new RepositoryItem[] {
            repositoryItemButtonChooseMeasurement});
            gridControlMeasurements.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridViewMeasurements});
            // 
            // gridViewMeasurements
            // 
            gridViewMeasurements.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            gridColumnColorPreview,
            gridColumnName,
            gridColumnId,
            gridColumnChooseMeasurement});
            gridViewMeasurements.GridControl = gridControlMeasurements;
            gridViewMeasurements.Name = "gridViewMeasurements";
            gridViewMeasurements.OptionsCustomization.AllowRowSizing = true;
            gridViewMeasurements.OptionsView.ShowDetailButtons = false;
            gridViewMeasurements.OptionsView.ShowGroupExpandCollapseButtons = false;
            gridViewMeasurements.OptionsView.ShowGroupPanel = false;
            gridViewMeasurements.OptionsView.ShowIndicator = false;
            gridViewMeasurements.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridViewMeasurements_CustomDrawCell);
            // 
            // gridColumnColorPreview
            // 
            gridColumnColorPreview.FieldName = "ColorPreview";
            gridColumnColorPreview.Name = "gridColumnColorPreview";
            gridColumnColorPreview.OptionsColumn.AllowEdit = false;
            gridColumnColorPreview.OptionsColumn.AllowFocus = false;
            gridColumnColorPreview.OptionsColumn.AllowSize = false;
            gridColumnColorPreview.OptionsColumn.FixedWidth = true;
            gridColumnColorPreview.OptionsColumn.ReadOnly = true;
            gridColumnColorPreview.OptionsColumn.ShowCaption = false;
            resources.ApplyResources(gridColumnColorPreview, "gridColumnColorPreview");
            // 
            // gridColumnName
            // 
            resources.ApplyResources(gridColumnName, "gridColumnName");
            gridColumnName.FieldName = "Name";
            gridColumnName.Name = "gridColumnName";
            gridColumnName.OptionsColumn.AllowEdit = false;
            gridColumnName.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnId
            // 
            resources.ApplyResources(gridColumnId, "gridColumnId");
            gridColumnId.FieldName = "ID";
            gridColumnId.Name = "gridColumnId";
            gridColumnId.OptionsColumn.AllowEdit = false;
            gridColumnId.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnChooseMeasurement
            // 
            gridColumnChooseMeasurement.ColumnEdit = repositoryItemButtonChooseMeasurement;
            gridColumnChooseMeasurement.Name = "gridColumnChooseMeasurement";
            resources.ApplyResources(gridColumnChooseMeasurement, "gridColumnChooseMeasurement");
            // 
            // repositoryItemButtonChooseMeasurement
            // 
            resources.ApplyResources(repositoryItemButtonChooseMeasurement, "repositoryItemButtonChooseMeasurement");
            repositoryItemButtonChooseMeasurement.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons"))), resources.GetString("repositoryItemButtonChooseMeasurement.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons6"))), ((Image)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons7"))), new KeyShortcut(System.Windows.Forms.Keys.None), new SerializableAppearanceObject(), resources.GetString("repositoryItemButtonChooseMeasurement.Buttons8"), resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonChooseMeasurement.Buttons11"))))});
            repositoryItemButtonChooseMeasurement.LookAndFeel.UseDefaultLookAndFeel = false;
            repositoryItemButtonChooseMeasurement.LookAndFeel.UseWindowsXPTheme = true;
            repositoryItemButtonChooseMeasurement.Name = "repositoryItemButtonChooseMeasurement";
            repositoryItemButtonChooseMeasurement.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            repositoryItemButtonChooseMeasurement.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(repositoryItemButtonChooseMeasurement_ButtonClick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gridControlMeasurements);
            Name = "ExternalQCChooseMeasurement";
            ((System.ComponentModel.ISupportInitialize)gridControlMeasurements).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewMeasurements).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonChooseMeasurement).EndInit();
            ResumeLayout(false);
        }
    }
}
