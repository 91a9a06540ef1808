/*
 * Shows a two-tab window that lists QC jobs and available standards held by the model and passes
 * the user's actions to the controller. The constructor binds each grid straight to a model
 * collection and subscribes to its change events, so the grids refresh when the model changes.
 * Custom-property columns are added in code. They have no field binding, so their cell text is
 * filled in while the cells are drawn, by finding the row's object and looking up the value by
 * column name. Closing the window, or loading a new order while jobs are unsent, needs the user's
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Selratia.ExternalQC.Dravavo.Adapter;
using Selratia.Framework.Interfaces;
using Selratia.Controls.UI;
using C5.Windows.Utils;
using DevExpress.XtraEditors.Controls;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Message;
using Selratia.ExternalQC.Dravavo.Biz;
using Selratia.BusinessObject;
using DevExpress.XtraGrid.Columns;
using Selratia.Biz.Interfaces;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Framework.Collections;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.ExternalQC.Dravavo.UI
{
    public partial class ExternalQCForm : RootForm2
    {
        private readonly ExternalQCDravavoController _externalQcController;        
        private readonly ExternalQCDravavoImpl _externalQcModel;

        protected readonly IColibriLogger log;

        /// <summary>
        /// Custom-property names that already have a column in the standards grid. Each change to
        /// the standards collection runs the column builder again, and this list keeps it from
        /// adding the same name twice. Nothing clears the list, so those columns stay after the
        /// standards change.
        /// </summary>
        List<string> standardInfoFelder = new List<string>();

        #region Constructor / Dispose

        public ExternalQCForm(ExternalQCDravavoController externalQcController, ExternalQCDravavoImpl externalQcModel, IColibriLogger logger)
        {
            // The designer-created grids and columns must exist before they are bound or extended
            // below.
            InitializeComponent();                        

            log = logger;
            this.Icon = Selratia.Images.ImageLoader.Instance.GetColibriMainWindowIcon();
            this.IconOptions.ShowIcon = false;

            _externalQcModel = externalQcModel;
            _externalQcController = externalQcController;

            _externalQcModel.Jobs.CollectionChanged += new NotifyCollectionChangedEventHandler(Jobs_CollectionChanged);
            _externalQcModel.Standards.CollectionChanged += new NotifyCollectionChangedEventHandler(Standards_CollectionChanged);
            _externalQcModel.PropertyChanged += new PropertyChangedEventHandler(_externalQcModel_PropertyChanged);

            // GetJob and the standards handlers cast these DataSource values back to
            // ObservableCollectionSafe of JobImpl and AvailableStandard, so the model collections
            // must have those types.
            gridControlJobs.DataSource = _externalQcModel.Jobs;
            gridControlAllStandards.DataSource = _externalQcModel.Standards;

            AddCustomPropertiesToJobsGrid();
            // If no standards are loaded yet, this returns without adding columns.
            // Standards_CollectionChanged builds them later.
            AddCustomPropertiesToStandardsGrid();
        }        

        #endregion


        /// <summary>
        /// Adds one read-only job column for each custom property type the factory lists. The
        /// column Name is the type ID, which gridViewJobs_CustomDrawCell uses to fetch the value.
        /// </summary>
        private void AddCustomPropertiesToJobsGrid()
        {
            IEnumerator<ICustomPropertyType> customPropertyTypesEnum = Selratia.BusinessObject.ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForJob();

            List<GridColumn> columns = new List<GridColumn>();

            while (customPropertyTypesEnum.MoveNext())
            {
                ICustomPropertyType customPropertyType = customPropertyTypesEnum.Current;

                GridColumn column = new GridColumn();
                column.Caption = customPropertyType.Label;
                column.Name = customPropertyType.ID;
                column.Tag = "CustomProperty";

                column.OptionsColumn.AllowEdit = false;
                column.OptionsColumn.ReadOnly = true;
                column.Visible = true;
                // Each column asks for the slot just before the measure column. For example, with
                // the measure column at index 3, every new column requests index 2.
                column.VisibleIndex = gridColumnMeasure.VisibleIndex - 1;
                columns.Add(column);
            }

            gridViewJobs.Columns.AddRange(columns.ToArray());
        }

        /// <summary>
        /// Builds standards columns from the custom-property names found on the loaded standards.
        /// Only names not yet in standardInfoFelder get a column, and the method returns early when
        /// there are no standards.
        /// </summary>
        private void AddCustomPropertiesToStandardsGrid()
        {
            if (_externalQcModel.Standards.Count <= 0)
            {
                return;
            }

            // Label lookup is fetched once, before the loops, and is searched for every new name.
            KeyValuePairs customPropertyLabels = new CustomPropertyContainerImpl(CustomPropertiesType.STANDARD).GetLabelsAndDisplayValues(null, true);
            List<GridColumn> columns = new List<GridColumn>();
            try
            {
                foreach (AvailableStandard standar in _externalQcModel.Standards)
                {
                    foreach (Selratia.ExternalQC.Dravavo.Adapter.CustomProperty customProperty in standar.CustomProperties)
                    {
                        if (!standardInfoFelder.Contains(customProperty.CustomPropertyName))
                        {
                            standardInfoFelder.Add(customProperty.CustomPropertyName);

                            GridColumn column = new GridColumn();
                            string caption = customProperty.CustomPropertyName;
                            // Linear search for a key equal to the property name. For a name with
                            // no matching key, the caption stays the raw name.
                            for (int i = 0; i < customPropertyLabels.Count; i++)
                            {
                                if (customPropertyLabels.GetKey(i) == customProperty.CustomPropertyName)
                                {
                                    caption = customPropertyLabels.GetLabel(customPropertyLabels.GetKey(i));
                                    break;
                                }
                            }
                            column.Caption = caption;
                            column.Name = customProperty.CustomPropertyName;
                            column.Tag = "CustomProperty";

                            column.OptionsColumn.AllowEdit = false;
                            column.OptionsColumn.ReadOnly = true;
                            column.Visible = true;
                            column.VisibleIndex = gridColumnStdChoose.VisibleIndex - 1;
                            columns.Add(column);
                        }
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                log.Error(ex.Message);
            }
            

            gridViewStandards.Columns.AddRange(columns.ToArray());
        }

        /// <summary>
        /// Reacts to only two model properties. Loading switches between the wait cursor and the
        /// default cursor, and ErrorMessage shows the model's current message in an error box.
        /// Other property names are ignored.
        /// </summary>
        void _externalQcModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Loading":
                    if (_externalQcModel.Loading)
                    {
                        this.Cursor = Cursors.WaitCursor;
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                    }
                    break;
                case "ErrorMessage":

                    MessageBoxHelper.Instance.Error(_externalQcModel.ErrorMessage);

                    break;
            }
        }

        void Jobs_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            gridControlJobs.RefreshDataSource();
        }
        void Standards_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // New standards may bring new property names, so their columns are added before the
            // grid redraws.
            AddCustomPropertiesToStandardsGrid();            
            gridControlAllStandards.RefreshDataSource();
        }

        /// <summary>
        /// Loads the order for the trimmed barcode. If the controller reports jobs that are not
        /// sent yet, the order is loaded only when the user answers Yes.
        /// </summary>
        private void simpleButtonGetOrder_Click(object sender, EventArgs e)
        {
            if (!_externalQcController.HaveNotSentQCJobs)
            {
                this._externalQcController.GetOrder(this.textEditBarcode.Text.Trim());
            }
            else
            {
                if (MessageBoxHelper.Instance.YesNoQuestion(CustomerLiteralsResx.EXTERNAL_QC_DRAVAVO_NOT_SENT_JOBS_LOAD_NEW_LIST_ANYWAY) == DialogResult.Yes)
                {
                    this._externalQcController.GetOrder(this.textEditBarcode.Text.Trim());
                }
            }
        }

        private void repositoryItemButtonEditMeasure_ButtonClick(object? sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Passes the focused job and its collection index. The job is null when no data row is
            // focused.
            _externalQcController.MeasureJob(this.SelectedJob, gridViewJobs.GetDataSourceRowIndex(gridViewJobs.FocusedRowHandle));
        }

        private IJob SelectedJob
        {
            get
            {
                int handle = gridViewJobs.FocusedRowHandle;
                return GetJob(handle);
            }
        }

        /// <summary>
        /// Converts a view row handle to a collection index, since sorting or filtering makes the
        /// two differ. A negative index, for example when no row is focused, gives null.
        /// </summary>
        private IJob GetJob(int handle)
        {
            int index = gridViewJobs.GetDataSourceRowIndex(handle);
            if (index < 0)
            {
                return null;
            }
            return ((ObservableCollectionSafe<JobImpl>)gridViewJobs.DataSource)[index];
        }


        private void repositoryItemButtonEditSend_ButtonClick(object? sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            _externalQcController.SendJob(this.SelectedJob, gridViewJobs.GetDataSourceRowIndex(gridViewJobs.FocusedRowHandle));
        }

        private void gridViewJobs_CustomDrawCell(object? sender, RowCellCustomDrawEventArgs e)
        {
            // Custom-property columns have no field, so their text comes from the job's property
            // named by the column Name, which holds the property type ID.
            if ((string)e.Column.Tag == "CustomProperty")
                {
                    IJob workrecord = GetJob(e.RowHandle);
                    if (workrecord == null)
                    {
                        return;
                    }
                    e.DisplayText = workrecord.GetCustomProperty(e.Column.Name).AsString;
                }
                else if (e.Column == gridColumnColorPreview)
                {
                    IJob askWorkrecordblockDto = GetJob(e.RowHandle);
                    if (askWorkrecordblockDto == null)
                    {
                        return;
                    }
                    // The preview value is taken from the job itself before the helper draws it.
                    e.CellValue = askWorkrecordblockDto.ColorPreview;

                    DevExpressHelperWin.DrawColorPreview(e);
                }
        }

        /// <summary>
        /// Fills the standards grid's custom-property cells by searching the row's properties for
        /// one whose name equals the column Name. If none matches, the cell keeps its default text.
        /// Unlike the jobs grid, the colour preview cell value is not set here, so the helper draws
        /// whatever the grid read for that column.
        /// </summary>
        private void gridViewStandards_CustomDrawCell(object? sender, RowCellCustomDrawEventArgs e)
        {
            if (((string)e.Column.Tag == "CustomProperty") )
            {
                int index = gridViewStandards.GetDataSourceRowIndex(e.RowHandle);
                if (index < 0)
                {
                    return;
                }

                foreach (Selratia.ExternalQC.Dravavo.Adapter.CustomProperty custProp in ((ObservableCollectionSafe<AvailableStandard>)gridViewStandards.DataSource)[index].CustomProperties)
                {
                    if (custProp.CustomPropertyName == e.Column.Name)
                    {
                        e.DisplayText = custProp.CustomPropertyValue;
                        return;
                    }
                }
            }
            else if (e.Column == gridColumnStdColorPreview)
            {
                C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
            }            
        }

        /// <summary>
        /// Puts the cursor in the barcode box when the form opens. AcceptButton is the order
        /// button, so pressing Enter loads the typed code.
        /// </summary>
        private void ExternalQCForm_Shown(object sender, EventArgs e)
        {
            textEditBarcode.Focus();
        }

        /// <summary>
        /// Hands the standard in the focused row to the controller to create a job. It does nothing
        /// when no data row is focused.
        /// </summary>
        private void repositoryItemButtonEditChoose_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            int index = gridViewStandards.GetDataSourceRowIndex(gridViewStandards.FocusedRowHandle);
            if (index < 0)
            {
                return;
            }

            AvailableStandard standard = ((ObservableCollectionSafe<AvailableStandard>)gridViewStandards.DataSource)[index];
            _externalQcController.CreateJobBasedOnStandard(standard);
        }
        private void simpleButtonGetStandards_Click(object sender, EventArgs e)
        {
            // The search text is trimmed before the query, so surrounding spaces do not affect it.
            _externalQcController.GetStandards(textEditStdNameSearch.Text.Trim());
        }





        /// <summary>
        /// Cancels closing only when unsent jobs exist and the user answers No. In every other case
        /// the form disposes itself inside this handler.
        /// </summary>
        private void ExternalQCForm_Closing(object sender, FormClosingEventArgs e)
        {
            if (_externalQcController.HaveNotSentQCJobs)
            {
                if (MessageBoxHelper.Instance.YesNoQuestion(CustomerLiteralsResx.EXTERNAL_QC_DRAVAVO_NOT_SENT_JOBS_CLOSE_ANYWAY) == DialogResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    this.Dispose();
                }
            }
            else
            {
                this.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose. The base class always
            // gets the call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Vom Designer generiert
        
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.LabelControl labelControlFpNumber;
        private DevExpress.XtraEditors.TextEdit textEditBarcode;
        private DevExpress.XtraEditors.SimpleButton simpleButtonGetAuftrag;
        private DevExpress.XtraGrid.GridControl gridControlJobs;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewJobs;
        private GridColumn gridColumnMeasure;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditMeasure;
        private GridColumn gridColumnSend;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditSend;
        private GridColumn gridColumnColorPreview;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlExternalQC;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSAPOrder;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageQCSAPStandard;
        private GridColumn gridColumnComment;
        private GridColumn gridColumnName;
        private DevExpress.XtraGrid.GridControl gridControlAllStandards;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewStandards;
        private GridColumn gridColumnStdColorPreview;
        private GridColumn gridColumnStdName;
        private GridColumn gridColumnStdChoose;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditChooseStandard;
        private DevExpress.XtraEditors.LabelControl labelControlStdNameSearch;
        private DevExpress.XtraEditors.TextEdit textEditStdNameSearch;
        private DevExpress.XtraEditors.SimpleButton simpleButtonGetStandards;
        private GridColumn gridColumnStdFolder;


        /// <summary>
        /// Designer-generated layout. The order tab holds the barcode box, the load button and the
        /// jobs grid, and the standards tab holds the name search, its button and the standards
        /// grid. The measure, send and choose columns use button editors whose text part is hidden.
        /// Captions, sizes and button settings are read from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalQCForm));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            labelControlFpNumber = new DevExpress.XtraEditors.LabelControl();
            textEditBarcode = new DevExpress.XtraEditors.TextEdit();
            simpleButtonGetAuftrag = new DevExpress.XtraEditors.SimpleButton();
            gridControlJobs = new DevExpress.XtraGrid.GridControl();
            gridViewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnColorPreview = new GridColumn();
            gridColumnName = new GridColumn();
            gridColumnComment = new GridColumn();
            gridColumnMeasure = new GridColumn();
            repositoryItemButtonEditMeasure = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            gridColumnSend = new GridColumn();
            repositoryItemButtonEditSend = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            xtraTabControlExternalQC = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPageSAPOrder = new DevExpress.XtraTab.XtraTabPage();
            xtraTabPageQCSAPStandard = new DevExpress.XtraTab.XtraTabPage();
            labelControlStdNameSearch = new DevExpress.XtraEditors.LabelControl();
            textEditStdNameSearch = new DevExpress.XtraEditors.TextEdit();
            simpleButtonGetStandards = new DevExpress.XtraEditors.SimpleButton();
            gridControlAllStandards = new DevExpress.XtraGrid.GridControl();
            gridViewStandards = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnStdColorPreview = new GridColumn();
            gridColumnStdName = new GridColumn();
            gridColumnStdFolder = new GridColumn();
            gridColumnStdChoose = new GridColumn();
            repositoryItemButtonEditChooseStandard = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((ISupportInitialize)textEditBarcode.Properties).BeginInit();
            ((ISupportInitialize)gridControlJobs).BeginInit();
            ((ISupportInitialize)gridViewJobs).BeginInit();
            ((ISupportInitialize)repositoryItemButtonEditMeasure).BeginInit();
            ((ISupportInitialize)repositoryItemButtonEditSend).BeginInit();
            ((ISupportInitialize)xtraTabControlExternalQC).BeginInit();
            xtraTabControlExternalQC.SuspendLayout();
            xtraTabPageSAPOrder.SuspendLayout();
            xtraTabPageQCSAPStandard.SuspendLayout();
            ((ISupportInitialize)textEditStdNameSearch.Properties).BeginInit();
            ((ISupportInitialize)gridControlAllStandards).BeginInit();
            ((ISupportInitialize)gridViewStandards).BeginInit();
            ((ISupportInitialize)repositoryItemButtonEditChooseStandard).BeginInit();
            SuspendLayout();
            // 
            // labelControlFpNumber
            // 
            resources.ApplyResources(labelControlFpNumber, "labelControlFpNumber");
            labelControlFpNumber.Name = "labelControlFpNumber";
            // 
            // textEditBarcode
            // 
            resources.ApplyResources(textEditBarcode, "textEditBarcode");
            textEditBarcode.Name = "textEditBarcode";
            // 
            // simpleButtonGetAuftrag
            // 
            resources.ApplyResources(simpleButtonGetAuftrag, "simpleButtonGetAuftrag");
            simpleButtonGetAuftrag.Name = "simpleButtonGetAuftrag";
            simpleButtonGetAuftrag.Click += simpleButtonGetOrder_Click;
            // 
            // gridControlJobs
            // 
            resources.ApplyResources(gridControlJobs, "gridControlJobs");
            gridControlJobs.MainView = gridViewJobs;
            gridControlJobs.Name = "gridControlJobs";
            gridControlJobs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemButtonEditMeasure, repositoryItemButtonEditSend });
            gridControlJobs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewJobs });
            // 
            // gridViewJobs
            // 
            gridViewJobs.Columns.AddRange(new GridColumn[] { gridColumnColorPreview, gridColumnName, gridColumnComment, gridColumnMeasure, gridColumnSend });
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
            // gridColumnMeasure
            // 
            resources.ApplyResources(gridColumnMeasure, "gridColumnMeasure");
            gridColumnMeasure.ColumnEdit = repositoryItemButtonEditMeasure;
            gridColumnMeasure.Name = "gridColumnMeasure";
            // 
            // repositoryItemButtonEditMeasure
            // 
            resources.ApplyResources(repositoryItemButtonEditMeasure, "repositoryItemButtonEditMeasure");
            repositoryItemButtonEditMeasure.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEditMeasure.Buttons"), resources.GetString("repositoryItemButtonEditMeasure.Buttons1"), (int)resources.GetObject("repositoryItemButtonEditMeasure.Buttons2"), (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons3"), (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons4"), (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons5"), (DevExpress.XtraEditors.ImageLocation)resources.GetObject("repositoryItemButtonEditMeasure.Buttons6"), (System.Drawing.Image)resources.GetObject("repositoryItemButtonEditMeasure.Buttons7"), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemButtonEditMeasure.Buttons8"), resources.GetObject("repositoryItemButtonEditMeasure.Buttons9"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEditMeasure.Buttons10"), (bool)resources.GetObject("repositoryItemButtonEditMeasure.Buttons11")) });
            repositoryItemButtonEditMeasure.LookAndFeel.UseDefaultLookAndFeel = false;
            repositoryItemButtonEditMeasure.LookAndFeel.UseWindowsXPTheme = true;
            repositoryItemButtonEditMeasure.Name = "repositoryItemButtonEditMeasure";
            repositoryItemButtonEditMeasure.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            repositoryItemButtonEditMeasure.ButtonClick += repositoryItemButtonEditMeasure_ButtonClick;
            // 
            // gridColumnSend
            // 
            resources.ApplyResources(gridColumnSend, "gridColumnSend");
            gridColumnSend.ColumnEdit = repositoryItemButtonEditSend;
            gridColumnSend.Name = "gridColumnSend";
            // 
            // repositoryItemButtonEditSend
            // 
            resources.ApplyResources(repositoryItemButtonEditSend, "repositoryItemButtonEditSend");
            repositoryItemButtonEditSend.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEditSend.Buttons"), resources.GetString("repositoryItemButtonEditSend.Buttons1"), (int)resources.GetObject("repositoryItemButtonEditSend.Buttons2"), (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons3"), (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons4"), (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons5"), (DevExpress.XtraEditors.ImageLocation)resources.GetObject("repositoryItemButtonEditSend.Buttons6"), (System.Drawing.Image)resources.GetObject("repositoryItemButtonEditSend.Buttons7"), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemButtonEditSend.Buttons8"), resources.GetObject("repositoryItemButtonEditSend.Buttons9"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEditSend.Buttons10"), (bool)resources.GetObject("repositoryItemButtonEditSend.Buttons11")) });
            repositoryItemButtonEditSend.LookAndFeel.UseDefaultLookAndFeel = false;
            repositoryItemButtonEditSend.LookAndFeel.UseWindowsXPTheme = true;
            repositoryItemButtonEditSend.Name = "repositoryItemButtonEditSend";
            repositoryItemButtonEditSend.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            repositoryItemButtonEditSend.ButtonClick += repositoryItemButtonEditSend_ButtonClick;
            // 
            // xtraTabControlExternalQC
            // 
            resources.ApplyResources(xtraTabControlExternalQC, "xtraTabControlExternalQC");
            xtraTabControlExternalQC.Name = "xtraTabControlExternalQC";
            xtraTabControlExternalQC.SelectedTabPage = xtraTabPageSAPOrder;
            xtraTabControlExternalQC.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { xtraTabPageSAPOrder, xtraTabPageQCSAPStandard });
            // 
            // xtraTabPageSAPOrder
            // 
            xtraTabPageSAPOrder.Controls.Add(labelControlFpNumber);
            xtraTabPageSAPOrder.Controls.Add(gridControlJobs);
            xtraTabPageSAPOrder.Controls.Add(textEditBarcode);
            xtraTabPageSAPOrder.Controls.Add(simpleButtonGetAuftrag);
            xtraTabPageSAPOrder.Name = "xtraTabPageSAPOrder";
            resources.ApplyResources(xtraTabPageSAPOrder, "xtraTabPageSAPOrder");
            // 
            // xtraTabPageQCSAPStandard
            // 
            xtraTabPageQCSAPStandard.Controls.Add(labelControlStdNameSearch);
            xtraTabPageQCSAPStandard.Controls.Add(textEditStdNameSearch);
            xtraTabPageQCSAPStandard.Controls.Add(simpleButtonGetStandards);
            xtraTabPageQCSAPStandard.Controls.Add(gridControlAllStandards);
            xtraTabPageQCSAPStandard.Name = "xtraTabPageQCSAPStandard";
            resources.ApplyResources(xtraTabPageQCSAPStandard, "xtraTabPageQCSAPStandard");
            // 
            // labelControlStdNameSearch
            // 
            resources.ApplyResources(labelControlStdNameSearch, "labelControlStdNameSearch");
            labelControlStdNameSearch.Name = "labelControlStdNameSearch";
            // 
            // textEditStdNameSearch
            // 
            resources.ApplyResources(textEditStdNameSearch, "textEditStdNameSearch");
            textEditStdNameSearch.Name = "textEditStdNameSearch";
            // 
            // simpleButtonGetStandards
            // 
            resources.ApplyResources(simpleButtonGetStandards, "simpleButtonGetStandards");
            simpleButtonGetStandards.Name = "simpleButtonGetStandards";
            simpleButtonGetStandards.Click += simpleButtonGetStandards_Click;
            // 
            // gridControlAllStandards
            // 
            resources.ApplyResources(gridControlAllStandards, "gridControlAllStandards");
            gridControlAllStandards.MainView = gridViewStandards;
            gridControlAllStandards.Name = "gridControlAllStandards";
            gridControlAllStandards.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemButtonEditChooseStandard });
            gridControlAllStandards.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewStandards });
            // 
            // gridViewStandards
            // 
            gridViewStandards.Columns.AddRange(new GridColumn[] { gridColumnStdColorPreview, gridColumnStdName, gridColumnStdFolder, gridColumnStdChoose });
            gridViewStandards.GridControl = gridControlAllStandards;
            gridViewStandards.Name = "gridViewStandards";
            gridViewStandards.OptionsCustomization.AllowRowSizing = true;
            gridViewStandards.OptionsView.ShowDetailButtons = false;
            gridViewStandards.OptionsView.ShowGroupExpandCollapseButtons = false;
            gridViewStandards.OptionsView.ShowGroupPanel = false;
            gridViewStandards.OptionsView.ShowIndicator = false;
            gridViewStandards.CustomDrawCell += gridViewStandards_CustomDrawCell;
            // 
            // gridColumnStdColorPreview
            // 
            resources.ApplyResources(gridColumnStdColorPreview, "gridColumnStdColorPreview");
            gridColumnStdColorPreview.FieldName = "StandardColorPreview";
            gridColumnStdColorPreview.Name = "gridColumnStdColorPreview";
            gridColumnStdColorPreview.OptionsColumn.AllowEdit = false;
            gridColumnStdColorPreview.OptionsColumn.AllowFocus = false;
            gridColumnStdColorPreview.OptionsColumn.AllowSize = false;
            gridColumnStdColorPreview.OptionsColumn.FixedWidth = true;
            gridColumnStdColorPreview.OptionsColumn.ReadOnly = true;
            gridColumnStdColorPreview.OptionsColumn.ShowCaption = false;
            // 
            // gridColumnStdName
            // 
            resources.ApplyResources(gridColumnStdName, "gridColumnStdName");
            gridColumnStdName.FieldName = "StandardName";
            gridColumnStdName.Name = "gridColumnStdName";
            gridColumnStdName.OptionsColumn.AllowEdit = false;
            gridColumnStdName.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnStdFolder
            // 
            resources.ApplyResources(gridColumnStdFolder, "gridColumnStdFolder");
            gridColumnStdFolder.FieldName = "StandardFolder";
            gridColumnStdFolder.Name = "gridColumnStdFolder";
            gridColumnStdFolder.OptionsColumn.AllowEdit = false;
            gridColumnStdFolder.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnStdChoose
            // 
            resources.ApplyResources(gridColumnStdChoose, "gridColumnStdChoose");
            gridColumnStdChoose.ColumnEdit = repositoryItemButtonEditChooseStandard;
            gridColumnStdChoose.Name = "gridColumnStdChoose";
            // 
            // repositoryItemButtonEditChooseStandard
            // 
            resources.ApplyResources(repositoryItemButtonEditChooseStandard, "repositoryItemButtonEditChooseStandard");
            repositoryItemButtonEditChooseStandard.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons"), resources.GetString("repositoryItemButtonEditChooseStandard.Buttons1"), (int)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons2"), (bool)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons3"), (bool)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons4"), (bool)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons5"), (DevExpress.XtraEditors.ImageLocation)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons6"), (System.Drawing.Image)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons7"), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemButtonEditChooseStandard.Buttons8"), resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons9"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons10"), (bool)resources.GetObject("repositoryItemButtonEditChooseStandard.Buttons11")) });
            repositoryItemButtonEditChooseStandard.LookAndFeel.UseDefaultLookAndFeel = false;
            repositoryItemButtonEditChooseStandard.LookAndFeel.UseWindowsXPTheme = true;
            repositoryItemButtonEditChooseStandard.Name = "repositoryItemButtonEditChooseStandard";
            repositoryItemButtonEditChooseStandard.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            repositoryItemButtonEditChooseStandard.ButtonClick += repositoryItemButtonEditChoose_ButtonClick;
            // 
            // ExternalQCForm
            // 
            AcceptButton = simpleButtonGetAuftrag;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(xtraTabControlExternalQC);
            Name = "ExternalQCForm";
            FormClosing += ExternalQCForm_Closing;
            Shown += ExternalQCForm_Shown;
            ((ISupportInitialize)textEditBarcode.Properties).EndInit();
            ((ISupportInitialize)gridControlJobs).EndInit();
            ((ISupportInitialize)gridViewJobs).EndInit();
            ((ISupportInitialize)repositoryItemButtonEditMeasure).EndInit();
            ((ISupportInitialize)repositoryItemButtonEditSend).EndInit();
            ((ISupportInitialize)xtraTabControlExternalQC).EndInit();
            xtraTabControlExternalQC.ResumeLayout(false);
            xtraTabPageSAPOrder.ResumeLayout(false);
            xtraTabPageSAPOrder.PerformLayout();
            xtraTabPageQCSAPStandard.ResumeLayout(false);
            xtraTabPageQCSAPStandard.PerformLayout();
            ((ISupportInitialize)textEditStdNameSearch.Properties).EndInit();
            ((ISupportInitialize)gridControlAllStandards).EndInit();
            ((ISupportInitialize)gridViewStandards).EndInit();
            ((ISupportInitialize)repositoryItemButtonEditChooseStandard).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
