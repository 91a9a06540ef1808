/*
 * Shows a list of folders as job rows in a DevExpress grid and gives them a right-click menu to
 * rename, delete, copy, open and duplicate the selected job. Callers fill the grid through SetData
 * or Clear, and each of these replaces the data source with a new List<IFolder>. The menu handlers
 * and the selection properties cast that data source back to a list and turn grid row handles into
 * list indexes with GetDataSourceRowIndex. Menu buttons are created once in the constructor from
 * the current user's permissions, and their enabled states are worked out again on each right
 * click. Changes go through the job business objects (Save, Delete, Clone), and then the grid is
 * refreshed in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Claims;
using C5.Windows.Utils;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Factory;
using Selratia.Ui.Message.Windows;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System.ComponentModel;
using DevExpress.LookAndFeel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Permissions;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.Controls.UI
{
    /// <summary>
    /// Setting ReadOnly disables the whole control, including its grid and popup menu.
    /// </summary>
    public class JobGrid : XtraUserControl, INavigationBarControl, IReadOnly
    {
        private bool readOnly;
        /// <summary>
        /// The menu buttons are kept as fields so that gridControlJob_MouseDown can reset their
        /// Enabled state for each selected job before the menu opens.
        /// </summary>
        private BarButtonItem renameButton;
        private BarButtonItem deleteButton;
        private BarButtonItem copyButton;
        private BarButtonItem openButton;
        private BarButtonItem duplicateButton;
        /// <summary>
        /// Owns the bar manager and popup menu created in InitializeComponent; Dispose releases it.
        /// </summary>
        private IContainer components;
        private GridControl gridControlJob;
        private GridView gridViewJob;
        private GridColumn colorPreview;
        private GridColumn name;
        private GridColumn modifiedDate;
        private GridColumn userName;
        private GridColumn passed;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu popupMenu;
        private GridColumn idColumn;
        private GridColumn status;

        public JobGrid()
        {
            this.InitializeComponent();

            // When ServiceLocator.ObjectFactory is null, no popup buttons are created, so the menu
            // stays empty and the button fields stay null.
            if (ServiceLocator.ObjectFactory != null)
            {
                // These starting enabled states use the template permissions; a right click works
                // them out again from the selected job.
                this.renameButton = this.AddPopupMenu("RENAME", new ItemClickEventHandler(this.rename_ItemPress), Permission.QcTemplateW);
                this.deleteButton = this.AddPopupMenu("DELETE", new ItemClickEventHandler(this.delete_ItemPress), Permission.QcTemplateW);
                this.copyButton = this.AddPopupMenu("COPY", new ItemClickEventHandler(this.copy_ItemPress), Permission.QcTemplateR);
                var usState = ServiceLocator.ObjectFactory.Create<IUserState>();
                // OPEN is enabled when the user has either the template write permission or the
                // template read permission, so this call passes the combined bool directly.
                this.openButton = this.AddPopupMenu("OPEN", new ItemClickEventHandler(this.edit_ItemPress), ClaimsPrincipalExtensions.HasColibriPermission(usState.Principal, Permission.QcTemplateW) || ClaimsPrincipalExtensions.HasColibriPermission(usState.Principal, Permission.QcTemplateR));
                this.duplicateButton = this.AddPopupMenu("DUPLICATE", new ItemClickEventHandler(this.duplicate_ItemPress), Permission.QcTemplateW);
            }
            // The handler is attached after InitializeComponent because gridViewJob does not exist
            // until that call has run.
            this.gridViewJob.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
        }

        /// <summary>
        /// Hides the passed column; every other column stays as InitializeComponent set it.
        /// </summary>
        public void SetTemplateGrid()
        {
            this.passed.Visible = false;
        }

        [DefaultValue(null)]
        [Browsable(false)]
        [Category("JobGrid")]
        public GridView GridView
        {
            get
            {
                return this.gridViewJob;
            }
        }

        /// <summary>
        /// Gets the user state again on each call and turns the single permission into the enabled
        /// flag for the bool overload.
        /// </summary>
        private BarButtonItem AddPopupMenu(string name, ItemClickEventHandler handler, Permission permissionRole)
        {
            var usState = ServiceLocator.ObjectFactory.Create<IUserState>();
            return this.AddPopupMenu(name, handler, ClaimsPrincipalExtensions.HasColibriPermission(usState.Principal, permissionRole));
        }

        /// <summary>
        /// The caption is the localized literal for the key, while Name keeps the raw key. The item
        /// is registered with barManager and then added to popupMenu so that it appears in the
        /// menu.
        /// </summary>
        private BarButtonItem AddPopupMenu(string name, ItemClickEventHandler handler, bool enabled)
        {
            var buttonItem = new BarButtonItem(this.barManager, Selratia.Localization.Abstractions.Literals.Instance.GetLiteral(name)) { Name = name, Enabled = enabled };
            buttonItem.ItemPress += handler;
            this.barManager.Items.Add(buttonItem);
            this.popupMenu.AddItem(buttonItem);
            return buttonItem;
        }


        /// <summary>
        /// Only the colorPreview and passed cells are drawn by the helper; all other cells are
        /// drawn the default way.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == this.colorPreview)
            {
                C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
            }
            if (e.Column == this.passed)
            {
                C5.Windows.Utils.DevExpressHelperWin.DrawPassedInfo(e);
            }
        }

        /// <summary>
        /// Assigns an empty list rather than null, so the handlers that cast DataSource to
        /// List&lt;IFolder&gt; still find a list.
        /// </summary>
        public void Clear()
        {
            this.gridControlJob.DataSource = new List<IFolder>();

        }

        /// <summary>
        /// Consumes the enumerator from its current position into a new list. An element that is
        /// not an IFolder throws InvalidCastException before the data source is replaced.
        /// </summary>
        public void SetData(IEnumerator en)
        {
            List<IFolder> list = new List<IFolder>();
            while (en.MoveNext())
            {
                list.Add((IFolder)en.Current);
            }
            this.gridControlJob.DataSource = list;
        }

        [Category("JobGrid")]
        [DefaultValue(null)]
        public IJob SelectedJob
        {
            // Walks the selected row handles and skips any handle that maps to int.MinValue,
            // meaning it has no data row. The first real row's job is fetched again by OID, so
            // each read returns a freshly loaded object; with no selection it returns null.
            get
            {
                foreach (int selectedRow in this.gridViewJob.GetSelectedRows())
                {
                    int j = this.gridViewJob.GetDataSourceRowIndex(selectedRow);
                    if (j != int.MinValue)
                    {
                        return ColibriBusinessObjectFactory.GetJob(((IList<IFolder>)this.gridViewJob.DataSource)[j].OID);
                    }
                }
                return null;
            }
            // Searches the list in order for a matching OID and focuses the row handle for that
            // list index. With no match, or with no data source, the focus does not change.
            set
            {
                if (this.gridViewJob.DataSource != null)
                {
                    IList<IFolder> list = (IList<IFolder>)this.gridViewJob.DataSource;
                    int i = 0;
                    foreach (IFolder folder in list)
                    {
                        if (folder.OID == value.OID)
                        {
                            this.gridViewJob.FocusedRowHandle = this.gridViewJob.GetRowHandle(i);
                            return;
                        }
                        i++;
                    }
                }
            }
        }
        [Category("JobGrid")]
        [DefaultValue(0)]
        public int SelectedIndex
        {
            // The loop returns on its first pass, giving the data-source index of the first
            // selected row. With no selection it returns 0, the same value as a selected first
            // row.
            get
            {
                int[] selectedRows = this.gridViewJob.GetSelectedRows();
                for (int i = 0; i < selectedRows.Length; i++)
                {
                    int j = selectedRows[i];
                    return this.gridViewJob.GetDataSourceRowIndex(j);
                }
                return 0;
            }
            // Only the upper bound is checked: with three rows, a value of 3 is ignored and 2
            // focuses the last row.
            set
            {
                if (this.gridViewJob.DataSource != null && value < ((IList<IFolder>)this.gridViewJob.DataSource).Count)
                {
                    this.gridViewJob.FocusedRowHandle = this.gridViewJob.GetRowHandle(value);
                }
            }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        [Category("JobGrid")]
        public GridControl Grid
        {
            get
            {
                return this.gridControlJob;
            }
        }

        /// <summary>
        /// The menu opens only for a right click while a job is selected. Templates are gated by
        /// the template read/write permissions, and other jobs by the job view, edit, delete, QC
        /// and clone permissions.
        /// </summary>
        private void gridControlJob_MouseDown(object sender, MouseEventArgs e)
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            ClaimsPrincipal principal = userState.Principal;
            if (e.Button.Equals(MouseButtons.Right) && this.SelectedJob != null)
            {
                if (this.SelectedJob.IsTemplate)
                {
                    this.renameButton .Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.QcTemplateW);
                    this.deleteButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.QcTemplateW); 
                    this.copyButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.QcTemplateR);
                    this.openButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.QcTemplateW) || ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.QcTemplateR);
                    this.duplicateButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.QcTemplateW);
                }
                else
                {
                    // For a regular job, OPEN is enabled by any one of edit, view or QC, and
                    // DUPLICATE by the clone permission.
                    this.renameButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.JobEdit);
                    this.deleteButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.JobDelete);
                    this.copyButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.JobView);
                    this.openButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.JobEdit) || ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.JobView) || ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.JobQc);
                    this.duplicateButton.Enabled = ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.CloneQcJob);

                }

                // Control.MousePosition is in screen coordinates, which places the menu at the
                // cursor.
                this.popupMenu.ShowPopup(this.barManager, Control.MousePosition);
            }
        }

        /// <summary>
        /// Renames through a modal dialog. The job is saved only when the dialog returns a non-null
        /// name that differs from the current one, and UpdateData then reloads the selected rows so
        /// the grid shows the new name.
        /// </summary>
        private void rename_ItemPress(object sender, ItemClickEventArgs e)
        {
            JobImpl selectedJob = (JobImpl)this.SelectedJob;
            if (selectedJob == null)
            {
                return;
            }
            NameEditForm nameEditForm = new NameEditForm((ResultDS)selectedJob.ResultBO, selectedJob.Name, selectedJob.OID);
            nameEditForm.ShowDialog(this.FindForm());
            if (nameEditForm.NewName != null && nameEditForm.NewName != selectedJob.Name)
            {
                selectedJob.Name = nameEditForm.NewName;
                selectedJob.Save();
                this.UpdateData();
            }
            // The dialog is disposed only after its NewName has been read.
            nameEditForm.Dispose();
        }

        /// <summary>
        /// A single confirmation covers all selected rows; an empty selection or any answer other
        /// than Yes deletes nothing.
        /// </summary>
        private void delete_ItemPress(object sender, ItemClickEventArgs e)
        {
            int[] selectedRows = this.gridViewJob.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                return;
            }
            DialogResult dialogResult = MessageBoxHelper.Instance.YesNoQuestion("LOOSE_DATA");
            if (dialogResult != DialogResult.Yes)
            {
                return;
            }
            // Every selected handle is mapped to its folder before any row is removed, so earlier
            // removals cannot shift the rows that later handles stand for.
            List<IFolder> selectedFolders = selectedRows.Select(num => ((List<IFolder>)this.gridViewJob.DataSource)[this.gridViewJob.GetDataSourceRowIndex(num)]).ToList();
            foreach (IFolder selectedFolder in selectedFolders)
            {
                // Each folder is reloaded as a job by OID; a folder with no job behind it is
                // skipped and stays in the list.
                IJob job = ColibriBusinessObjectFactory.GetJob(selectedFolder.OID);
                if (job != null)
                {
                    job.Delete();
                    foreach (IFolder folder in (List<IFolder>)this.gridViewJob.DataSource)
                    {
                        if (folder.OID == job.OID)
                        {
                            ((List<IFolder>)this.gridViewJob.DataSource).Remove(folder);
                            // The break stops the foreach right after Remove; continuing to
                            // enumerate the list after changing it would throw.
                            break;
                        }
                    }
                    // The view is refreshed after each deletion, so rows disappear one at a time.
                    this.gridViewJob.RefreshData();
                }
            }
        }

        /// <summary>
        /// Exports the single selected job to compressed XML and puts it on the clipboard as text.
        /// A fixed marker chosen by IsTemplate comes first, followed by '|'. With copy set to true,
        /// the data stays on the clipboard after the application exits.
        /// </summary>
        private void copy_ItemPress(object sender, ItemClickEventArgs e)
        {
            JobImpl selectedJob = (JobImpl)this.SelectedJob;
            if (selectedJob == null)
            {
                return;
            }
            var exportQc = new ExportQCJob();
            exportQc.AddJob(selectedJob, false);
            if (selectedJob.IsTemplate)
            {
                Clipboard.SetDataObject("{A256EC8A-55D2-4734-A945-95449DE7195C}|" + exportQc.CompressedXml, true);
            }
            else
            {
                Clipboard.SetDataObject("{94A0501C-74FA-4653-9084-8816E6542BAF}|" + exportQc.CompressedXml, true);
            }
        }

        /// <summary>
        /// Clones the selected job and saves the copy in the same parent folder. For "Job A" the
        /// new name is the COPY_OF literal, a space, then "Job A". Folder access is taken from the
        /// parent before the first Save.
        /// </summary>
        private void duplicate_ItemPress(object sender, ItemClickEventArgs e)
        {
            JobImpl selectedJob = (JobImpl)this.SelectedJob;
            if (selectedJob == null)
            {
                return;
            }
            IJob newJob = selectedJob.Clone();
            newJob.Name = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("COPY_OF") + " " + selectedJob.Name;
            newJob.ParentFolder_OID = selectedJob.ParentFolder.OID;
            newJob.AddFolderAccessFromParentFolder();
            newJob.Save();
            ((List<IFolder>)this.gridViewJob.DataSource).Add(newJob);
            this.gridViewJob.RefreshData();
        }

        /// <summary>
        /// Opens the selected job in a new editor instance from the factory; nothing in the grid is
        /// refreshed afterwards.
        /// </summary>
        private void edit_ItemPress(object sender, ItemClickEventArgs e)
        {
            JobImpl selectedJob = (JobImpl)this.SelectedJob;
            if (selectedJob == null)
            {
                return;
            }
            IBOEditor iboeditor = SelratiaInstanceFactory.CreateInstanceQCMainForm();
            iboeditor.BO = selectedJob;
            iboeditor.MyShow();
        }
        /// <summary>
        /// Reloads only the selected rows. Each row's folder is cast to FolderImpl, reloaded from
        /// storage and repainted by handle, while unselected rows keep their cached values.
        /// </summary>
        public void UpdateData()
        {
            int[] selectedRows = this.gridViewJob.GetSelectedRows();
            for (int i = 0; i < selectedRows.Length; i++)
            {
                int dataSourceRowIndex = this.gridViewJob.GetDataSourceRowIndex(selectedRows[i]);
                ((FolderImpl)((List<IFolder>)this.gridViewJob.DataSource)[dataSourceRowIndex]).Reload();
                this.gridViewJob.RefreshRow(selectedRows[i]);
            }
        }

        public void UpdateVisibility()
        {
        }

        /// <summary>
        /// Hidden from designer serialization so the form designer does not write it out.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return this.readOnly;
            }
            set
            {
                this.Enabled = !value;
                this.readOnly = value;
            }
        }

        /// <summary>
        /// Runs only when the data source is a List&lt;IFolder&gt;. Every listed folder takes its
        /// access from its parent folder again and is saved, one save per row.
        /// </summary>
        public void UpdateFolderAccess()
        {
            if (this.gridViewJob.DataSource is List<IFolder>)
            {
                foreach (IFolder folder in (List<IFolder>)this.gridViewJob.DataSource)
                {
                    folder.AddFolderAccessFromParentFolder();
                    folder.Save();
                }
            }
        }

        [Category("JobGrid")]
        [DefaultValue(null)]
        public IList<Control> VisibilityControlledControls
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the navigation bar the control itself.
        /// </summary>
        [Category("JobGrid")]
        [DefaultValue(null)]
        public UserControl UserControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Releases the components container, which holds barManager and popupMenu, and then the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid, its columns and the bar manager. Each column binds to the item property
        /// named in its FieldName, the view is not editable, and MouseDown is wired here to open
        /// the popup menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobGrid));
            this.gridControlJob = new DevExpress.XtraGrid.GridControl();
            this.gridViewJob = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.passed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
            this.name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.idColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.modifiedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.userName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.status = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlJob)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJob)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlJob
            // 
            resources.ApplyResources(this.gridControlJob, "gridControlJob");
            // 
            // gridControlJob.EmbeddedNavigator
            // 
            this.gridControlJob.EmbeddedNavigator.Name = "";
            this.gridControlJob.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.gridControlJob.LookAndFeel.UseDefaultLookAndFeel = true;
            this.gridControlJob.MainView = this.gridViewJob;
            this.gridControlJob.Name = "gridControlJob";
            this.gridControlJob.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewJob});
            this.gridControlJob.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridControlJob_MouseDown);
            // 
            // gridViewJob
            // 
            this.gridViewJob.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.passed,
            this.colorPreview,
            this.name,
            this.idColumn,
            this.modifiedDate,
            this.userName,
            this.status});
            this.gridViewJob.GridControl = this.gridControlJob;
            this.gridViewJob.Name = "gridViewJob";
            this.gridViewJob.OptionsBehavior.Editable = false;
            this.gridViewJob.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewJob.OptionsView.ShowGroupPanel = false;
            // 
            // passed
            // 
            resources.ApplyResources(this.passed, "passed");
            this.passed.FieldName = "PassedInfo";
            this.passed.Name = "passed";
            this.passed.OptionsColumn.AllowEdit = false;
            this.passed.OptionsColumn.AllowFocus = false;
            this.passed.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.passed.OptionsColumn.AllowIncrementalSearch = false;
            this.passed.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.passed.OptionsColumn.AllowMove = false;
            this.passed.OptionsColumn.AllowSize = false;
            this.passed.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.passed.OptionsColumn.FixedWidth = true;
            this.passed.OptionsColumn.ReadOnly = true;
            this.passed.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colorPreview
            // 
            resources.ApplyResources(this.colorPreview, "colorPreview");
            this.colorPreview.FieldName = "ColorPreview";
            this.colorPreview.Name = "colorPreview";
            this.colorPreview.OptionsColumn.AllowEdit = false;
            this.colorPreview.OptionsColumn.AllowFocus = false;
            this.colorPreview.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colorPreview.OptionsColumn.AllowIncrementalSearch = false;
            this.colorPreview.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.colorPreview.OptionsColumn.AllowMove = false;
            this.colorPreview.OptionsColumn.AllowSize = false;
            this.colorPreview.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colorPreview.OptionsColumn.FixedWidth = true;
            this.colorPreview.OptionsColumn.ReadOnly = true;
            this.colorPreview.OptionsColumn.ShowCaption = false;
            this.colorPreview.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // name
            // 
            resources.ApplyResources(this.name, "name");
            this.name.FieldName = "Name";
            this.name.Name = "name";
            this.name.OptionsColumn.AllowEdit = false;
            this.name.OptionsColumn.AllowFocus = false;
            this.name.OptionsColumn.ReadOnly = true;
            // 
            // idColumn
            // 
            resources.ApplyResources(this.idColumn, "idColumn");
            this.idColumn.FieldName = "ID";
            this.idColumn.Name = "idColumn";
            this.idColumn.OptionsColumn.AllowEdit = false;
            this.idColumn.OptionsColumn.AllowFocus = false;
            this.idColumn.OptionsColumn.ReadOnly = true;
            // 
            // modifiedDate
            // 
            resources.ApplyResources(this.modifiedDate, "modifiedDate");
            this.modifiedDate.FieldName = "ModifiedAsString";
            this.modifiedDate.Name = "modifiedDate";
            this.modifiedDate.OptionsColumn.AllowEdit = false;
            this.modifiedDate.OptionsColumn.AllowFocus = false;
            this.modifiedDate.OptionsColumn.ReadOnly = true;
            // 
            // userName
            // 
            resources.ApplyResources(this.userName, "userName");
            this.userName.FieldName = "UserName";
            this.userName.Name = "userName";
            this.userName.OptionsColumn.AllowEdit = false;
            this.userName.OptionsColumn.AllowFocus = false;
            this.userName.OptionsColumn.ReadOnly = true;
            // 
            // status
            // 
            resources.ApplyResources(this.status, "status");
            this.status.FieldName = "StatusInfo";
            this.status.Name = "status";
            this.status.OptionsColumn.AllowEdit = false;
            this.status.OptionsColumn.AllowFocus = false;
            this.status.OptionsColumn.ReadOnly = true;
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
            // popupMenu
            // 
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // JobGrid
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.gridControlJob);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "JobGrid";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.gridControlJob)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewJob)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
