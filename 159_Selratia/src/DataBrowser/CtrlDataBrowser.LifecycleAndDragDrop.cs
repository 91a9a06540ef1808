/*
 * Builds and drives the database browser: a tree of root nodes, one per browsable item type, next
 * to a grid, with drag and drop for moving folders and jobs. The constructor fills the tree's
 * image list and attaches the drag handlers, which Dispose later detaches. Between BeginInit and
 * EndInit the inInit flag makes RefreshAll do nothing, so EndInit performs the first real build.
 * RefreshAll runs on the UI thread, clears the tree and grid, and adds each root whose browse flag
 * and user permission both allow it, then starts the folder worker. Cached search results and a
 * full-size glass pane overlay are held as state that other members of the class read.
 */
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Library.Backend.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Ui.Message.MessageBoxEx;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;
using Selratia.XtraGrid;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser;

/// <summary>
/// Control that browses the database and shows the different DataBrowser controls
/// </summary>
public partial class CtrlDataBrowser :
    DevExpress.XtraEditors.XtraUserControl,
    IDataBrowser,
    ISupportInitialize {
    #region Members

    /// <summary>
    /// Cached sample search results, one slot per folder type, written by SetSampleSearchResult; a
    /// null result is stored as a value, so the key stays in the dictionary.
    /// </summary>
    private readonly IDictionary<FolderType, SampleBO> sampleSearchResult = new Dictionary<FolderType, SampleBO>();
    private bool enableLastItemSelection = true;
    private string defaultActiveFilterString = "";
    /// <summary>
    /// Starts as the no-op DoNothing, so the delegate can be invoked before anything has been
    /// assigned without a null check.
    /// </summary>
    private Action cancelCurrentComputationOfDeltaValues = DoNothing;
    /// <summary>
    /// Lock object taken by RefreshAll around clearing the tree's nodes.
    /// </summary>
    private readonly object treeLock = new object();

    #endregion Members

    /// <summary>
    /// Empty body used only as the initial value of cancelCurrentComputationOfDeltaValues.
    /// </summary>
    private static void DoNothing() {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CtrlDataBrowser"/> class.
    /// </summary>
    public CtrlDataBrowser() {
        // Must run first, because the designer code creates panelProgressInfo, imageListTree and
        // treeDb, which the rest of the constructor uses.
        this.InitializeComponent();
        this.panelProgressInfo.Visible = false;

        Selratia.Images.ImageLoader il = Selratia.Images.ImageLoader.Instance;

        // An image's position in the list is its index, so the order of these Add calls matters:
        // closed/open pairs take indices 0/1 (catalog), 2/3 (backing), 4/5 (recipe) and so on up
        // to 28/29 (product template). Inserting or reordering an entry shifts every index after
        // it.
        this.imageListTree.Images.Clear();
        this.imageListTree.Images.Add(il.GetCatalogClosedIcon());
        this.imageListTree.Images.Add(il.GetCatalogOpenIcon());
        this.imageListTree.Images.Add(il.GetBackingClosedIcon());
        this.imageListTree.Images.Add(il.GetBackingOpenIcon());
        this.imageListTree.Images.Add(il.GetRecipeClosedIcon());
        this.imageListTree.Images.Add(il.GetRecipeOpenIcon());
        this.imageListTree.Images.Add(il.GetTemplateClosedIcon());
        this.imageListTree.Images.Add(il.GetTemplateOpenIcon());
        this.imageListTree.Images.Add(il.GetColorantSetClosedIcon());
        this.imageListTree.Images.Add(il.GetColorantSetOpenIcon());
        this.imageListTree.Images.Add(il.GetStandardClosedIcon());
        this.imageListTree.Images.Add(il.GetStandardOpenIcon());
        this.imageListTree.Images.Add(il.GetCanClosedIcon());
        this.imageListTree.Images.Add(il.GetCanOpenIcon());
        this.imageListTree.Images.Add(il.GetProductionDataClosedIcon());
        this.imageListTree.Images.Add(il.GetProductionDataOpenIcon());
        this.imageListTree.Images.Add(il.GetQcMethodClosedIcon());
        this.imageListTree.Images.Add(il.GetQcMethodOpenIcon());
        this.imageListTree.Images.Add(il.GetBrandClosedIcon());
        this.imageListTree.Images.Add(il.GetBrandOpenIcon());
        this.imageListTree.Images.Add(il.GetQcJobClosedIcon());
        this.imageListTree.Images.Add(il.GetQcJobOpenIcon());
        // The spectrometer icon is added twice so it fills both slots of a pair, at indices 22 and
        // 23, keeping the closed/open pattern intact for the entries that follow.
        this.imageListTree.Images.Add(il.GetSpectrometerIcon());
        this.imageListTree.Images.Add(il.GetSpectrometerIcon());
        this.imageListTree.Images.Add(il.GetStandardTemplateClosedIcon());
        this.imageListTree.Images.Add(il.GetStandardTemplateOpenIcon());
        this.imageListTree.Images.Add(il.GetReportTemplateClosedIcon());
        this.imageListTree.Images.Add(il.GetReportTemplateOpenIcon());
        this.imageListTree.Images.Add(il.GetProductTemplateClosedIcon());
        this.imageListTree.Images.Add(il.GetProductTemplateOpenIcon());
        // The QC job pair appears a second time here, at indices 30 and 31, after its first use at
        // 20 and 21.
        this.imageListTree.Images.Add(il.GetQcJobClosedIcon());
        this.imageListTree.Images.Add(il.GetQcJobOpenIcon());

        // These two handlers are detached again in Dispose.
        this.treeDb.DragOver += this.TreeDbDragOver;
        this.treeDb.DragDrop += this.TreeDbDragDrop;
    }

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing) {
        // Detaches the row and column change detectors from the table behind the grid's DataView.
        // This runs whether or not disposing is true, and it only applies when the data source is
        // a DataView backed by a table.
        if (this.gridDb != null && this.gridDb.DataSource != null) {
            if (this.gridDb.DataSource is DataView view
                && view.Table is DataTable table) {
                // unregister events
                table.RowChanging -= RowChangeDetector;
                table.ColumnChanging -= ColumnChangeDetector;
            }
        }

        // Managed components are released only on an explicit Dispose, not from a finalizer;
        // folderBo is also cleared here.
        if (disposing) {
            if (this.components != null) {
                this.components.Dispose();
            }
            this.folderBo = null;
        }

        // Drag handlers are unhooked on every path, which pairs with their registration in the
        // constructor.
        if (this.treeDb != null) {
            this.treeDb.DragOver -= this.TreeDbDragOver;
            this.treeDb.DragDrop -= this.TreeDbDragDrop;
        }

        // The detail view control is disposed before base.Dispose, whether or not disposing is
        // true.
        if (this.detailViewControl != null) {
            this.detailViewControl.Dispose();
        }
        base.Dispose(disposing);

        // The glass pane is disposed after base.Dispose. If ActivateGlassPane(false) already ran,
        // the field is null and this step is skipped.
        if (this.glassPane != null) {
            this.glassPane.Dispose();
            this.glassPane = null;
        }
    }
    #endregion Dispose

    #region ISupportInitialize Members

    /// <summary>
    /// Signals the object that initialization is starting.
    /// </summary>
    public void BeginInit() {
        // While inInit is true, RefreshAll returns at once, so property setters applied during
        // designer initialization do not trigger repeated tree rebuilds.
        this.inInit = true;
    }

    /// <summary>
    /// Signals the object that initialization is complete.
    /// </summary>
    public void EndInit() {
        // The flag must be cleared before the RefreshAll call below; otherwise that call would
        // return without building anything.
        this.inInit = false;

        // The clipboard helper is created only at runtime and only when the object factory exists;
        // in the designer it stays unset.
        if ((!this.DesignMode) && (ServiceLocator.ObjectFactory != null)) {
            this.clipboardHelper = ServiceLocator.ObjectFactory.Create<IClipboardHelper>();
        }

        this.RefreshAll();
    }
    #endregion ISupportInitialize Members

    /// <summary>
    /// Handles two kinds of payload: a dragged folder node, which is moved under another folder, or
    /// a list of jobs, which are re-parented to the target folder. The node under the cursor is
    /// null over empty tree space.
    /// </summary>
    private void TreeDbDragDrop(object? sender, DragEventArgs dragEventArgs) {
        SelratiaNode? cn = (SelratiaNode)this.treeDb.GetNodeAt(this.treeDb.PointToClient(new Point(dragEventArgs.X, dragEventArgs.Y)));

        if (dragEventArgs.Data.GetDataPresent(typeof(NodeColibriFolder))) {
            SelratiaNode cnMove = (NodeColibriFolder)dragEventArgs.Data.GetData(typeof(NodeColibriFolder));
            // Applies the same checks as TreeDbDragOver: a target exists, it has the same folder
            // type, it is not the dragged folder itself, the dragged folder is not a root, and
            // folderBo.IsParentOf(moved, target) is false. As a result, a drop is only acted on
            // where the drag showed a Move effect.
            if (cn != null && cn.FolderType == cnMove.FolderType && cn.OID != cnMove.OID && !cnMove.IsRoot && !this.folderBo.IsParentOf(cnMove.OID, cn.OID)) {
                // Asks Yes/No with a checkbox labelled from InheritGroupAccess. The checkbox state
                // comes back as SaveAnswer and is passed as MoveFolder's last argument. Any answer
                // other than Yes cancels the move.
                MessageBoxExResult mbxResult = MessageBoxHelper
                        .YesNoCheckboxQuestionMessage(
                        string.Format(
                        LiteralsResx.MoveFolderMessage,
                        cnMove.FolderRow.Name),
                        LiteralsResx.MoveFolder,
                        LiteralsResx.InheritGroupAccess);
                if (mbxResult.Button != MessageBoxExResult.ButtonEnum.Yes) {
                    return;
                }
                FolderDS.FolderRow fr = cnMove.FolderRow;
                // Dropping on a root node leaves the destination null, so the folder is moved to
                // the top level of its type.
                Guid? destinationFolderId = null;
                if (!cn.IsRoot) {
                    destinationFolderId = cn.OID;
                }
                FolderBO.MoveFolder(
                                    (FolderDS)fr.Table.DataSet,
                                    fr,
                                    destinationFolderId,
                                    mbxResult.SaveAnswer);

                // A successful move rebuilds the whole tree rather than moving a single node.
                this.RefreshAll();
            }
            // A folder payload always ends here, whether or not it was moved, so it never reaches
            // the job handling below.
            return;
        }

        // For jobs, the target must be a folder or a root node. A root maps to Guid.Empty here,
        // unlike the null used for folder moves. Any other node, or empty space, ignores the drop.
        Guid destinationOid;

        if (cn is NodeColibriFolder cnFolder) {
            destinationOid = cnFolder.OID;
        }
        else if (cn is NodeRootColibriFolder) {
            destinationOid = System.Guid.Empty;
        }
        else {
            return;
        }
        // The null check covers a payload that carries no job list.
        System.Collections.Generic.List<IJob> jobs = (System.Collections.Generic.List<IJob>)dragEventArgs.Data.GetData(typeof(List<IJob>));

        if (jobs != null && jobs.Count > 0) {
            // Each job is saved one at a time. If a Save throws, the jobs already saved keep their
            // new parent and the rest are left unchanged.
            foreach (IJob j in jobs) {
                j.ParentFolder_OID = destinationOid;
                j.Save();
            }
            GridView gridView = (GridView)this.gridDb.DefaultView;
            // After the saves, the QC method worker is rerun for rootQcMethod rather than calling
            // RefreshAll, and then the grid selection is cleared and its data source refreshed.
            this.RunQcMethodWorker(this.rootQcMethod);

            gridView.ClearSelection();
            gridView.GridControl.RefreshDataSource();
        }
    }

    /// <summary>
    /// Decides the drag effect as the cursor moves, and selects (and for folders, expands) the
    /// hovered node as visual feedback.
    /// </summary>
    private void TreeDbDragOver(object? sender, DragEventArgs dragEventArgs) {
        // Only the first data format is inspected. If its name contains IJob's assembly-qualified
        // name, the effect is None for the whole drag.
        string fmt = dragEventArgs.Data.GetFormats().FirstOrDefault();
        if (fmt is not null && fmt.Contains(typeof(IJob).AssemblyQualifiedName)) {
            dragEventArgs.Effect = DragDropEffects.None;
            return;
        }
        SelratiaNode? cn = (SelratiaNode)this.treeDb.GetNodeAt(this.treeDb.PointToClient(new Point(dragEventArgs.X, dragEventArgs.Y)));
        // A folder drag shows Move only for a valid target, using the same checks as
        // TreeDbDragDrop; a valid target is also expanded and selected.
        if (dragEventArgs.Data.GetDataPresent(typeof(NodeColibriFolder))) {
            SelratiaNode cnMove = (NodeColibriFolder)dragEventArgs.Data.GetData(typeof(NodeColibriFolder));
            if (cn != null && cn.FolderType == cnMove.FolderType && cn.OID != cnMove.OID && !cnMove.IsRoot && !this.folderBo.IsParentOf(cnMove.OID, cn.OID)) {
                dragEventArgs.Effect = DragDropEffects.Move;
                cn.Expand();
                this.treeDb.SelectedNode = cn;
            }
            else {
                dragEventArgs.Effect = DragDropEffects.None;
            }
        }
        else {
            // Any other payload shows Move over the entire tree, including non-folder nodes and
            // empty space. Filtering those targets out is left to TreeDbDragDrop.
            dragEventArgs.Effect = DragDropEffects.Move;
            if (cn is NodeColibriFolder || cn is NodeRootColibriFolder) {
                this.treeDb.SelectedNode = cn;
            }
        }
    }

    //we allow drag and drop only for folders!
    private void TreeDbItemDrag(object? sender, ItemDragEventArgs itemDragEventArgs) {
        // The dragged node object itself becomes the drag payload; TreeDbDragOver and
        // TreeDbDragDrop read it back by the NodeColibriFolder type.
        NodeColibriFolder? itemToDrag = itemDragEventArgs.Item as NodeColibriFolder;
        if (itemToDrag != null) {

            // A drag starts only if the user has both the general folder-create permission and the
            // read/write permission for that folder's type. Otherwise nothing happens and no drag
            // begins.
            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.FolderCreateAllowed)
             && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(itemToDrag.FolderType.FolderReadWritePermission)) {
                this.treeDb.DoDragDrop(itemDragEventArgs.Item, DragDropEffects.Move);
            }
        }
    }

    /// <summary>
    /// Created lazily on first access, so the three event handlers are attached exactly once. Later
    /// accesses return the same worker, which supports cancellation and progress reporting.
    /// </summary>
    private System.ComponentModel.BackgroundWorker CommandWorker {
        get {
            if (this.commandWorker == null) {
                this.commandWorker = new Selratia.Utils.AbortableBackgroundWorker();
                this.commandWorker.WorkerSupportsCancellation = true;
                this.commandWorker.WorkerReportsProgress = true;
                this.commandWorker.DoWork += this.CommandWorkerDoWork;
                this.commandWorker.RunWorkerCompleted += this.CommandWorkerRunWorkerCompleted;
                this.commandWorker.ProgressChanged += this.CommandWorkerProgressChanged;
            }
            return this.commandWorker;
        }
    }


    /// <summary>
    /// With true, any existing pane is hidden and removed, and a new pane is created at (0,0),
    /// sized to the control's current height and width, and brought to the front. With false, the
    /// pane is hidden, removed and the field is nulled, which also makes Dispose skip it.
    /// </summary>
    private void ActivateGlassPane(bool makeActive) {
        if (makeActive) {
            if (this.glassPane != null) {
                this.glassPane.Visible = false;
                this.Controls.Remove(this.glassPane);
            }
            this.glassPane = new Selratia.Controls.UI.GlassPane();
            this.Controls.Add(this.glassPane);
            this.glassPane.Location = new Point(0, 0);
            this.glassPane.Height = this.Height;
            this.glassPane.Width = this.Width;
            this.glassPane.Visible = true;
            this.glassPane.BringToFront();
            this.glassPane.InvalidateEx();
        }

        else {
            if (this.glassPane != null) {
                this.glassPane.Visible = false;
                this.Controls.Remove(this.glassPane);
                this.glassPane = null;
            }
        }
    }

    /// <summary>
    /// Gets or sets the folder type the data browser should select.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FolderType FolderTypeToSelect {
        // The backing field starts as FolderType.Unknown, and the property is excluded from
        // designer serialization.
        get { return this.folderTypeToSelect; }
        set { this.folderTypeToSelect = value; }
    }



    /// <summary>
    /// Reference to the TreeView the DataBrowser displays.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public TreeView TreeDb {
        get { return this.treeDb; }
    }

    /// <summary>
    /// Provide a cached search result that will short-circuit search when the user browses Recipes
    /// </summary>
    /// <param name="folderType"></param>
    /// <param name="sampleBo">Null to forget previous search result</param>
    public void SetSampleSearchResult(FolderType folderType, SampleBO? sampleBo) {
        // The indexer adds a new entry or overwrites an existing one for the type. Passing null
        // stores null rather than removing the key.
        this.sampleSearchResult[folderType] = sampleBo;
    }

    /// <summary>
    /// Provide a cached search result that will short-circuit search when the user browses Recipes
    /// </summary>
    /// <param name="resultBo">Null to forget previous search result</param>
    public void SetRecipeSearchResult(ResultBO? resultBo) {
        // A single slot; each call replaces the previous recipe result.
        this.recipeSearchResult = resultBo;
    }

    /// <summary>
    /// Provide a cached search result that will short-circuit search when the user browses Jobs
    /// </summary>
    /// <param name="jobSearchRslt">Null to forget previous search result</param>
    public void SetJobSearchResult(IList<IFolder>? jobSearchRslt) {
        // A single slot; each call replaces the previous job search result.
        this.jobSearchResult = jobSearchRslt;
    }
    #region RefreshAll

    /// <summary>
    /// Refreshes the control.
    /// </summary>
    public void RefreshAll() {
        // Does nothing during BeginInit/EndInit. EndInit calls this method again once the flag is
        // cleared.
        if (this.inInit)
            return;

        // Calls from other threads are re-posted to the UI thread with BeginInvoke. The caller
        // does not wait, so the tree may not yet be rebuilt when such a call returns.
        if (this.InvokeRequired) {
            Selratia.Controls.UI.UsefulDelegates.VoidVoidCallback temp = new Selratia.Controls.UI.UsefulDelegates.VoidVoidCallback(this.RefreshAll);
            this.BeginInvoke(temp);
            return;
        }
        // Node removal happens under treeLock; the rest of the rebuild runs outside the lock.
        lock (this.treeLock) {
            this.treeDb.Nodes.Clear();
        }
        // Detaches the grid's data before the roots are recreated.
        this.SetDataSource(null);

        this.InitCommands();

        // The set of shown folder types is rebuilt from scratch. A type is added only when its
        // root is created below, and the spectrometer root never adds one.
        this.folderTypes = new HashSet<FolderType>();

        // A spectrometer root appears when backing, catalog or standard browsing is on and the
        // current driver is an ISpectroDriverV2 that reports at least one of the three spectrum
        // capabilities. This check reads no permission and does not read browseSpectrometer.
        if (this.browseBacking || this.browseCatalog || this.browseStandard) {
            if ((Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver() is Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriverV2 driver)) {
                var capabilities = driver.GetDeviceCapabilities();
                if (capabilities.ContainsKey(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.CatalogSpectrum)
                    || capabilities.ContainsKey(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.BackingSpectrum)
                    || capabilities.ContainsKey(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.StandardSpectrum))
                    this.InitRootSpectrometer(driver, capabilities);
            }
        }

        // Each root below needs its browse flag, an existing object factory and the matching read
        // permission. The colorant set root is the only one that also starts its own worker here.
        if (this.browseColorantSet && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorantsetR)) {
            this.InitRootColorantSet();
            this.folderTypes.Add(FolderType.ColorantSet);
            this.RunColorantSetWorker(this.rootColorantSets);
        }

        if (this.browseCalibrationBacking && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CalibrationSubstrateR)) {
            this.InitRootCalibrationBacking();
            this.folderTypes.Add(FolderType.CalibrationBacking);
        }

        if (this.browseBacking && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateR)) {
            this.InitRootBacking();
            this.folderTypes.Add(FolderType.Backing);
        }

        if (this.browseCatalog && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CatalogR)) {
            this.InitRootCatalog();
            this.folderTypes.Add(FolderType.Catalog);
        }

        if (this.browseStandardTemplate && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardTemplateR)) {
            this.InitRootStandardTemplate();
            this.folderTypes.Add(FolderType.StandardTemplate);
        }

        if (this.browseStandard && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardR)) {
            this.InitRootStandard();
            this.folderTypes.Add(FolderType.Standard);
        }

        if (this.browseTemplate && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CmTemplateR)) {
            this.InitRootTemplate();
            this.folderTypes.Add(FolderType.Template);
        }

        if (this.browseRecipe && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeR)) {
            // In a template-selection context, recipes need the extra
            // ShowRecipeFoldersInTemplateSelection permission. Without it the root is skipped and
            // only a debug message is logged.
            if (TemplateSelectionContext.IsActive) {
                // Do not show the recipe folder in the TemplateSelectionContext if:
                // - The user does not have the permission to see recipes (checked by if-clause).
                // - The user does not have the permission to use recipes as template in color match.
                if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal
                    .HasColibriPermission(Permission.ShowRecipeFoldersInTemplateSelection)) {
                    Log?.Debug("We are in the case where a colormatch template should be selected, but the user does not have the permission to select a recipe to use it as template.");
                }
                else {
                    this.InitRootRecipe();
                    this.folderTypes.Add(FolderType.Result);
                }
            }
            else {
                this.InitRootRecipe();
                this.folderTypes.Add(FolderType.Result);
            }
        }

        if (this.browseQcMethod && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.QcTemplateR)) {
            this.InitRootQcMethod();
            this.folderTypes.Add(FolderType.QcTemplateFolder);
        }

        if (this.browseQcJob && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobView)) {
            this.InitRootQcJob();
            this.folderTypes.Add(FolderType.QcJobFolder);
        }

        if (this.browseProductionData && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductionDataR)) {
            this.InitRootProductionData();
            this.folderTypes.Add(FolderType.ProductionData);
        }

        if (this.browseCan && ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CanR)) {
            this.InitRootCan();
            this.folderTypes.Add(FolderType.Can);
        }

        // Report templates are gated by BrowseAnyReportTemplate rather than by one flag.
        if (ServiceLocator.ObjectFactory != null
            && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateViewUse)
            && BrowseAnyReportTemplate) {
            this.InitRootReportTemplate();
            this.folderTypes.Add(FolderType.ReportTemplate);
        }

        if (this.browseProductTemplate
            && ServiceLocator.ObjectFactory != null
            && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateViewUse)) {
            this.InitRootProductTemplate();
            this.folderTypes.Add(FolderType.ProductTemplate);
        }
        // Runs only after every root for this pass has been created and its type recorded.
        this.RunFolderWorker();
    }

    #endregion RefreshAll


    #region Properties

    /// <summary>
    /// Reference to the <see cref="FolderBO"/> used by this Browser.
    /// </summary>
    internal Selratia.BusinessObject.FolderBO FolderBo {
        get {
            return this.folderBo;
        }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Standards' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseStandard {
        // Like the other Browse properties, the setter only stores the value; a change shows up at
        // the next RefreshAll.
        get { return this.browseStandard; }
        set { this.browseStandard = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Catalogs' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseCatalog {
        get { return this.browseCatalog; }
        set { this.browseCatalog = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Substrates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseBacking {
        get { return this.browseBacking; }
        set { this.browseBacking = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Selratia Calibration Substrates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseCalibrationBacking {
        get { return this.browseCalibrationBacking; }
        set { this.browseCalibrationBacking = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'CmJob Template' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseTemplate {
        get { return this.browseTemplate; }
        set { this.browseTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Recipes' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseRecipe {
        get { return this.browseRecipe; }
        set { this.browseRecipe = value; }
    }

    /// <summary>
    /// Hidden from designer serialization and defaulting to true. RefreshAll does not read this
    /// flag when deciding on the spectrometer root.
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool BrowseSpectrometer {
        get { return this.browseSpectrometer; }
        set { this.browseSpectrometer = value; }
    }
    private bool browseSpectrometer = true;

    /// <summary>
    /// Used to determine whether the database browser should show the 'ColorantSets' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseColorantSet {
        get { return this.browseColorantSet; }
        set { this.browseColorantSet = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Cans' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseCan {
        get { return this.browseCan; }
        set { this.browseCan = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Production data' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseProductionData {
        get { return this.browseProductionData; }
        set { this.browseProductionData = value; }
    }

    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseQcMethod {
        get { return this.browseQcMethod; }
        set { this.browseQcMethod = value; }
    }

    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseQcJob {
        get { return this.browseQcJob; }
        set { this.browseQcJob = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Brands' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseBrand {
        get { return this.browseBrand; }
        set { this.browseBrand = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Standard Templates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseStandardTemplate {
        get { return this.browseStandardTemplate; }
        set { this.browseStandardTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Job Report Templates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseJobReportTemplate {
        get { return this.browseJobReportTemplate; }
        set { this.browseJobReportTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Advanced Job Report Templates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseAdvancedJobReportTemplate {
        get { return this.browseAdvancedJobReportTemplate; }
        set { this.browseAdvancedJobReportTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Standard Report Templates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseStandardReportTemplate {
        get { return this.browseStandardReportTemplate; }
        set { this.browseStandardReportTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Standard Report Templates' (advanced) tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseAdvancedStandardReportTemplate {
        get { return this.browseAdvancedStandardReportTemplate; }
        set { this.browseAdvancedStandardReportTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Recipe Report Templates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseRecipeReportTemplate {
        get { return this.browseRecipeReportTemplate; }
        set { this.browseRecipeReportTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Recipe Report Templates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseAdvancedRecipeReportTemplate {
        get { return this.browseAdvancedRecipeReportTemplate; }
        set { this.browseAdvancedRecipeReportTemplate = value; }
    }

    /// <summary>
    /// Used to determine whether the database browser should show the 'Product Templates' tree root.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("DataBrowser")]
    public bool BrowseProductTemplate {
        get { return this.browseProductTemplate; }
        set { this.browseProductTemplate = value; }
    }

    #endregion Properties

    /// <summary>
    /// Unknown is the starting value returned by FolderTypeToSelect until it is set.
    /// </summary>
    private FolderType folderTypeToSelect = FolderType.Unknown;

    /// <summary>
    /// Created once with the control, so a cancellation source already exists before any product
    /// template work is started.
    /// </summary>
    private System.Threading.CancellationTokenSource productTemplateCancellationTokenSource = new System.Threading.CancellationTokenSource();
    private bool safeToSaveDisplaySettings = true;
}
