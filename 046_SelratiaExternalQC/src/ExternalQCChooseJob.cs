/*
 * Shows a list of jobs in a grid and lets the user pick one, returning it through SelectedJob with
 * DialogResult OK. The caller passes the job collection to the constructor, and it becomes the
 * grid's data source. Each row's button click goes to SelectAndClose, which maps the focused row
 * back to the collection. CustomDrawCell fills the color, key and passed columns from the job
 * object itself, using GetJob to find it.
 */
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.ExternalQC.Dravavo.Adapter;
using Selratia.Spectrometer.Abstractions;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.ExternalQC
{
    public class ExternalQCChooseJob:RootForm2
    {
        /// <summary>
        /// Stays null until a button click resolves a row; read it through SelectedJob after the
        /// dialog closes.
        /// </summary>
        private JobImpl selectedJob;

        private DevExpress.XtraGrid.GridControl gridControlJobs;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewJobs;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorPreview;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnComment;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDocumentKey;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnChooseJob;
        private RepositoryItemButtonEdit repositoryItemButtonChooseJob;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPassed;
        private System.ComponentModel.IContainer components = null;

        public ExternalQCChooseJob(Selratia.Framework.Collections.ObservableCollectionSafe<JobImpl> jobs)
        {
            InitializeComponent();
            // The grid view later casts DataSource back to this collection type, so a source of
            // another type would fail in SelectAndClose and GetJob.
            gridControlJobs.DataSource = jobs;
            gridControlJobs.RefreshDataSource();
        }

        public JobImpl SelectedJob
        {
            get { return selectedJob; }
        }

        /// <summary>
        /// Every button in the column leads here; the row used is the focused one, not one read
        /// from the event args.
        /// </summary>
        private void repositoryItemButtonChooseJob_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            SelectAndClose();
        }

        /// <summary>
        /// Called for each cell being painted; columns not named here keep the grid's default
        /// drawing.
        /// </summary>
        private void gridViewJobs_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.Equals(gridColumnColorPreview))
            {
                Biz.Interfaces.IJob job = GetJob(e.RowHandle);
                // CellValue is set from the job before the shared helper draws the cell with these
                // event args.
                e.CellValue = job.ColorPreview;
                C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
            }
            else if (e.Column.Equals(gridColumnDocumentKey))
            {
                Biz.Interfaces.IJob job = GetJob(e.RowHandle);
                // Both CellValue and DisplayText come from job.ID, so the key column shows the
                // job's ID whatever the bound field yields.
                e.CellValue = job.ID;
                e.DisplayText = job.ID;
            }
            else if (e.Column.Equals(gridColumnPassed))
            {
                Biz.Interfaces.IJob job = GetJob(e.RowHandle);
                e.CellValue = job.PassedInfo;
                C5.Windows.Utils.DevExpressHelperWin.DrawPassedInfo(e);
            }
        }

        private void SelectAndClose()
        {
            // The row handle is a view position, which may differ from the collection index once
            // rows are sorted or filtered, so it is translated first.
            int indexInCollection = gridViewJobs.GetDataSourceRowIndex(gridViewJobs.FocusedRowHandle);
            if (indexInCollection < 0) // sanity check
            {
                // On a negative index the dialog stays open and selectedJob keeps its earlier
                // value.
                return;
            }
            selectedJob = ((Framework.Collections.ObservableCollectionSafe<JobImpl>)gridViewJobs.DataSource)[indexInCollection];
            if (selectedJob != null)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
            // Close runs after either result, so a null entry still ends the dialog, as Cancel.
            Close();
        }

        private Biz.Interfaces.IJob GetJob(int handle)
        {
            // Same handle-to-index mapping as SelectAndClose; a negative index returns null.
            int indexInCollection = gridViewJobs.GetDataSourceRowIndex(handle);
            if (indexInCollection < 0) // sanity check
            {
                return null;
            }
            return (((Framework.Collections.ObservableCollectionSafe<JobImpl>)gridViewJobs.DataSource)[indexInCollection]);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalQCChooseJob));
            gridControlJobs = new DevExpress.XtraGrid.GridControl();
            gridViewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnPassed = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnComment = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnDocumentKey = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnChooseJob = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemButtonChooseJob = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((System.ComponentModel.ISupportInitialize)gridControlJobs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewJobs).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonChooseJob).BeginInit();
            SuspendLayout();
            // 
            // gridControlJobs
            // 
            resources.ApplyResources(gridControlJobs, "gridControlJobs");
            gridControlJobs.MainView = gridViewJobs;
            gridControlJobs.Name = "gridControlJobs";
            gridControlJobs.RepositoryItems.AddRange(new RepositoryItem[] {
            repositoryItemButtonChooseJob});
            gridControlJobs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridViewJobs});
            // 
            // gridViewJobs
            // 
            gridViewJobs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            gridColumnColorPreview,
            gridColumnPassed,
            gridColumnName,
            gridColumnComment,
            gridColumnDocumentKey,
            gridColumnChooseJob});
            gridViewJobs.GridControl = gridControlJobs;
            gridViewJobs.Name = "gridViewJobs";
            gridViewJobs.OptionsCustomization.AllowRowSizing = true;
            gridViewJobs.OptionsView.ShowDetailButtons = false;
            gridViewJobs.OptionsView.ShowGroupExpandCollapseButtons = false;
            gridViewJobs.OptionsView.ShowGroupPanel = false;
            gridViewJobs.OptionsView.ShowIndicator = false;
            gridViewJobs.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridViewJobs_CustomDrawCell);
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
            resources.ApplyResources(gridColumnColorPreview, "gridColumnColorPreview");
            // 
            // gridColumnPassed
            // 
            resources.ApplyResources(gridColumnPassed, "gridColumnPassed");
            gridColumnPassed.FieldName = "PassedInfo";
            gridColumnPassed.Name = "gridColumnPassed";
            gridColumnPassed.OptionsColumn.AllowEdit = false;
            gridColumnPassed.OptionsColumn.AllowFocus = false;
            gridColumnPassed.OptionsColumn.AllowSize = false;
            gridColumnPassed.OptionsColumn.FixedWidth = true;
            gridColumnPassed.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnName
            // 
            resources.ApplyResources(gridColumnName, "gridColumnName");
            gridColumnName.FieldName = "Name";
            gridColumnName.Name = "gridColumnName";
            gridColumnName.OptionsColumn.AllowEdit = false;
            gridColumnName.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnComment
            // 
            resources.ApplyResources(gridColumnComment, "gridColumnComment");
            gridColumnComment.FieldName = "Memo";
            gridColumnComment.Name = "gridColumnComment";
            gridColumnComment.OptionsColumn.AllowEdit = false;
            gridColumnComment.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnDocumentKey
            // 
            resources.ApplyResources(gridColumnDocumentKey, "gridColumnDocumentKey");
            gridColumnDocumentKey.FieldName = "ID";
            gridColumnDocumentKey.Name = "gridColumnDocumentKey";
            gridColumnDocumentKey.OptionsColumn.AllowEdit = false;
            gridColumnDocumentKey.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnChooseJob
            // 
            gridColumnChooseJob.ColumnEdit = repositoryItemButtonChooseJob;
            gridColumnChooseJob.Name = "gridColumnChooseJob";
            resources.ApplyResources(gridColumnChooseJob, "gridColumnChooseJob");
            // 
            // repositoryItemButtonChooseJob
            // 
            resources.ApplyResources(repositoryItemButtonChooseJob, "repositoryItemButtonChooseJob");
            repositoryItemButtonChooseJob.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemButtonChooseJob.Buttons"))), resources.GetString("repositoryItemButtonChooseJob.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonChooseJob.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonChooseJob.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonChooseJob.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonChooseJob.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonChooseJob.Buttons6"))), ((Image)(resources.GetObject("repositoryItemButtonChooseJob.Buttons7"))), new KeyShortcut(System.Windows.Forms.Keys.None), new SerializableAppearanceObject(), resources.GetString("repositoryItemButtonChooseJob.Buttons8"), resources.GetObject("repositoryItemButtonChooseJob.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonChooseJob.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonChooseJob.Buttons11"))))});
            repositoryItemButtonChooseJob.LookAndFeel.UseDefaultLookAndFeel = false;
            repositoryItemButtonChooseJob.LookAndFeel.UseWindowsXPTheme = true;
            repositoryItemButtonChooseJob.Name = "repositoryItemButtonChooseJob";
            repositoryItemButtonChooseJob.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            repositoryItemButtonChooseJob.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(repositoryItemButtonChooseJob_ButtonClick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gridControlJobs);
            Name = "ExternalQCChooseJob";
            ((System.ComponentModel.ISupportInitialize)gridControlJobs).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewJobs).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonChooseJob).EndInit();
            ResumeLayout(false);
        }
    }
}
