/*
 * Shows a list of jobs in a DevExpress grid, with "Samples" and "Standards" detail levels under
 * each job, and a right-click menu for renaming, deleting, copying, opening and cloning jobs.
 * SetData fills the shared jobs list and binds it as the grid's data source. Every column is
 * unbound and read-only, so the CustomUnboundColumnData handlers supply each cell value by
 * indexing the bound list. The menu handlers act on the selected rows through the same list. They
 * then refresh the affected rows, reload them, or add and remove items.
 */
using C5.Windows.Utils;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Controls.UI;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Localization;
using Selratia.Factory;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui;
using Selratia.Ui.Message.Windows;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Claims;
using System.Windows.Forms;
using DataGridView=System.Windows.Forms.DataGridView;

namespace Selratia.DataBrowser.Explorer.DataView;

public class JobListControl : XtraUserControl
{
    private const string ColorPreview = "ColorPreview";
    private const string JobPassed = "JOB_PASSED";
    private const string JobName = "JOB_NAME";
    private const string JobId = "JOB_ID";
    private const string JobModified = "JOB_MODIFIED";
    private const string JobUser = "JOB_USER";
    private const string JobStatus = "JOB_STATUS";
    private const string SampleName = "SAMPLE_NAME";
    /// <summary>
    /// Backing list for the master view; SetData binds it as the data source, and
    /// gridView1_RowCellStyle indexes it directly, so both assume it is the list currently bound to
    /// the grid.
    /// </summary>
    private readonly JobRelationList jobs = [];

    public JobListControl()
    {
        InitializeComponent();
        InitJobGridViewColumns();
        // Claims may be null when no object factory is registered; the COPY, OPEN and CLONE items
        // are then not added at all, while RENAME and DELETE are added disabled by their own
        // overload.
        var claims = ServiceLocator.ObjectFactory?.Create<IUserState>().Principal;
        
        // Items appear in the popup in the order they are added here: RENAME, DELETE, COPY, OPEN,
        // CLONE.
        AddPopupMenu("RENAME", rename_ItemPress, Permissions.Permission.JobEdit);
        AddPopupMenu("DELETE", delete_ItemPress, Permissions.Permission.JobDelete);
        if (claims != null)
        {
            // COPY needs both JobView and CopyQcJob; OPEN needs any one of JobEdit, JobView or
            // JobQc.
            AddPopupMenu("COPY", copy_ItemPress, claims.HasColibriPermission(Permissions.Permission.JobView) && claims.HasColibriPermission(Permissions.Permission.CopyQcJob));
            AddPopupMenu("OPEN", edit_ItemPress, claims.HasColibriPermission(Permissions.Permission.JobEdit) || claims.HasColibriPermission(Permissions.Permission.JobView) || claims.HasColibriPermission(Permissions.Permission.JobQc));
            AddPopupMenu("CLONE", clone_ItemPress, claims.HasColibriPermission(Permissions.Permission.CloneQcJob));
        }

        // Right-clicks on the master view open the popup menu; see JobListControl_MouseDown.
        gridView1.MouseDown += JobListControl_MouseDown;
    }


    public GridView GridView => gridView1;

    public GridControl Grid => gridControl1;

    /// <summary>
    /// Wires the value, drawing and style handlers, then adds the columns; gridView3 reuses the
    /// gridView2 handlers because both detail levels list ISample items.
    /// </summary>
    private void InitJobGridViewColumns()
    {
        gridView1.CustomDrawCell += gridView1_CustomDrawCell;
        gridView1.CustomUnboundColumnData += gridView1_CustomUnboundColumnData;
        gridView1.RowCellStyle += gridView1_RowCellStyle;

        gridView2.CustomDrawCell += gridView2_CustomDrawCell;
        gridView2.CustomUnboundColumnData += gridView2_CustomUnboundColumnData;
        gridView2.RowCellStyle += gridView2_RowCellStyle;

        gridView3.CustomDrawCell += gridView2_CustomDrawCell;
        gridView3.CustomUnboundColumnData += gridView2_CustomUnboundColumnData;
        gridView3.RowCellStyle += gridView2_RowCellStyle;

        // The pre-increment makes visible indexes start at 1, e.g. JOB_PASSED is 1 and JOB_STATUS
        // is 7; index is reset to 0 before each detail view.
        var index = 0;
        gridView1.Columns.Add(new JobGridColumn(JobPassed, ++index, JobPassed));
        gridView1.Columns.Add(new JobGridColumn(ColorPreview, ++index, ColorPreview));

        gridView1.Columns.Add(new JobGridColumn(JobName, ++index, JobName));
        gridView1.Columns.Add(new JobGridColumn(JobId, ++index, JobId));

        gridView1.Columns.Add(new JobGridColumn(JobModified, ++index, JobModified));
        gridView1.Columns.Add(new JobGridColumn(JobUser, ++index, JobUser));
        gridView1.Columns.Add(new JobGridColumn(JobStatus, ++index, JobStatus));

        index = 0;
        gridView2.ViewCaption = Literals.Instance.GetLiteral("SAMPLES");
        gridView2.Columns.Add(new JobGridColumn(ColorPreview, ++index, ColorPreview) );
        gridView2.Columns.Add(new JobGridColumn(SampleName, ++index, SampleName));

        index = 0;
        gridView3.ViewCaption = CustomizedLiterals.Standards;
        gridView3.Columns.Add(new JobGridColumn(ColorPreview, ++index, ColorPreview));
        gridView3.Columns.Add(new JobGridColumn(SampleName, ++index, SampleName));
    }

    /// <summary>
    /// Only the color preview column is drawn by the helper; all other cells use default drawing.
    /// </summary>
    private static void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        if (e.Column.FieldName == ColorPreview)
        {
            DevExpressHelperWin.DrawColorPreview(e);
        }
    }

    /// <summary>
    /// Paints the JOB_PASSED cell with the job's passed color, rebuilt from its A, R, G and B
    /// components.
    /// </summary>
    private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
        if (e.Column.FieldName == JobPassed)
        {
            // The row handle is mapped to the data source index, so the lookup still matches the
            // right job after sorting or filtering.
            var job = jobs[gridView1.GetDataSourceRowIndex(e.RowHandle)];
            e.Appearance.BackColor =
                Color.FromArgb(job.PassedAttribute.Color.A, job.PassedAttribute.Color.R, job.PassedAttribute.Color.G,
                               job.PassedAttribute.Color.B);
        }
    }

    /// <summary>
    /// Supplies sample name and color preview values for both detail views; the sender is the
    /// detail view, whose DataSource is the sample list of one job.
    /// </summary>
    private static void gridView2_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
        if (e.IsGetData)
        {
            var fieldname = e.Column.FieldName;
            try
            {
                // A failed cast or an out-of-range index ends in the catch block, which writes the
                // exception to the console and shows "#" in the cell.
                var list = (IList<ISample>)((GridView)sender).DataSource;
                var sample = list[e.ListSourceRowIndex];
                if (fieldname == SampleName)
                {
                    e.Value = sample.Name;
                }
                else if (fieldname == ColorPreview)
                {
                    e.Value = sample.ColorPreview;
                }
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex.ToString());
                e.Value = "#";
            }
        }
    }

    private static void gridView2_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        if (e.Column.FieldName == ColorPreview)
        {
            DevExpressHelperWin.DrawColorPreview(e);
        }
    }

    private static void gridView2_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
    }

    /// <summary>
    /// Fills master-row cells from the IJob at the list source index; any exception while reading a
    /// job shows "#" instead of a value.
    /// </summary>
    private static void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
        if (e.IsGetData)
        {
            try
            {
                var fieldname = e.Column.FieldName;
                var view = (GridView)sender;
                var list = (IList<IJob>)view.DataSource;

                var job = list[e.ListSourceRowIndex]; ;
                if (fieldname == JobName)
                {
                    e.Value = job.Name;
                }
                if (fieldname == JobId)
                {
                    e.Value = job.ID;
                }
                if (fieldname == JobUser)
                {
                    e.Value = job.UserName;
                }
                if (fieldname == JobModified)
                {
                    e.Value = job.ModifiedAsString;
                }
                // JOB_NAME, JOB_ID, JOB_USER and JOB_MODIFIED are set by the separate ifs above;
                // they then fall through this chain without matching, so their values stay.
                if (fieldname == JobStatus)
                {
                    e.Value = job.Status.ToString();
                }
                else if (fieldname == JobPassed)
                {
                    e.Value = job.PassedAttribute.ToString();
                }
                else if (fieldname == ColorPreview)
                {
                    e.Value = job.ColorPreview;
                }
            }
            catch (Exception)
            {
                e.Value = "#";
            }
        }
    }

    /// <summary>
    /// Empties the backing list in place; the grid stays bound to the same list object.
    /// </summary>
    public void Clear()
    {
        jobs.Clear();
    }

    /// <summary>
    /// Refills the list from a non-generic enumerator; each element must be an IJob, or the cast
    /// throws. The same list instance is rebound each time.
    /// </summary>
    public void SetData(IEnumerator en)
    {
        jobs.Clear();

        while (en.MoveNext())
        {
            jobs.Add((IJob)en.Current);
        }
        Grid.DataSource = jobs;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IJob SelectedJob
    {
        // Returns the job of the first selected row, or null when no row is selected.
        get
        {
            var indexes = gridView1.GetSelectedRows();
            foreach (var handle in indexes)
            {
                var rowIndex = gridView1.GetDataSourceRowIndex(handle);
                var list = (IList<IJob>)gridView1.DataSource;
                return list[rowIndex];

            }
            return null;
        }
        // Finds the job by OID rather than by reference, so a reloaded copy of the same job still
        // matches; if none matches, the focus stays unchanged.
        set
        {
            //find rownum in list
            var joblist = (IList<IJob>)gridView1.DataSource;
            var i = 0;
            foreach (var job in joblist)
            {
                if (job.OID == value.OID)
                {
                    gridView1.FocusedRowHandle = gridView1.GetRowHandle(i);
                    return;
                }
                i++;
            }
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int  SelectedIndex
    {
        // Returns the data source index of the first selected row; when nothing is selected it
        // returns 0, the same as the first row.
        get
        {
            var indexes = gridView1.GetSelectedRows();
            foreach (var handle in indexes)
            {
                var rowIndex = gridView1.GetDataSourceRowIndex(handle);
                return rowIndex;
            }
            return 0;
        }
        set
        {
            var list = (IList<IJob>)gridView1.DataSource;
            // Values at or above the list count are ignored, leaving the focused row as it was.
            if (value < list.Count)
            {
                gridView1.FocusedRowHandle = gridView1.GetRowHandle(value);
            }

        }
    }

    /// <summary>
    /// Resolves the current principal on each call; with no factory or no principal the item is
    /// added disabled.
    /// </summary>
    private void AddPopupMenu(string name, ItemClickEventHandler handler, Permissions.Permission permission)
    {
        var claims = ServiceLocator.ObjectFactory?.Create<IUserState>().Principal;
        AddPopupMenu(name, handler, claims != null && claims.HasColibriPermission(permission));
    }

    private void AddPopupMenu(string name, ItemClickEventHandler handler, bool enabled)
    {
        // The literal key doubles as the item's Name, while its caption is the localized text.
        var button = new BarButtonItem(barManager1, Literals.Instance.GetLiteral(name))
        {
            Name = name
        };
        button.ItemPress += handler;
        button.Enabled = enabled;

        popupMenu1.AddItem(button);
    }

    /// <summary>
    /// Renames through a dialog; the job is saved and reloaded only when the dialog returns a
    /// non-null name that differs from the current one.
    /// </summary>
    private void rename_ItemPress(object sender, ItemClickEventArgs e)
    {
        var job = (JobImpl)SelectedJob;
        if (job == null) return;

        // The dialog gets the job's result object, current name and OID.
        var dlg = new NameEditForm((ResultDS)job.ResultBO, job.Name, job.OID);

        dlg.ShowDialog(FindForm());

        if (dlg.NewName != null && dlg.NewName != job.Name)
        {
            job.Name = dlg.NewName;
            job.Save();

            UpdateData();
        }

        // The dialog is disposed here because ShowDialog does not dispose it.
        dlg.Dispose();
    }

    /// <summary>
    /// Deletes every selected job after a yes/no confirmation; each job is deleted through its own
    /// Delete, then removed from the bound list, and the view is refreshed.
    /// </summary>
    private void delete_ItemPress(object sender, ItemClickEventArgs e)
    {
        var inxies = gridView1.GetSelectedRows();
        if (inxies.Length == 0)
        {
            return;
        }

        var res = MessageBoxHelper.Instance.YesNoQuestion("LOOSE_DATA");
        if (res == DialogResult.Yes)
        {
            foreach (var handle in inxies)
            {
                var rowIndex = gridView1.GetDataSourceRowIndex(handle);
                var list = (IList<IJob>)gridView1.DataSource;
                // The index is checked against the current count because earlier removals in this
                // loop shrink the list.
                if (rowIndex < list.Count)
                {
                    var job = list[rowIndex];
                    if (job != null)
                    {
                        job.Delete();
                        list.Remove(job);
                        gridView1.RefreshData();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the job on the clipboard as compressed export XML behind a marker prefix and "|"; the
    /// marker tells templates apart from ordinary jobs.
    /// </summary>
    private void copy_ItemPress(object sender, ItemClickEventArgs e)
    {
        var job = (JobImpl)SelectedJob;
        if (job == null) return;

        var exportQcJob = new ExportQCJob();
        exportQcJob.AddJob(job, false);

        if (job.IsTemplate)
        {
            // Passing true keeps the clipboard data available after the application exits.
            Clipboard.SetDataObject(
                                    "{A256EC8A-55D2-4734-A945-95449DE7195C}|" +
                                    exportQcJob.CompressedXml, true);
        }
        else
        {
            Clipboard.SetDataObject(
                                    "{94A0501C-74FA-4653-9084-8816E6542BAF}|" +
                                    exportQcJob.CompressedXml, true);
        }
    }

    /// <summary>
    /// Clones the selected job as "COPY_OF" plus the original name, in the same parent folder and
    /// with that folder's access rights. It saves the clone and adds it to the grid, then opens it
    /// for editing if the user holds JobEdit.
    /// </summary>
    private void clone_ItemPress(object sender, ItemClickEventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        var job = (JobImpl)SelectedJob;
        if (job != null)
        {
            var clonedJob = job.Clone();
            clonedJob.Name = Literals.Instance.GetLiteral("COPY_OF") + " " + job.Name;
            // The folder OID must be set before AddFolderAccessFromParentFolder so that access is
            // taken from the right folder.
            clonedJob.ParentFolder_OID = job.ParentFolder.OID;
            clonedJob.AddFolderAccessFromParentFolder();
            clonedJob.Save();
            ((IList<IJob>)gridView1.DataSource).Add(clonedJob);
            var claims = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            gridView1.RefreshData();
            if (claims.HasColibriPermission(Permissions.Permission.JobEdit))
            {
                try
                {
                    var f = SelratiaInstanceFactory.CreateInstanceQCMainForm();
                    f.BO = clonedJob;
                    // In the IsColibri application type the form is only made visible; elsewhere
                    // it is shown through MyShow.
                    if (ServiceLocator.ObjectFactory.Create<IAppType>().IsColibri)
                    {
                        ((Form)f).Visible = true;
                    }
                    else
                    {
                        f.MyShow();
                    }
                }
                catch (Exception ex)
                {
                    // Failures while opening the editor are reported as fatal errors; the clone is
                    // already saved and listed by then.
                    MessageBoxHelper.Instance.FatalError(ex);
                }
            }
        }
        Cursor = Cursors.Default;
    }

    /// <summary>
    /// Opens the selected job in the QC main form without any permission check of its own; the OPEN
    /// item is enabled only for JobEdit, JobView or JobQc.
    /// </summary>
    private void edit_ItemPress(object sender, ItemClickEventArgs e)
    {
        var job = (JobImpl)SelectedJob;
        if (job != null)
        {
            var f = SelratiaInstanceFactory.CreateInstanceQCMainForm();
            f.BO = job;
            f.MyShow();
        }
    }

    /// <summary>
    /// Reloads each selected job from its source and repaints only its row, e.g. after a rename.
    /// </summary>
    public void UpdateData()
    {
        var indexes = gridView1.GetSelectedRows();
        foreach (var handle in indexes)
        {
            var rowIndex = gridView1.GetDataSourceRowIndex(handle);
            var list = (IList<IJob>)gridView1.DataSource;
            var job = list[rowIndex];
            job.Reload();

            gridView1.RefreshRow(handle);
        }
    }

    private void JobListControl_MouseDown(object sender, MouseEventArgs e)
    {
        // The popup opens only when a job is already selected, at the screen cursor position.
        if (e.Button.Equals(MouseButtons.Right) && SelectedJob != null)
        {
            popupMenu1.ShowPopup(barManager1, MousePosition);
            return;
        }
    }

    #region Component Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var levelNode1 = new GridLevelNode();
        var levelNode2 = new GridLevelNode();
        gridView2 = new GridView();
        gridControl1 = new GridControl();
        gridView3 = new GridView();
        gridView1 = new GridView();
        popupMenu1 = new PopupMenu(components);
        barManager1 = new BarManager(components);
        bar3 = new Bar();
        barDockControlTop = new BarDockControl();
        barDockControlBottom = new BarDockControl();
        barDockControlLeft = new BarDockControl();
        barDockControlRight = new BarDockControl();
        ((ISupportInitialize)gridView2).BeginInit();
        ((ISupportInitialize)gridControl1).BeginInit();
        ((ISupportInitialize)gridView3).BeginInit();
        ((ISupportInitialize)gridView1).BeginInit();
        ((ISupportInitialize)popupMenu1).BeginInit();
        ((ISupportInitialize)barManager1).BeginInit();
        SuspendLayout();
        // 
        // gridView2
        // 
        gridView2.GridControl = gridControl1;
        gridView2.LevelIndent = 1;
        gridView2.Name = "gridView2";
        gridView2.OptionsView.ShowGroupPanel = false;
        gridView2.OptionsView.ShowIndicator = false;
        // 
        // gridControl1
        // 
        gridControl1.Dock = DockStyle.Fill;
        gridControl1.EmbeddedNavigator.Name = "";
        levelNode1.LevelTemplate = gridView2;
        levelNode1.RelationName = "Samples";
        levelNode2.LevelTemplate = gridView3;
        levelNode2.RelationName = "Standards";
        gridControl1.LevelTree.Nodes.AddRange([levelNode1, levelNode2]);
        gridControl1.Location = new Point(0, 0);
        gridControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
        gridControl1.LookAndFeel.UseDefaultLookAndFeel = true;
        gridControl1.MainView = gridView1;
        gridControl1.Name = "gridControl1";
        gridControl1.Size = new Size(494, 387);
        gridControl1.TabIndex = 0;
        gridControl1.ViewCollection.AddRange(new BaseView[] { gridView3, gridView1, gridView2 });
        // 
        // gridView3
        // 
        gridView3.DefaultRelationIndex = 1;
        gridView3.GridControl = gridControl1;
        gridView3.Name = "gridView3";
        gridView3.OptionsView.ShowGroupPanel = false;
        gridView3.OptionsView.ShowIndicator = false;
        // 
        // gridView1
        // 
        gridView1.GridControl = gridControl1;
        gridView1.LevelIndent = 0;
        gridView1.Name = "gridView1";
        gridView1.OptionsView.ShowGroupPanel = false;
        gridView1.OptionsView.ShowIndicator = false;
        // 
        // popupMenu1
        // 
        popupMenu1.Name = "popupMenu1";
        // 
        // barManager1
        // 
        barManager1.Bars.AddRange(new Bar[] { bar3 });
        barManager1.DockControls.Add(barDockControlTop);
        barManager1.DockControls.Add(barDockControlBottom);
        barManager1.DockControls.Add(barDockControlLeft);
        barManager1.DockControls.Add(barDockControlRight);
        barManager1.Form = this;
        barManager1.MaxItemId = 0;
        barManager1.StatusBar = bar3;
        // 
        // bar3
        // 
        bar3.BarName = "Custom 4";
        bar3.CanDockStyle = BarCanDockStyle.Bottom;
        bar3.DockCol = 0;
        bar3.DockRow = 0;
        bar3.DockStyle = BarDockStyle.Bottom;
        bar3.OptionsBar.AllowQuickCustomization = false;
        bar3.OptionsBar.DrawDragBorder = false;
        bar3.OptionsBar.UseWholeRow = true;
        bar3.Text = "Custom 4";
        bar3.Visible = false;
        // 
        // JobListControl
        // 
        Controls.Add(gridControl1);
        Controls.Add(barDockControlLeft);
        Controls.Add(barDockControlRight);
        Controls.Add(barDockControlBottom);
        Controls.Add(barDockControlTop);
        LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
        LookAndFeel.UseDefaultLookAndFeel = true;
        Name = "JobListControl";
        Size = new Size(494, 409);
        ((ISupportInitialize)gridView2).EndInit();
        ((ISupportInitialize)gridControl1).EndInit();
        ((ISupportInitialize)gridView3).EndInit();
        ((ISupportInitialize)gridView1).EndInit();
        ((ISupportInitialize)popupMenu1).EndInit();
        ((ISupportInitialize)barManager1).EndInit();
        ResumeLayout(false);
    }


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Disposes the popup menu and bar manager registered in components.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion
    /// <summary>
    /// Container owning the popup menu and bar manager.
    /// </summary>
    private IContainer components;
    private GridControl gridControl1;
    /// <summary>
    /// Detail view for the "Samples" relation.
    /// </summary>
    private GridView gridView2;
    /// <summary>
    /// Master view listing the jobs.
    /// </summary>
    private GridView gridView1;
    /// <summary>
    /// Detail view for the "Standards" relation.
    /// </summary>
    private GridView gridView3;
    private PopupMenu popupMenu1;
    private BarManager barManager1;
    private Bar bar3;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
}

/// <summary>
/// Read-only, unbound string grid column, whose values come only from the view's
/// CustomUnboundColumnData handler. Its caption is looked up as a literal, while the tooltip shows
/// the raw key.
/// </summary>
public class JobGridColumn : GridColumn
{
    private static readonly Literals lit = Literals.Instance;

    public JobGridColumn(string fieldName, int index, string caption)
    {
        Caption = lit[caption];
        FieldName = fieldName;
        Name = fieldName;
        Visible = true;
        VisibleIndex = index;
        ToolTip = caption;
        OptionsColumn.AllowEdit = false;
        OptionsColumn.AllowFocus = false;
        OptionsColumn.AllowIncrementalSearch = false;
        OptionsColumn.ReadOnly = true;
        // A string unbound type makes the view ask for every cell value instead of reading a field
        // of the data source.
        UnboundType = UnboundColumnType.String;
    }
}
