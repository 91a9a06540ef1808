/*
 * Gives a window for entering a number, fetching the matching jobs and acting on them one at a
 * time. The form only forwards user actions to the controller. It shows whatever the model
 * reports: its grid is bound to the model's job collection, collection changes refresh the grid,
 * and model property changes switch the cursor or show an error box. The Measure and Send buttons
 * inside the grid pass the job in the focused row to the controller. Cell drawing fills in the
 * columns that have no bound field: the sample names, the custom property values and the color
 * preview.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using C5.Windows.Utils;
using Selratia.ExternalQC.Talmevia.Biz;
using Selratia.Controls.UI;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Framework.Collections;
using Selratia.Localization;
using Selratia.Ui.Message.Windows;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.ExternalQC.Talmevia.UI
{
    public class ExternalQCForm : RootForm2
    {
        private readonly ExternalQCTalmeviaController _externalQcControllerTalmevia;
        private readonly ExternalQCTalmeviaImpl _externalQcModel;

        private IContainer components;
        private LabelControl labelControlFpNumber;
        private TextEdit textEditFpNummer;
        private SimpleButton simpleButtonGetFp;
        private GridControl gridControlJobs;
        private GridView gridViewJobs;
        private GridColumn gridColumnQCMethodName;
        private GridColumn gridColumnMeasure;
        private RepositoryItemButtonEdit repositoryItemButtonEditMeasure;
        private GridColumn gridColumnSamples;
        private GridColumn gridColumnSend;
        private RepositoryItemButtonEdit repositoryItemButtonEditSend;
        private GridColumn gridColumnColorPreview;

        #region Initialisieren

        public ExternalQCForm(ExternalQCTalmeviaController externalQcControllerTalmevia, ExternalQCTalmeviaImpl externalQcModel)
        {
            InitializeComponent();
            Icon = Images.ImageLoader.Instance.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;
            _externalQcModel = externalQcModel;
            _externalQcControllerTalmevia = externalQcControllerTalmevia;

            // Both handlers are attached before binding, so changes raised during later fetches
            // reach the form.
            _externalQcModel.Jobs.CollectionChanged += Jobs_CollectionChanged;
            _externalQcModel.PropertyChanged += _externalQcModel_PropertyChanged;
            // The binding relies on the model keeping the same collection instance for its whole
            // lifetime.
            gridControlJobs.DataSource = _externalQcModel.Jobs;

            AddCustomPropertiesToGrid();
        }

        /// <summary>
        /// Adds one read-only, hidden column for each job custom property type. Each column is
        /// named by the property ID and tagged with "CustomProperty", so that
        /// gridViewJobs_CustomDrawCell can look up its value by column name.
        /// </summary>
        private void AddCustomPropertiesToGrid()
        {
            var customPropertyTypeEnumForJob = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForJob();
            var cols = new List<GridColumn>();
            while (customPropertyTypeEnumForJob.MoveNext())
            {
                var item = customPropertyTypeEnumForJob.Current;
                var column = new GridColumn
                {
                    Caption = item.Label,
                    Name = item.ID,
                    Tag = "CustomProperty",
                    OptionsColumn =
                    {
                        AllowEdit = false,
                        ReadOnly = true
                    },
                    Visible = false
                };
                cols.Add(column);
            }
            gridViewJobs.Columns.AddRange(cols.ToArray());
        }

        void _externalQcModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Loading":
                    Cursor = _externalQcModel.Loading ? Cursors.WaitCursor : Cursors.Default;
                    break;
                case "ErrorMessage":
                    // The model raises this on every assignment, so each error set there produces
                    // its own message box.
                    MessageBoxHelper.Instance.Error(_externalQcModel.ErrorMessage);
                    break;
            }
        }

        void Jobs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Refreshes on any kind of change, which includes the bulk replace done by GetFp.
            gridControlJobs.RefreshDataSource();
        }

        #endregion

        #region EventsBtn

        private void simpleButtonGetFp_Click(object sender, EventArgs e)
        {
            // The raw text is passed on without any check, so an empty field sends an empty
            // string.
            _externalQcControllerTalmevia.GetFp(textEditFpNummer.Text);
        }

        private void repositoryItemButtonEditMeasure_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // SelectedJob is null when no data row is focused, and it is passed on as null.
            _externalQcControllerTalmevia.MeasureJob(SelectedJob);
        }

        #endregion

        #region EventsGrid


        private IJob SelectedJob
        {
            get
            {
                var selectedRow = gridViewJobs.FocusedRowHandle;
                return GetJob(selectedRow);
            }
        }

        private IJob GetJob(int handle)
        {
            // The row handle is a view position, which can differ from the list index once sorted.
            // It is translated to the source index, which is negative for handles with no data
            // row.
            var dataSourceRowIndex = gridViewJobs.GetDataSourceRowIndex(handle);
            if (dataSourceRowIndex < 0) return null;
            // The cast assumes DataSource is still the model's Jobs collection assigned in the
            // constructor.
            return ((ObservableCollectionSafe<JobImpl>)gridViewJobs.DataSource)[dataSourceRowIndex];
        }

        #endregion

        #region EventsGrid

        private void repositoryItemButtonEditSend_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            _externalQcControllerTalmevia.SendJob(SelectedJob);
        }

        #endregion

        #region CustomGridDrawing

        private void gridViewJobs_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == gridColumnSamples)
            {
                // GetJob returns null for a handle with no data row; such a cell keeps its default
                // text.
                var job = GetJob(e.RowHandle);
                if (job == null) return;
                var samples = job.PhysicalSamples;
                // Every name is followed by ", ", so samples A and B display as "A, B, ".
                string sampleNames = "";
                foreach (var sample in samples)
                {
                    sampleNames += sample.Name + ", ";
                }
                e.DisplayText = sampleNames;
            }

            // Designer columns have no Tag, so the cast yields null and the comparison fails; only
            // the added custom property columns match.
            if ((string)e.Column.Tag == "CustomProperty")
            {
                var job = GetJob(e.RowHandle);
                if (job == null) return;
                e.DisplayText = job.GetCustomProperty(e.Column.Name).AsString;
            }
            if (e.Column == gridColumnColorPreview)
            {
                var job = GetJob(e.RowHandle);
                if (job == null) return;
                // The helper draws from CellValue, so the job's color preview is put there first.
                e.CellValue = job.ColorPreview;
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }

        #endregion

        #region allgemein

        private void ExternalQCForm_Shown(object sender, EventArgs e)
        {
            // Focuses the number field when the form opens; together with AcceptButton, Enter
            // there fetches the jobs.
            textEditFpNummer.Focus();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from the form's resources. The Measure and Send columns use button
        /// editors with the text area hidden, so each cell shows only a button wired to its click
        /// handler. The Samples column has no field name and gets its text only from
        /// CustomDrawCell.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ExternalQCForm));
            var appearanceMeasureButton = new SerializableAppearanceObject();
            var appearanceSendButton = new SerializableAppearanceObject();
            labelControlFpNumber = new LabelControl();
            textEditFpNummer = new TextEdit();
            simpleButtonGetFp = new SimpleButton();
            gridControlJobs = new GridControl();
            gridViewJobs = new GridView();
            gridColumnColorPreview = new GridColumn();
            gridColumnQCMethodName = new GridColumn();
            gridColumnSamples = new GridColumn();
            gridColumnMeasure = new GridColumn();
            repositoryItemButtonEditMeasure = new RepositoryItemButtonEdit();
            gridColumnSend = new GridColumn();
            repositoryItemButtonEditSend = new RepositoryItemButtonEdit();
            ((ISupportInitialize)textEditFpNummer.Properties).BeginInit();
            ((ISupportInitialize)gridControlJobs).BeginInit();
            ((ISupportInitialize)gridViewJobs).BeginInit();
            ((ISupportInitialize)repositoryItemButtonEditMeasure).BeginInit();
            ((ISupportInitialize)repositoryItemButtonEditSend).BeginInit();
            SuspendLayout();
            // 
            // labelControlFpNumber
            // 
            resources.ApplyResources(labelControlFpNumber, "labelControlFpNumber");
            labelControlFpNumber.Name = "labelControlFpNumber";
            // 
            // textEditFpNummer
            // 
            resources.ApplyResources(textEditFpNummer, "textEditFpNummer");
            textEditFpNummer.Name = "textEditFpNummer";
            // 
            // simpleButtonGetFp
            // 
            resources.ApplyResources(simpleButtonGetFp, "simpleButtonGetFp");
            simpleButtonGetFp.Name = "simpleButtonGetFp";
            simpleButtonGetFp.Click += simpleButtonGetFp_Click;
            // 
            // gridControlJobs
            // 
            resources.ApplyResources(gridControlJobs, "gridControlJobs");
            gridControlJobs.MainView = gridViewJobs;
            gridControlJobs.Name = "gridControlJobs";
            gridControlJobs.RepositoryItems.AddRange(new RepositoryItem[]
            {
                repositoryItemButtonEditMeasure,
                repositoryItemButtonEditSend
            });
            gridControlJobs.ViewCollection.AddRange(new BaseView[] { gridViewJobs });
            // 
            // gridViewJobs
            // 
            gridViewJobs.Columns.AddRange(new[]
            {
                gridColumnColorPreview,
                gridColumnQCMethodName,
                gridColumnSamples,
                gridColumnMeasure,
                gridColumnSend
            });
            gridViewJobs.GridControl = gridControlJobs;
            gridViewJobs.Name = "gridViewJobs";
            gridViewJobs.OptionsCustomization.AllowRowSizing = true;
            gridViewJobs.OptionsView.ShowDetailButtons = false;
            gridViewJobs.OptionsView.ShowGroupExpandCollapseButtons = false;
            gridViewJobs.OptionsView.ShowGroupPanel = false;
            gridViewJobs.OptionsView.ShowIndicator = false;
            gridViewJobs.CustomDrawCell += gridViewJobs_CustomDrawCell;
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
            // gridColumnQCMethodName
            // 
            resources.ApplyResources(gridColumnQCMethodName, "gridColumnQCMethodName");
            gridColumnQCMethodName.FieldName = "QCMethodName";
            gridColumnQCMethodName.Name = "gridColumnQCMethodName";
            gridColumnQCMethodName.OptionsColumn.AllowEdit = false;
            gridColumnQCMethodName.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnSamples
            // 
            resources.ApplyResources(gridColumnSamples, "gridColumnSamples");
            gridColumnSamples.Name = "gridColumnSamples";
            gridColumnSamples.OptionsColumn.AllowEdit = false;
            gridColumnSamples.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnMeasure
            // 
            resources.ApplyResources(gridColumnMeasure, "gridColumnMeasure");
            gridColumnMeasure.ColumnEdit = repositoryItemButtonEditMeasure;
            gridColumnMeasure.Name = "gridColumnMeasure";
            gridColumnMeasure.OptionsColumn.AllowSize = false;
            gridColumnMeasure.OptionsColumn.FixedWidth = true;
            // 
            // repositoryItemButtonEditMeasure
            // 
            resources.ApplyResources(repositoryItemButtonEditMeasure, "repositoryItemButtonEditMeasure");
            repositoryItemButtonEditMeasure.Buttons.AddRange(new[]
            {
                new EditorButton(
                    (ButtonPredefines)resources.GetObject("repositoryItemButtonEditMeasure.Buttons"),
                    resources.GetString("repositoryItemButtonEditMeasure.Buttons1"),
                    (int)resources.GetObject("repositoryItemButtonEditMeasure.Buttons2"),
                    (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons3"),
                    (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons4"),
                    (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons5"),
                    (ImageLocation)resources.GetObject("repositoryItemButtonEditMeasure.Buttons6"),
                    (Image)resources.GetObject("repositoryItemButtonEditMeasure.Buttons7"),
                    new KeyShortcut(Keys.None),
                    appearanceMeasureButton,
                    resources.GetString("repositoryItemButtonEditMeasure.Buttons8"),
                    resources.GetObject("repositoryItemButtonEditMeasure.Buttons9"),
                    (SuperToolTip)resources.GetObject("repositoryItemButtonEditMeasure.Buttons10"),
                    (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons11"))
            });
            repositoryItemButtonEditMeasure.Name = "repositoryItemButtonEditMeasure";
            repositoryItemButtonEditMeasure.TextEditStyle = TextEditStyles.HideTextEditor;
            repositoryItemButtonEditMeasure.ButtonClick += repositoryItemButtonEditMeasure_ButtonClick;
            // 
            // gridColumnSend
            // 
            resources.ApplyResources(gridColumnSend, "gridColumnSend");
            gridColumnSend.ColumnEdit = repositoryItemButtonEditSend;
            gridColumnSend.Name = "gridColumnSend";
            gridColumnSend.OptionsColumn.AllowSize = false;
            gridColumnSend.OptionsColumn.FixedWidth = true;
            // 
            // repositoryItemButtonEditSend
            // 
            resources.ApplyResources(repositoryItemButtonEditSend, "repositoryItemButtonEditSend");
            repositoryItemButtonEditSend.Buttons.AddRange(new[]
            {
                new EditorButton(
                    (ButtonPredefines)resources.GetObject("repositoryItemButtonEditSend.Buttons"),
                    resources.GetString("repositoryItemButtonEditSend.Buttons1"),
                    (int)resources.GetObject("repositoryItemButtonEditSend.Buttons2"),
                    (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons3"),
                    (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons4"),
                    (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons5"),
                    (ImageLocation)resources.GetObject("repositoryItemButtonEditSend.Buttons6"),
                    (Image)resources.GetObject("repositoryItemButtonEditSend.Buttons7"),
                    new KeyShortcut(Keys.None),
                    appearanceSendButton,
                    resources.GetString("repositoryItemButtonEditSend.Buttons8"),
                    resources.GetObject("repositoryItemButtonEditSend.Buttons9"),
                    (SuperToolTip)resources.GetObject("repositoryItemButtonEditSend.Buttons10"),
                    (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons11"))
            });
            repositoryItemButtonEditSend.Name = "repositoryItemButtonEditSend";
            repositoryItemButtonEditSend.TextEditStyle = TextEditStyles.HideTextEditor;
            repositoryItemButtonEditSend.ButtonClick += repositoryItemButtonEditSend_ButtonClick;
            // 
            // ExternalQCForm
            // 
            AcceptButton = simpleButtonGetFp;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gridControlJobs);
            Controls.Add(simpleButtonGetFp);
            Controls.Add(textEditFpNummer);
            Controls.Add(labelControlFpNumber);
            Name = "ExternalQCForm";
            Shown += ExternalQCForm_Shown;
            ((ISupportInitialize)textEditFpNummer.Properties).EndInit();
            ((ISupportInitialize)gridControlJobs).EndInit();
            ((ISupportInitialize)gridViewJobs).EndInit();
            ((ISupportInitialize)repositoryItemButtonEditMeasure).EndInit();
            ((ISupportInitialize)repositoryItemButtonEditSend).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
