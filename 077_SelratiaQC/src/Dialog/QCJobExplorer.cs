/*
 * Lets the user pick or open a QC job, either by searching with filters or by browsing a folder
 * tree. On the search tab, AcceptData copies the filter fields and the enabled custom properties
 * into a fresh search-item list. The search then runs and the grid is bound to that list's
 * SearchResult table. On the browse tab, the detail control of the selected tree node is shown in
 * a side panel. OK either sets DialogResult.OK while dialogMode is still true, or, after MyShow,
 * opens the chosen job in QCMainForm behind a permission check. A right-click grid menu offers
 * rename, delete, clipboard copy and browse-to-folder, and Dispose detaches the handlers wired in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;

using Selratia.BusinessObject;
using Selratia.Ui.Message.Windows;
using Selratia.Biz.Datasets;
using DevExpress.Data.Filtering;
using Selratia.BusinessObject.Export;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Localization.Abstractions;
using DevExpress.XtraBars;
using Selratia.Spectrometer.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using DevExpress.Utils.Localization;
using DevExpress.XtraEditors.Controls;
using Selratia.Ui.Message.DevExpressTranslation;

namespace Selratia.QC.Dialog
{
  /// <summary>
  /// Implements IItemSelector so a caller can show the form modally and read SelectedItem
  /// afterwards.
  /// </summary>
  public class QCJobExplorer : Selratia.Controls.UI.RootForm2, IItemSelector
  {
    /// <summary>
    /// Last chosen job. It is written by the SelectedJob getter as a side effect and by
    /// okButton_Click on the browse tab, is cleared by Cancel, and is returned through
    /// SelectedItem.
    /// </summary>
    private Selratia.Biz.Interfaces.IJob selectedJob;
		/// <summary>
		/// Replaced by a new instance on every AcceptData, so filters and custom-property rows
		/// never carry over from an earlier search. UpdateView and SelectedJobs read its result
		/// table.
		/// </summary>
		private Selratia.Biz.Interfaces.IJobSearchItemList searchItemList = ColibriBusinessObjectFactory.CreateJobSearchItemList();
    /// <summary>
    /// Container obtained for Guid.Empty. It serves only as the set of job property types whose
    /// values act as search criteria.
    /// </summary>
    private readonly Selratia.BusinessObject.CustomPropertyContainerImpl customProperties;

    /// <summary>
    /// True until MyShow runs. It decides whether OK and Cancel set DialogResult, or instead open a
    /// job and close the window.
    /// </summary>
    private bool dialogMode = true;
    #region designare

    private global::System.ComponentModel.IContainer components;
    private DevExpress.XtraTab.XtraTabControl tabControlQCJobExplorer;
    private DevExpress.XtraTab.XtraTabPage browsePage;
    private Selratia.DataBrowser.Explorer.DataView.ExplorerTreeControl explorerTreeControl;
    private DevExpress.XtraTab.XtraTabPage searchPage;
    private DevExpress.XtraEditors.LabelControl label2;
    private DevExpress.XtraEditors.LabelControl label1;
    private DevExpress.XtraEditors.LabelControl label3;
    private DevExpress.XtraEditors.TextEdit textEditName;
    private DevExpress.XtraEditors.LabelControl label6;
    private DevExpress.XtraEditors.LabelControl label5;
    private DevExpress.XtraEditors.LabelControl label4;
    private DevExpress.XtraEditors.TextEdit textEditID;
    private DevExpress.XtraEditors.SimpleButton searchButton;
    private DevExpress.XtraEditors.TextEdit textEditStandardID;
    private DevExpress.XtraEditors.TextEdit textEditStandardName;
    private DevExpress.XtraEditors.SimpleButton okButton;
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private DevExpress.XtraEditors.PanelControl detailsPanel;
    private DevExpress.XtraGrid.GridControl gridControlJobs;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewJobs;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
    private DevExpress.XtraEditors.CheckEdit checkEditModificationDate;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControlBrowse;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControlSearch;
    private DevExpress.XtraEditors.DateEdit toPicker;
    private DevExpress.XtraEditors.DateEdit fromPicker;
    private Selratia.Controls.UI.CustomPropertiesControl customPropertiesControl1;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnPassed;
    private BarManager barManager;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    private PopupMenu popupMenu;
    private DevExpress.XtraEditors.SimpleButton xmlExportButton;
    private DevExpress.XtraEditors.SimpleButton simpleButtonReport;

    #endregion

    public QCJobExplorer()
    {
      InitializeComponent();

			// Both the export and report buttons start hidden. Export is also disabled until
			// UpdateView enables it.
			xmlExportButton.Visible = false;
			simpleButtonReport.Visible = false;
      xmlExportButton.Enabled = false;
      Selratia.Images.ImageLoader imageLoader = Selratia.Images.ImageLoader.Instance;
      this.Icon = imageLoader.GetQualityControlIcon();

      this.explorerTreeControl.Tree.AfterSelect += new TreeViewEventHandler(Tree_AfterSelect);

      // Every property value is disabled here. AcceptData skips values whose Enabled is false, so
      // a value only counts as a criterion once the check-box control enables it again.
      this.customProperties = (CustomPropertyContainerImpl)ColibriBusinessObjectFactory.GetCustomPropertyContainerForJob(Guid.Empty);
      this.customPropertiesControl1.HasCheckBoxes = true;
      // Values are only created and bound to the control when the persistence layer is
      // initialized; otherwise the control has no business object.
      if (Selratia.BusinessLayer.SelratiaPersistenceManager.IsInitialized)
      {
        customProperties.CreatePropertyValuesIfNeeded();
        this.customPropertiesControl1.PropertiesBO = this.customProperties.PropertiesBo;
        this.customPropertiesControl1.CustomPropertiesType = Domain.Constants.CustomPropertiesType.JOB;
        IEnumerator<ICustomPropertyType> typeEnum = customProperties.CustomPropertyTypeEnum;

        while (typeEnum.MoveNext())
        {
          ICustomPropertyValue val = customProperties.GetCustomProperty(typeEnum.Current);
          val.Enabled = false;
        }
      }
      customPropertiesControl1.Update();

      // Adds the user, ID and date columns after the Passed and Name columns defined in
      // InitializeComponent.
      this.InitGridColumns();
      this.gridControlJobs.DoubleClick += new EventHandler(this.gridControlJobs_DoubleClick);
      this.gridViewJobs.CustomDrawCell += gridViewJobs_CustomDrawCell;
      this.gridControlJobs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridControlJobs_MouseDown);
      this.tabControlQCJobExplorer.SelectedPageChanged += tabControlQCJobExplorer_SelectedPageChanged;

      // Menu entries appear in this order. Each permission decides whether its entry is enabled;
      // BROWSE has none, so it keeps the default enabled state.
      this.AddPopupMenu("RENAME", new ItemClickEventHandler(this.rename_ItemPress), Permission.JobEdit);
      this.AddPopupMenu("DELETE", new ItemClickEventHandler(this.delete_ItemPress), Permission.JobDelete);
      this.AddPopupMenu("COPY", new ItemClickEventHandler(this.copy_ItemPress), Permission.JobView);
      this.AddPopupMenu("BROWSE", new ItemClickEventHandler(this.browse_ItemPress), null);

      // Installs the application's Translator as the active DevExpress editor localizer.
      Localizer.Active = new Translator();
    }

    private void tabControlQCJobExplorer_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
      this.UpdateView();
    }

    /// <summary>
    /// On the search tab, export is enabled only when the last search returned rows. On the browse
    /// tab it is always enabled, and SelectedJobs decides what is exported.
    /// </summary>
    private void UpdateView()
    {
      if (tabControlQCJobExplorer.SelectedTabPage == this.searchPage)
      {
        this.xmlExportButton.Enabled = searchItemList.GetJobSearchDS().SearchResult.Count > 0;
      }
      else
        this.xmlExportButton.Enabled = true;
    }

    private void gridControlJobs_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // The menu appears only when a row is selected, since every menu handler works on the
      // selected job or rows.
      if (e.Button.Equals(System.Windows.Forms.MouseButtons.Right) && this.SelectedJob != null)
      {
        this.popupMenu.ShowPopup(this.barManager, System.Windows.Forms.Control.MousePosition);
      }
    }

    private void AddPopupMenu(string name, ItemClickEventHandler handler, Permission permission)
    {
      this.AddPopupMenuInternal(name, handler, permission);
    }

    /// <summary>
    /// Creates a bar button with the localized caption for name, registers it with the bar manager
    /// and appends it to the popup menu. With no permission or no object factory, the item keeps
    /// its default enabled state.
    /// </summary>
    private void AddPopupMenuInternal(string name, ItemClickEventHandler handler, Permission permission)
    {
      BarButtonItem item = new BarButtonItem(this.barManager, Literals.Instance.GetLiteral(name));
      item.Name = name;
      item.ItemPress += handler;
      if (permission != null && ServiceLocator.ObjectFactory != null)
      {
        IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
        item.Enabled = userState.Principal.HasColibriPermission(permission);
      }
      this.barManager.Items.Add(item);
      this.popupMenu.AddItem(item);
    }

    private void gridViewJobs_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
      // Only the Passed column is custom-drawn; other cells keep default painting.
      if (e.Column.FieldName == "Passed")
        C5.Windows.Utils.DevExpressHelperWin.DrawPassedInfo(e);
    }

    private void gridControlJobs_DoubleClick(object sender, EventArgs e)
    {
      // Double-clicking while a row is selected acts like pressing OK.
      if (this.gridViewJobs.GetSelectedRows().Length != 0)
      {
        this.okButton.PerformClick();
      }
    }

    /// <summary>
    /// Raised by a detail control in the browse panel and treated like pressing OK.
    /// </summary>
    private void control_OnDoubleClick(IDoubleClickEvent ev)
    {
      this.okButton.PerformClick();
    }

    private void explorerTreeControl1_Load(object sender, System.EventArgs e)
    {
      // The browse tree gets a single root, a job folder node.
      this.explorerTreeControl.ExplorerNodes = new Selratia.DataBrowser.Explorer.DataModel.ExplorerNode[] { new Selratia.DataBrowser.Explorer.DataModel.JobFolderNode() };
    }

    /// <summary>
    /// Copies the filter strings of the current search list back into the text boxes, the reverse
    /// of the first part of AcceptData.
    /// </summary>
    public void UpdateData()
    {
      this.textEditName.Text = searchItemList.JobNameFilter;
      this.textEditID.Text = searchItemList.JobIDFilter;
      this.textEditStandardName.Text = searchItemList.StandardNameFilter;
      this.textEditStandardID.Text = searchItemList.StandardIDFilter;
    }

    /// <summary>
    /// Builds a new search request from the form. Each custom property that is enabled and has a
    /// non-blank trimmed value adds a criteria row with a running counter, so two such properties
    /// get indices 0 and 1.
    /// </summary>
    public void AcceptData()
    {
			searchItemList = ColibriBusinessObjectFactory.CreateJobSearchItemList();
						
			// Results are capped at 256 records.
			searchItemList.GetPropertiesRow().MaxRecords = 256;
			searchItemList.JobNameFilter = this.textEditName.Text;
      searchItemList.JobIDFilter = this.textEditID.Text;
      searchItemList.StandardNameFilter = this.textEditStandardName.Text;
      searchItemList.StandardIDFilter = this.textEditStandardID.Text;
      // CollectData runs first so the control's edits are written into the values before they are
      // read below.
      this.customPropertiesControl1.CollectData();
      IEnumerator<ICustomPropertyType> typeEnum = customProperties.CustomPropertyTypeEnum;
      short customPropertyCounter = 0;

      while (typeEnum.MoveNext())
      {
        ICustomPropertyValue val = customProperties.GetCustomProperty(typeEnum.Current);
        string strVal = val.AsString.Trim();
        if (val.Enabled && strVal.Length > 0)
          searchItemList.GetJobSearchDS().CustomProperties.AddCustomPropertiesRow(customPropertyCounter++, typeEnum.Current.ID, strVal);
      }

      // When the date filter is off, or a picker is empty, that bound is DateTime.MinValue.
      if (this.checkEditModificationDate.Checked)
      {
        if (this.fromPicker.EditValue == null)
          searchItemList.ModifiedAfter = DateTime.MinValue;
        else
          searchItemList.ModifiedAfter = (DateTime)this.fromPicker.EditValue;
        if (this.toPicker.EditValue == null)
          searchItemList.ModifiedBefore = DateTime.MinValue;
        else
        {
          // One day is added so the chosen end day itself falls inside the range: picking day D
          // gives ModifiedBefore of D plus one day.
          DateTime dt = (DateTime)this.toPicker.EditValue;
          searchItemList.ModifiedBefore = dt.AddDays(1);
        }
      }
      else
      {
        searchItemList.ModifiedAfter = DateTime.MinValue;
        searchItemList.ModifiedBefore = DateTime.MinValue;
      }
    }

    /// <summary>
    /// Shows the detail control of the selected explorer node in detailsPanel, and clears the panel
    /// for nodes without one. The panel is only rebuilt when a different control is shown. The
    /// double-click handler is removed before it is added, so a control reused across selections
    /// stays subscribed once.
    /// </summary>
    private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      bool bClearPanel = true;

      if (this.explorerTreeControl.Tree.SelectedNode is IExplorerNode)
      {
        IExplorerNode explorerNode = this.explorerTreeControl.Tree.SelectedNode as IExplorerNode;
        IDetailControl detailControl = explorerNode.GetDetailControl();
        if (detailControl != null && detailControl.Control != null)
        {
          // set the detail panel
          bClearPanel = false;
          // Node is set even when the control is reused, so a shared control follows the new
          // selection.
          detailControl.Node = explorerNode;

          // add user control
          if (this.detailsPanel.Controls.Count == 0 || this.detailsPanel.Controls[0] != detailControl.Control)
          {
            this.detailsPanel.Controls.Clear();
            this.detailsPanel.Controls.Add(detailControl.Control);
            detailControl.Control.Dock = DockStyle.Fill;

            detailControl.OnDoubleClick -= new Selratia.DataBrowser.Explorer.Interfaces.DoubleClickEventHandler(this.control_OnDoubleClick);
            detailControl.OnDoubleClick += new Selratia.DataBrowser.Explorer.Interfaces.DoubleClickEventHandler(this.control_OnDoubleClick);
          }
        }
      }
      if (bClearPanel)
      {
        this.detailsPanel.Controls.Clear();
      }
    }

    #region IItemSelector members

    /// <summary>
    /// Returns the field as last set, without re-reading the grid.
    /// </summary>
    public object SelectedItem
    {
      get
      {
        return selectedJob;
      }
    }

    #endregion

    /// <summary>
    /// Switches to non-modal window mode: OK opens the job, Cancel closes the window, and the
    /// button captions change to match.
    /// </summary>
    public virtual void MyShow()
    {
      dialogMode = false;
      this.okButton.Text = Literals.Instance.GetLiteral("OPEN");
      this.cancelButton.Text = Literals.Instance.GetLiteral("CLOSE");
      this.Show();
    }

    /// <summary>
    /// Order matters. AcceptData builds a new list before Search, and the grid is rebound to the
    /// new list's dataset because the old list was replaced. UpdateView then refreshes the export
    /// state from the new count. Rename and delete call this with null arguments to refresh the
    /// grid.
    /// </summary>
    private void searchButton_Click(object sender, System.EventArgs e)
    {
      this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      this.AcceptData();
      searchItemList.Search();
      gridControlJobs.DataMember = "SearchResult";
      gridControlJobs.DataSource = searchItemList.GetJobSearchDS();
      UpdateView();

      this.Cursor = System.Windows.Forms.Cursors.Default;
    }

    /// <summary>
    /// captions and fieldNames are parallel arrays. Index i + 2 places the columns after the two
    /// existing ones, so the user column sits at position 2 and modification date at 5.
    /// </summary>
    private void InitGridColumns()
    {
      string[] captions = { "COLIBRI_USER", "ID", "CREATION_DATE", "MODIFICATION_DATE" };
      string[] fieldNames = { "ColibriUser", "ID", "CreationDate", "ModificationDate" };

      DevExpress.XtraGrid.Columns.GridColumn[] columns = new DevExpress.XtraGrid.Columns.GridColumn[captions.Length];
      for (int i = 0; i < captions.Length; i++)
      {
        columns[i] = CreateGridColumn(captions[i], fieldNames[i], i + 2);
      }
      this.gridViewJobs.Columns.AddRange(columns);
    }

    /// <summary>
    /// Builds a visible, read-only, non-focusable column. The caption is localized, while Name
    /// keeps the raw key.
    /// </summary>
    static private DevExpress.XtraGrid.Columns.GridColumn CreateGridColumn(string name, string fieldName, int index)
    {
      DevExpress.XtraGrid.Columns.GridColumn c = new DevExpress.XtraGrid.Columns.GridColumn();
      c.Caption = Literals.Instance.GetLiteral(name);
      c.FieldName = fieldName;
      c.Name = name;
      c.OptionsColumn.AllowEdit = false;
      c.OptionsColumn.AllowFocus = false;
      c.OptionsColumn.ReadOnly = true;
      c.Visible = true;
      c.VisibleIndex = index;

      return c;
    }

    /// <summary>
    /// Reads the first selected grid row, loads its job by Folder_OID, and stores it in selectedJob
    /// before returning it. With no selection the field is reset to null. With multi-select on,
    /// only ra[0] is used.
    /// </summary>
    private IJob SelectedJob
    {
      get
      {
        selectedJob = null;
        int[] ra = this.gridViewJobs.GetSelectedRows();
        if (ra.Length != 0)
        {
          JobSearchDS.SearchResultRow result = (JobSearchDS.SearchResultRow)this.gridViewJobs.GetDataRow(ra[0]);
          selectedJob = ColibriBusinessObjectFactory.GetJob(result.Folder_OID);
        }

        return selectedJob;
      }
    }

    /// <summary>
    /// On the search tab, reading SelectedJob sets selectedJob as a side effect, and the local is
    /// not used further. On the browse tab, the detail control's selected item is used, and a
    /// missing node or detail control ends the click without closing.
    /// </summary>
    private void okButton_Click(object sender, System.EventArgs e)
    {
      // use search result or browse?
      if (tabControlQCJobExplorer.SelectedTabPage == this.searchPage)
      {
        IJob job = this.SelectedJob;
      }
      else
      {
        IExplorerNode node = this.explorerTreeControl.GetSelectedNode();
        if (node == null)
          return;
        IDetailControl detail = node.GetDetailControl();
        if (detail == null)
          return;
        this.selectedJob = detail.SelectedItem as IJob;
      }

      // In dialog mode the caller reads SelectedItem after the dialog returns OK, even if it is
      // null.
      if (this.dialogMode)
      {
        this.DialogResult = DialogResult.OK;  // to select an item
        return;
      }

      if (this.selectedJob != null)
      {
        // Any one of the three job permissions is enough to open the job; without one, nothing
        // happens.
        IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
        if (
          userState.Principal.HasColibriPermission(Permission.JobQc) ||
          userState.Principal.HasColibriPermission(Permission.JobView) ||
          userState.Principal.HasColibriPermission(Permission.JobEdit)
        )
        {
          this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
          QCMainForm form = new QCMainForm();
          form.BO = selectedJob;
          form.MyShow();
          this.Cursor = System.Windows.Forms.Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Clearing the field makes SelectedItem return null after Cancel.
    /// </summary>
    private void cancelButton_Click(object sender, System.EventArgs e)
    {
      this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      this.selectedJob = null;

      if (this.dialogMode)
        this.DialogResult = DialogResult.Cancel;
      else
        this.Close();
    }

    #region Designer generated code
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCJobExplorer));
      this.splitContainerControlSearch = new DevExpress.XtraEditors.SplitContainerControl();
      this.customPropertiesControl1 = new Selratia.Controls.UI.CustomPropertiesControl();
      this.searchButton = new DevExpress.XtraEditors.SimpleButton();
      this.toPicker = new DevExpress.XtraEditors.DateEdit();
      this.fromPicker = new DevExpress.XtraEditors.DateEdit();
      this.checkEditModificationDate = new DevExpress.XtraEditors.CheckEdit();
      this.textEditName = new DevExpress.XtraEditors.TextEdit();
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.textEditStandardID = new DevExpress.XtraEditors.TextEdit();
      this.label2 = new DevExpress.XtraEditors.LabelControl();
      this.textEditStandardName = new DevExpress.XtraEditors.TextEdit();
      this.label3 = new DevExpress.XtraEditors.LabelControl();
      this.textEditID = new DevExpress.XtraEditors.TextEdit();
      this.label4 = new DevExpress.XtraEditors.LabelControl();
      this.label5 = new DevExpress.XtraEditors.LabelControl();
      this.label6 = new DevExpress.XtraEditors.LabelControl();
      this.gridControlJobs = new DevExpress.XtraGrid.GridControl();
      this.gridViewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.gridColumnPassed = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.splitContainerControlBrowse = new DevExpress.XtraEditors.SplitContainerControl();
      this.explorerTreeControl = new Selratia.DataBrowser.Explorer.DataView.ExplorerTreeControl();
      this.detailsPanel = new DevExpress.XtraEditors.PanelControl();
      this.xmlExportButton = new DevExpress.XtraEditors.SimpleButton();
      this.tabControlQCJobExplorer = new DevExpress.XtraTab.XtraTabControl();
      this.searchPage = new DevExpress.XtraTab.XtraTabPage();
      this.browsePage = new DevExpress.XtraTab.XtraTabPage();
      this.okButton = new DevExpress.XtraEditors.SimpleButton();
      this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
      this.barManager = new DevExpress.XtraBars.BarManager();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.popupMenu = new DevExpress.XtraBars.PopupMenu();
      this.simpleButtonReport = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlSearch)).BeginInit();
      this.splitContainerControlSearch.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditModificationDate.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditStandardID.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditStandardName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditID.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlJobs)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewJobs)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlBrowse)).BeginInit();
      this.splitContainerControlBrowse.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.detailsPanel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tabControlQCJobExplorer)).BeginInit();
      this.tabControlQCJobExplorer.SuspendLayout();
      this.searchPage.SuspendLayout();
      this.browsePage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainerControlSearch
      // 
      resources.ApplyResources(this.splitContainerControlSearch, "splitContainerControlSearch");
      this.splitContainerControlSearch.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
      this.splitContainerControlSearch.Name = "splitContainerControlSearch";
      // 
      // splitContainerControlSearch.Panel1
      // 
      this.splitContainerControlSearch.Panel1.Controls.Add(this.customPropertiesControl1);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.searchButton);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.toPicker);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.fromPicker);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.checkEditModificationDate);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.textEditName);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.label1);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.textEditStandardID);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.label2);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.textEditStandardName);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.label3);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.textEditID);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.label4);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.label5);
      this.splitContainerControlSearch.Panel1.Controls.Add(this.label6);
      this.splitContainerControlSearch.Panel1.MinSize = 180;
      resources.ApplyResources(this.splitContainerControlSearch.Panel1, "splitContainerControlSearch.Panel1");
      // 
      // splitContainerControlSearch.Panel2
      // 
      this.splitContainerControlSearch.Panel2.Controls.Add(this.gridControlJobs);
      this.splitContainerControlSearch.Panel2.MinSize = 120;
      resources.ApplyResources(this.splitContainerControlSearch.Panel2, "splitContainerControlSearch.Panel2");
      this.splitContainerControlSearch.SplitterPosition = 252;
      // 
      // customPropertiesControl1
      // 
      resources.ApplyResources(this.customPropertiesControl1, "customPropertiesControl1");
      this.customPropertiesControl1.Name = "customPropertiesControl1";
      // 
      // searchButton
      // 
      resources.ApplyResources(this.searchButton, "searchButton");
      this.searchButton.Name = "searchButton";
      this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
      // 
      // toPicker
      // 
      resources.ApplyResources(this.toPicker, "toPicker");
      this.toPicker.Name = "toPicker";
      this.toPicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("toPicker.Properties.Buttons"))))});
      this.toPicker.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      // 
      // fromPicker
      // 
      resources.ApplyResources(this.fromPicker, "fromPicker");
      this.fromPicker.Name = "fromPicker";
      this.fromPicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("fromPicker.Properties.Buttons"))))});
      this.fromPicker.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      // 
      // checkEditModificationDate
      // 
      resources.ApplyResources(this.checkEditModificationDate, "checkEditModificationDate");
      this.checkEditModificationDate.Name = "checkEditModificationDate";
      this.checkEditModificationDate.Properties.Caption = resources.GetString("checkEditModificationDate.Properties.Caption");
      this.checkEditModificationDate.CheckedChanged += new System.EventHandler(this.checkEditModificationDate_CheckedChanged);
      // 
      // textEditName
      // 
      resources.ApplyResources(this.textEditName, "textEditName");
      this.textEditName.Name = "textEditName";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // textEditStandardID
      // 
      resources.ApplyResources(this.textEditStandardID, "textEditStandardID");
      this.textEditStandardID.Name = "textEditStandardID";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // textEditStandardName
      // 
      resources.ApplyResources(this.textEditStandardName, "textEditStandardName");
      this.textEditStandardName.Name = "textEditStandardName";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // textEditID
      // 
      resources.ApplyResources(this.textEditID, "textEditID");
      this.textEditID.Name = "textEditID";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // gridControlJobs
      // 
      resources.ApplyResources(this.gridControlJobs, "gridControlJobs");
      this.gridControlJobs.MainView = this.gridViewJobs;
      this.gridControlJobs.Name = "gridControlJobs";
      this.gridControlJobs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewJobs});
      // 
      // gridViewJobs
      // 
      this.gridViewJobs.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.gridViewJobs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnPassed,
            this.gridColumnName});
      this.gridViewJobs.GridControl = this.gridControlJobs;
      this.gridViewJobs.Name = "gridViewJobs";
      this.gridViewJobs.OptionsSelection.MultiSelect = true;
      this.gridViewJobs.OptionsView.ShowGroupPanel = false;
      this.gridViewJobs.OptionsView.ShowIndicator = false;
      // 
      // gridColumnPassed
      // 
      resources.ApplyResources(this.gridColumnPassed, "gridColumnPassed");
      this.gridColumnPassed.FieldName = "Passed";
      this.gridColumnPassed.Name = "gridColumnPassed";
      this.gridColumnPassed.OptionsColumn.AllowEdit = false;
      this.gridColumnPassed.OptionsColumn.AllowFocus = false;
      this.gridColumnPassed.OptionsColumn.AllowSize = false;
      this.gridColumnPassed.OptionsColumn.FixedWidth = true;
      this.gridColumnPassed.OptionsColumn.ReadOnly = true;
      // 
      // gridColumnName
      // 
      resources.ApplyResources(this.gridColumnName, "gridColumnName");
      this.gridColumnName.FieldName = "Name";
      this.gridColumnName.Name = "gridColumnName";
      this.gridColumnName.OptionsColumn.AllowEdit = false;
      this.gridColumnName.OptionsColumn.AllowFocus = false;
      this.gridColumnName.OptionsColumn.ReadOnly = true;
      // 
      // splitContainerControlBrowse
      // 
      resources.ApplyResources(this.splitContainerControlBrowse, "splitContainerControlBrowse");
      this.splitContainerControlBrowse.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
      this.splitContainerControlBrowse.Name = "splitContainerControlBrowse";
      // 
      // splitContainerControlBrowse.Panel1
      // 
      this.splitContainerControlBrowse.Panel1.Controls.Add(this.explorerTreeControl);
      this.splitContainerControlBrowse.Panel1.MinSize = 120;
      resources.ApplyResources(this.splitContainerControlBrowse.Panel1, "splitContainerControlBrowse.Panel1");
      // 
      // splitContainerControlBrowse.Panel2
      // 
      this.splitContainerControlBrowse.Panel2.Controls.Add(this.detailsPanel);
      this.splitContainerControlBrowse.Panel2.MinSize = 120;
      resources.ApplyResources(this.splitContainerControlBrowse.Panel2, "splitContainerControlBrowse.Panel2");
      this.splitContainerControlBrowse.SplitterPosition = 221;
      // 
      // explorerTreeControl
      // 
      resources.ApplyResources(this.explorerTreeControl, "explorerTreeControl");
      this.explorerTreeControl.Name = "explorerTreeControl";
      this.explorerTreeControl.Load += new System.EventHandler(this.explorerTreeControl1_Load);
      // 
      // detailsPanel
      // 
      resources.ApplyResources(this.detailsPanel, "detailsPanel");
      this.detailsPanel.Name = "detailsPanel";
      // 
      // xmlExportButton
      // 
      resources.ApplyResources(this.xmlExportButton, "xmlExportButton");
      this.xmlExportButton.Name = "xmlExportButton";
      this.xmlExportButton.Click += new System.EventHandler(this.xmlExportButton_Click);
      // 
      // tabControlQCJobExplorer
      // 
      resources.ApplyResources(this.tabControlQCJobExplorer, "tabControlQCJobExplorer");
      this.tabControlQCJobExplorer.Name = "tabControlQCJobExplorer";
      this.tabControlQCJobExplorer.SelectedTabPage = this.searchPage;
      this.tabControlQCJobExplorer.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.searchPage,
            this.browsePage});
      // 
      // searchPage
      // 
      this.searchPage.Controls.Add(this.splitContainerControlSearch);
      this.searchPage.Name = "searchPage";
      resources.ApplyResources(this.searchPage, "searchPage");
      // 
      // browsePage
      // 
      this.browsePage.Controls.Add(this.splitContainerControlBrowse);
      this.browsePage.Name = "browsePage";
      resources.ApplyResources(this.browsePage, "browsePage");
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.Name = "okButton";
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // barManager
      // 
      this.barManager.DockControls.Add(this.barDockControlTop);
      this.barManager.DockControls.Add(this.barDockControlBottom);
      this.barManager.DockControls.Add(this.barDockControlLeft);
      this.barManager.DockControls.Add(this.barDockControlRight);
      this.barManager.Form = this;
      this.barManager.MaxItemId = 0;
      // 
      // barDockControlTop
      // 
      this.barDockControlTop.CausesValidation = false;
      resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
      // 
      // popupMenu
      // 
      this.popupMenu.Manager = this.barManager;
      this.popupMenu.Name = "popupMenu";
      // 
      // simpleButtonReport
      // 
      resources.ApplyResources(this.simpleButtonReport, "simpleButtonReport");
      this.simpleButtonReport.Name = "simpleButtonReport";
      this.simpleButtonReport.Click += new System.EventHandler(this.simpleButtonReport_Click);
      // 
      // QCJobExplorer
      // 
      this.AcceptButton = this.okButton;
      this.Appearance.Options.UseBackColor = true;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.CancelButton = this.cancelButton;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.simpleButtonReport);
      this.Controls.Add(this.xmlExportButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.tabControlQCJobExplorer);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "QCJobExplorer";
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlSearch)).EndInit();
      this.splitContainerControlSearch.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties.CalendarTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.toPicker.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties.CalendarTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fromPicker.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditModificationDate.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditStandardID.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditStandardName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditID.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlJobs)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewJobs)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlBrowse)).EndInit();
      this.splitContainerControlBrowse.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.detailsPanel)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tabControlQCJobExplorer)).EndInit();
      this.tabControlQCJobExplorer.ResumeLayout(false);
      this.searchPage.ResumeLayout(false);
      this.browsePage.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Detaches the handlers wired in the constructor and in Tree_AfterSelect. Only the detail
    /// control of the node still selected is unhooked.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        this.explorerTreeControl.Tree.AfterSelect -= new TreeViewEventHandler(this.Tree_AfterSelect);

        this.gridControlJobs.DoubleClick -= new EventHandler(this.gridControlJobs_DoubleClick);
        this.gridViewJobs.CustomDrawCell -= this.gridViewJobs_CustomDrawCell;
        this.tabControlQCJobExplorer.SelectedPageChanged -= this.tabControlQCJobExplorer_SelectedPageChanged;
        this.gridControlJobs.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.gridControlJobs_MouseDown);
        if (this.explorerTreeControl.Tree.SelectedNode is IExplorerNode)
        {
          IExplorerNode explorerNode = this.explorerTreeControl.Tree.SelectedNode as IExplorerNode;
          IDetailControl detailControl = explorerNode.GetDetailControl();
          if (detailControl != null)
          {
            detailControl.OnDoubleClick -= new Selratia.DataBrowser.Explorer.Interfaces.DoubleClickEventHandler(this.control_OnDoubleClick);
          }
        }

        // Every menu handler is removed from each popup item; removing a delegate that was never
        // attached has no effect.
        if (this.barManager.Items.Count > 0)
        {
          foreach (var item in this.barManager.Items)
          {
            if (item is BarButtonItem button)
            {
              button.ItemPress -= new ItemClickEventHandler(this.rename_ItemPress);
              button.ItemPress -= new ItemClickEventHandler(this.delete_ItemPress);
              button.ItemPress -= new ItemClickEventHandler(this.copy_ItemPress);
              button.ItemPress -= new ItemClickEventHandler(this.browse_ItemPress);
            }
          }
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The date pickers are usable only while the modification-date filter is checked.
    /// </summary>
    private void checkEditModificationDate_CheckedChanged(object sender, System.EventArgs e)
    {
      this.fromPicker.Enabled = this.checkEditModificationDate.Checked;
      this.toPicker.Enabled = this.checkEditModificationDate.Checked;
    }


    #region popup-handler

    /// <summary>
    /// Edits the selected job's name in a modal form. It saves and re-runs the search only when the
    /// form returned a new, different name.
    /// </summary>
    private void rename_ItemPress(object Sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      JobImpl job = (JobImpl)this.SelectedJob;
      if (job == null)
        return;

      Selratia.Controls.UI.NameEditForm frm = new Selratia.Controls.UI.NameEditForm((ResultDS)job.ResultBO, job.Name, job.OID);
      frm.ShowDialog(this.FindForm());
      if (frm.NewName != null && frm.NewName != job.Name)
      {
        job.Name = frm.NewName;
        job.Save();
        searchButton_Click(null, null);
      }

      frm.Dispose();
    }

    /// <summary>
    /// Deletes every selected row's job after one confirmation, skipping rows whose job cannot be
    /// loaded. The finally block re-runs the search, so the grid is refreshed even if a delete
    /// throws.
    /// </summary>
    private void delete_ItemPress(object Sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      int[] ra = this.gridViewJobs.GetSelectedRows();
      if (ra.Length != 0 && DialogResult.Yes == MessageBoxHelper.Instance.YesNoQuestion("LOOSE_DATA"))
      {
        try
        {
          this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
          foreach (int index in ra)
          {
            JobSearchDS.SearchResultRow result = (JobSearchDS.SearchResultRow)this.gridViewJobs.GetDataRow(index);
            IJob job = ColibriBusinessObjectFactory.GetJob(result.Folder_OID);
            if (job != null)
              job.Delete();
          }
        }
        finally
        {
          this.searchButton_Click(null, null);
          this.Cursor = System.Windows.Forms.Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Exports the single selected job to compressed XML and puts it on the clipboard as text after
    /// a fixed marker and a pipe. Passing true keeps the data on the clipboard after the
    /// application exits.
    /// </summary>
    private void copy_ItemPress(object Sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      JobImpl job = (JobImpl)this.SelectedJob;
      if (job == null)
        return;

      ExportQCJob xqj = new ExportQCJob();
      xqj.AddJob(job, false);

      // put the job to clipboard
      Clipboard.SetDataObject("{94A0501C-74FA-4653-9084-8816E6542BAF}|" + xqj.CompressedXml, true);
    }

    /// <summary>
    /// Records the parent folder as last selected, switches to the browse tab, selects the job's
    /// path in the tree, then selects the job in that node's detail control. A missing parent
    /// folder, node or detail control ends in a not-found warning.
    /// </summary>
    private void browse_ItemPress(object Sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      JobImpl job = (JobImpl)this.SelectedJob;
      if (job == null)
        return;

      IFolder parentFolder = job.ParentFolder;
      if (parentFolder != null)
      {
        OpenFoldersKeeper.Instance.SetLastSelectedItem(parentFolder.OID, Guid.Empty);
        this.tabControlQCJobExplorer.SelectedTabPage = this.browsePage;
        IExplorerNode node = this.explorerTreeControl.SelectPath(job.GuidPath);
        if (node != null)
        {
          IDetailControl detail = node.GetDetailControl();
          if (detail != null)
          {
            detail.SetSelectedItem(job);
            return;
          }
        }
      }

      MessageBoxHelper.Instance.Warning("QC_JOB_NOT_FOUND");
    }

    #endregion

    /// <summary>
    /// Writes the jobs from SelectedJobs into one file inside a ColibriQCJob root element, each
    /// through QcData with multi-angle data separated. The list is consumed from the front and is
    /// empty afterwards. The writer is closed in finally even if a write fails.
    /// </summary>
    private void xmlExportButton_Click(object sender, EventArgs e)
    {
      IList<Selratia.Biz.Interfaces.IJob> jobs = this.SelectedJobs;

      if (jobs.Count == 0)
        return;

      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.Title = Literals.Instance.GetLiteral("EXPORT_QC_JOB");
      saveFileDialog.Filter = "XML Format (*.xml)|*.xml";
      saveFileDialog.FileName = "qcExport.xml";

      if (DialogResult.OK != saveFileDialog.ShowDialog())
        return;

      if (saveFileDialog.FileName == null)
        return;

      // Creates the chosen file, or overwrites it if it already exists.
      System.IO.StreamWriter writer = System.IO.File.CreateText(saveFileDialog.FileName);

      try
      {
        writer.WriteLine("<ColibriQCJob>");

        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        while (jobs.Count > 0)
        {
          Selratia.QC.Model.QcData qcData = new Selratia.QC.Model.QcData(jobs[0]);
          qcData.SeparateMultiAngles = true;
          qcData.WriteXml(writer);
          jobs.RemoveAt(0);
        }
        writer.WriteLine("</ColibriQCJob>");

        Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Information(saveFileDialog.FileName + " " + Literals.Instance.GetLiteral("CREATED_CXV"));
      }
      finally
      {
        writer.Close();
        this.Cursor = System.Windows.Forms.Cursors.Default;
      }
    }

    /// <summary>
    /// On the search tab, no selection means every result row. Otherwise each selected row handle
    /// is mapped to its data-source index, and handles with a negative index are skipped. On the
    /// browse tab, every item in the detail control's list that has a job is included.
    /// </summary>
    private IList<IJob> SelectedJobs
    {
      get
      {
        List<IJob> jobs = new List<IJob>();

        // use search result or browse?
        if (tabControlQCJobExplorer.SelectedTabPage == this.searchPage)
        {
          // noting selected=> use all jobs from search result
          int[] ra = this.gridViewJobs.GetSelectedRows();
          if (ra.Length == 0)
          {
            foreach (JobSearchDS.SearchResultRow result in this.searchItemList.GetJobSearchDS().SearchResult.Rows)
            {
              jobs.Add(ColibriBusinessObjectFactory.GetJob(result.Folder_OID));
            }
          }
          else
          {
            foreach (int rowHandle in ra)
            {
              int listSourceRowIndex = this.gridViewJobs.GetDataSourceRowIndex(rowHandle);
              if (listSourceRowIndex >= 0)
              {
                JobSearchDS.SearchResultRow result = this.searchItemList.GetJobSearchDS().SearchResult[listSourceRowIndex];
                jobs.Add(ColibriBusinessObjectFactory.GetJob(result.Folder_OID));
              }
            }
          }
        }
        else
        {
          // use selected browser items
          IExplorerNode node = this.explorerTreeControl.GetSelectedNode();
          if (node == null)
            return jobs;
          IDetailControl detail = node.GetDetailControl();
          if (detail == null)
            return jobs;
          foreach (IFolder folder in detail.ItemList)
          {
            IJob job = ColibriBusinessObjectFactory.GetJobIfExists(folder.OID);
            if (job != null)
            {
              jobs.Add(job);
            }
          }
        }
        return jobs;
      }
    }

		/// <summary>
		/// Opens the report window non-modally; its button is hidden in the constructor.
		/// </summary>
		private void simpleButtonReport_Click(object sender, EventArgs e)
		{
			new Selratia.QC.QCReport.QCReportMainForm().Show();
		}

    /// <summary>
    /// Explicit IItemSelector implementation that shows the form modally through the base class.
    /// </summary>
    DialogResult IItemSelector.ShowDialog()
    {
      return base.ShowDialog();
    }
	}
}
