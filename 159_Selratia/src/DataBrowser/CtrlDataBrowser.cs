/*
 * Declares the events, thread helpers and state of a WinForms user control that shows data items
 * in a tree (treeDb) and a grid (gridDb), with DevExpress bar menus, a popup menu, a progress
 * panel and a detail area. Six public events let a host react when a grid or tree item is chosen
 * or changes, and when focus moves between tree and grid. A worker thread can call
 * WaitOnMainThreadReady, which blocks until OnHandleCreated has signalled mainThreadReady, and
 * then hand a UI update to TryInvoke, which runs it on the UI thread and waits, or drops it once
 * the control is gone. DoWork handlers call OperationCancelled to stop early and mark the run
 * cancelled. The remaining fields hold state for each kind of browsed data: a browse flag, a tree
 * root node, a background worker, the last loaded data and the menu command items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;
using Selratia.Utils;
using Selratia.XtraGrid;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using IDataBrowser = Selratia.Biz.Interfaces.IDataBrowser;

namespace Selratia.DataBrowser
{
	/// <summary>
	/// Summary description for CtrlDataBrowser.
	/// </summary>
	public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser, ISupportInitialize
	{
		#region events

		/// <summary>
		/// Raised when a grid item is chosen (double click); the event data holds the item.
		/// </summary>
		public event ColibriGridObjectEventHandler OnSelectGridItem;

		/// <summary>
		/// Raised when the focused grid item changes; the event data holds the new item.
		/// </summary>
		public event ColibriGridObjectEventHandler OnSelectGridItemChanged;

		/// <summary>
		/// Raised when a tree item is chosen (double click); the event data holds the selected tree item.
		/// </summary>
		public event ColibriTreeObjectEventHandler OnSelectTreeItem;

		/// <summary>
		/// Raised when the selected tree item changes; the event data holds the new tree item.
		/// </summary>
		public event ColibriTreeObjectEventHandler OnTreeItemSelectionChanged;

		/// <summary>
		/// Raised when the focus moves between the tree and the grid (see WhereIsFocus).
		/// </summary>
		public event FocusChangedEventHandler OnFocusChanged;

		/// <summary>
		/// Raised after OnSelectGridItem when a grid item is double clicked.
		/// </summary>
		public event EventHandler DoubleClickItem;

		#endregion

		#region worker thread helpers

		/// <summary>
		/// Set once the control's window handle exists, i.e. once calls can be marshalled to the
		/// main thread.
		/// </summary>
		private readonly ManualResetEvent mainThreadReady = new ManualResetEvent(false);

		/// <summary>
		/// Runs the base handling first, then signals mainThreadReady, releasing every worker
		/// thread blocked in WaitOnMainThreadReady at the same moment.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// ManualResetEvent stays signalled after Set, so later waits return at once; calling
			// Set again when a handle is recreated changes nothing.
			mainThreadReady.Set();
		}

		/// <summary>
		/// Blocks a worker thread until the control has a window handle, so that TryInvoke has a
		/// main thread to marshal to.
		/// </summary>
		private void WaitOnMainThreadReady()
		{
			// When the handle already exists the event is skipped. WaitOne has no timeout, so a
			// caller stays blocked for as long as the control has no handle. Calling this on the
			// UI thread before the handle exists would block the very thread that creates it.
			if (!IsHandleCreated)
			{
				mainThreadReady.WaitOne();
			}
		}

		/// <summary>
		/// Tells a DoWork handler whether its worker was asked to cancel; if so the run is marked
		/// cancelled.
		/// </summary>
		private static bool OperationCancelled(object sender, DoWorkEventArgs e)
		{
			// Any sender that is not a BackgroundWorker yields false and leaves e untouched, so
			// the check only works when it is handed the sender of a worker's DoWork event.
			if (sender is BackgroundWorker worker && worker.CancellationPending)
			{
				// With e.Cancel set, BackgroundWorker reports Cancelled as true to its
				// RunWorkerCompleted handlers. The DoWork handler still has to return by itself
				// once it sees true; this method does not stop the work.
				e.Cancel = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs an event handler on the main thread with this control as sender and empty event
		/// data. See TryInvoke(Delegate, object[]).
		/// </summary>
		private void TryInvoke(EventHandler handler)
		{
			// EventHandler matches the (object, EventArgs) pair passed here, so the general
			// overload can run it through Invoke or DynamicInvoke without a parameter count
			// mismatch.
			TryInvoke(handler, this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs the method on the main thread (directly when already there) and waits for it. A
		/// control without a window handle, or one that is being disposed, has nothing to update,
		/// so the call is dropped.
		/// </summary>
		private void TryInvoke(Delegate method, params object[] args)
		{
			// All three cases return silently: the caller gets no sign that the call was dropped,
			// and nothing queues it for later, so an update sent before the handle exists is lost.
			if (IsDisposed || Disposing || !IsHandleCreated)
			{
				return;
			}

			try
			{
				if (InvokeRequired)
				{
					// Control.Invoke is synchronous: the worker thread waits until the UI thread
					// has run the method. An exception thrown by the method comes back to the
					// caller instead of being caught here.
					Invoke(method, args);
				}
				else
				{
					// On the UI thread the method runs at once, skipping the message round trip.
					// DynamicInvoke wraps an exception from the method in
					// TargetInvocationException, so even an ObjectDisposedException thrown inside
					// the method escapes the catch below. Arguments that do not fit the delegate's
					// signature also throw here.
					method.DynamicInvoke(args);
				}
			}
			catch (ObjectDisposedException)
			{
				// The control went away while the call was on its way.
			}
		}

		#endregion

		#region constant declarations

			/// <summary>
			/// The three cost column names are kept as string constants, so every reference uses
			/// the same literal.
			/// </summary>
			private const string AbsoluteCostColumnName = "AbsoluteCost";
			private const string RelativeCostColumnName = "RelativeCost";
			private const string NormalizedCostColumnName = "NormalizedCost";
			
			/// <summary>
			/// Despite the region name this is a mutable instance field, and it starts as null.
			/// </summary>
			string exportFileString;
		#endregion

		#region properties

		/// <summary>
		/// Twenty browse flags, one for each kind of data; all start as false.
		/// </summary>
		private bool browseCatalog;
		private bool browseStandard;
		private bool browseBacking;
		private bool browseTemplate;
		private bool browseRecipe;
		private bool browseColorantSet;
		private bool browseCan;
		private bool browseProductionData;
		private bool browseCalibrationBacking;
		private bool browseQcMethod;
		private bool browseQcJob;
		private bool browseBrand;
		private bool browseStandardTemplate;
		private bool browseJobReportTemplate;
		private bool browseAdvancedJobReportTemplate;
		private bool browseStandardReportTemplate;
		private bool browseAdvancedStandardReportTemplate;
		private bool browseRecipeReportTemplate;
		private bool browseAdvancedRecipeReportTemplate;
		private bool browseProductTemplate;

		/// <summary>
		/// Starts as null until a value is assigned.
		/// </summary>
		private string clipBoardString;

		private int onInit;
		private bool preferPredictedInPreview;
		private bool withinShowHide;

		/// <summary>
		/// Rectangle is a struct, so this field starts as an empty rectangle at the origin rather
		/// than null.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;

		/// <summary>
		/// Null until assigned; nothing here creates it.
		/// </summary>
		private DataBrowserDisplaySettings dataBrowserDisplaySettings;

		private DetailView.DetailViewControl detailViewControl;
		/// <summary>
		/// Starts at FocusTree, so until the first focus change the tree counts as the focused
		/// part.
		/// </summary>
		private WhereIsFocusEnum whereIsFocus = WhereIsFocusEnum.FocusTree;

		private bool inInit;
		/// <summary>
		/// Starts as null; code using it before assignment has to check for null.
		/// </summary>
		private List<ColibriGridColumn> customPropertiesColumns;
		private const string CustomPropertyColumnTag = "CustomProperty";

		#region private fields

        /// <summary>
        /// Starts as an empty string rather than null, so it can be read or concatenated without a
        /// null check.
        /// </summary>
        private string formTitel = "";
		private IClipboardHelper clipboardHelper;
		private int callsToDbBegin;
		private bool cancelSingleClick;

		/// <summary>
		/// Root node of each tree branch, all null until assigned. The first one is a
		/// SpectrometerNode; the others share the NodeRootColibriFolder type.
		/// </summary>
		private SpectrometerNode rootSpectrometer;
		private NodeRootColibriFolder rootColorantSets;
		private NodeRootColibriFolder rootCans;
		private NodeRootColibriFolder rootProductionData;
		private NodeRootColibriFolder rootCalibrationBackings;
		private NodeRootColibriFolder rootBackings;
		private NodeRootColibriFolder rootCatalogs;
		private NodeRootColibriFolder rootStandards;
		private NodeRootColibriFolder rootRecipes;
		private NodeRootColibriFolder rootTemplates;
		private NodeRootColibriFolder rootQcMethod;
		private NodeRootColibriFolder rootQcJob;
		private NodeRootColibriFolder rootStandardTemplate;
		private NodeRootColibriFolder rootReportTemplate;
		private NodeRootColibriFolder rootProductTemplate;

		/// <summary>
		/// Three SpectrometerNode fields that are separate from rootSpectrometer; each starts as
		/// null.
		/// </summary>
		private SpectrometerNode downloadHistoryNode;
		private SpectrometerNode downloadStandardNode;

		private SpectrometerNode downloadSampleNode;
        /// <summary>
        /// Typed dataset rows that start as null.
        /// </summary>
        private FolderDS.FolderRow pastedFolderRow;
        private ColorantSetListDS.ColorantSetRow pastedColorantSetRow;

        /// <summary>
        /// Nullable, so "no folder to select" (null) is a state of its own, apart from every Guid
        /// value; check HasValue before reading Value.
        /// </summary>
        private Guid? folderToSelect;

		private SelratiaNode currentTreeNode;

		#region member variables

		/// <summary>
		/// Each kind of data, plus commands, folders and details, has its own worker field, so one
		/// kind's load can be cancelled or replaced without touching another's.
		/// </summary>
		private AbortableBackgroundWorker catalogWorker;
		private AbortableBackgroundWorker standardWorker;
		private AbortableBackgroundWorker spectroWorker;
		/// <summary>
		/// Static, unlike the worker fields around it: every CtrlDataBrowser instance shares this
		/// one token source, so cancelling or replacing it from one control affects all of them.
		/// </summary>
		private static CancellationTokenSource spectroWorkerCancellationTokenSource;
		private AbortableBackgroundWorker backingWorker;
		private AbortableBackgroundWorker recipeWorker;
		private AbortableBackgroundWorker templateWorker;
		private AbortableBackgroundWorker colorantSetWorker;
		private AbortableBackgroundWorker canWorker;
		private AbortableBackgroundWorker productionDataWorker;
		private AbortableBackgroundWorker calibrationBackingWorker;
		private AbortableBackgroundWorker commandWorker;
		private AbortableBackgroundWorker qcMethodWorker;
		private AbortableBackgroundWorker qcJobWorker;
		private AbortableBackgroundWorker brandWorker;
		private AbortableBackgroundWorker folderWorker;
		private AbortableBackgroundWorker standardTemplateWorker;
		private AbortableBackgroundWorker reportTemplateWorker;
		private AbortableBackgroundWorker detailWorker;
		/// <summary>
		/// Null until assigned; nothing here creates them.
		/// </summary>
		private FolderBO folderBo;
		private ICollection<FolderType> folderTypes;
		/// <summary>
		/// Last loaded data for each kind. Several kinds share SampleBO, results and templates
		/// share ResultBO, and cans and production data share TintingDS, so the type alone does not
		/// tell the kinds apart; the field used does. All start as null.
		/// </summary>
		private SampleBO actualSpectroObjectsList;
        private SampleBO actualStandardObjectsList;
		private SampleBO actualCatalogObjectsList;
		private SampleBO actualBackingObjectsList;
		private SampleBO actualCalibrationBackingObjectsList;
		private BrandBO actualBrandObjectsList;
		private SampleBO actualStandardTemplateObjectsList;
		private ReportSettingsDS actualReportTemplateObjectsList;
		private ResultBO actualResultObjectsList;
		private ResultBO actualTemplateObjectsList;
		private TintingDS actualCanObjectsList;
		private TintingDS actualProductionDataObjectsList;
		private IList<IFolder> actualJobs;
		private IList<ProductTemplate> actualProductTemplates;
		/// <summary>
		/// Search results are kept apart from actualResultObjectsList and actualJobs, so a search
		/// does not overwrite the loaded folder contents.
		/// </summary>
		private ResultBO recipeSearchResult;
		private IList<IFolder> jobSearchResult;
		private ColorantSetListDS actualColorantSetObjectsList;

		
		#endregion

		#region DataBrowser Commands

        private BarButtonItem cmdRefreshRootNode;
		private BarButtonItem cmdExpandTreeNode;
		private BarButtonItem cmdCollapseTreeNode;
		private BarButtonItem cmdGridSelectAll;
		private BarBaseButtonItem cmdProperties;
		private BarBaseButtonItem cmdEditQCMethod;
		private BarBaseButtonItem cmdNewQCMethod;
		/// <summary>
		/// Two separate instances of the same command class.
		/// </summary>
		private CommandFolderAccess cmdGroupAccess;
		private CommandFolderAccess cmdGroupAccessQC;
		private BarBaseButtonItem cmdGotoItem;

		private CommandFolderNew cmdNewFolderColorantSet;
		private CommandFolderRename cmdRenameFolderColorantSet;
		private CommandFolderDelete cmdDeleteFolderColorantSet;
		private CommandColorantSetCopy cmdCopyColorantSet;
		private CommandColorantSetPaste cmdPasteColorantSet;
		private CommandColorantSetDelete cmdDeleteColorantSet;
		private CommandColorantSetExport cmdExportColorantSet;
		/// <summary>
		/// Import is typed as the paste command class; the same holds for every cmdImportFolder
		/// field below, which are all CommandFolderPaste.
		/// </summary>
		private CommandColorantSetPaste cmdImportColorantSet;

		private CommandFolderNew cmdNewFolderBacking;
		private CommandFolderDelete cmdDeleteFolderBacking;
		private CommandFolderCopy cmdCopyFolderBacking;
		private CommandFolderClone cmdCloneFolderBacking;
		private CommandFolderPaste cmdPasteFolderBacking;
		private CommandFolderRename cmdRenameFolderBacking;
		private CommandFolderExport cmdExportFolderBacking;
		private CommandFolderPaste cmdImportFolderBacking;
		private CommandSampleCopy cmdCopySampleBacking;
		private CommandSampleClone cmdCloneSampleBacking;
		private CommandSamplePaste cmdPasteSampleBacking;
		private CommandSampleDelete cmdDeleteSampleBacking;
		private CommandSampleRename cmdRenameSampleBacking;
		/// <summary>
		/// The backing search uses the CommandSearchStandard class, as do the calibration backing
		/// and catalog search fields below.
		/// </summary>
		private CommandSearchStandard cmdSearchBacking;

		private CommandFolderNew cmdNewFolderCalibrationBacking;
		private CommandFolderDelete cmdDeleteFolderCalibrationBacking;
		private CommandFolderCopy cmdCopyFolderCalibrationBacking;
		private CommandFolderClone cmdCloneFolderCalibrationBacking;
		private CommandFolderPaste cmdPasteFolderCalibrationBacking;
		private CommandFolderRename cmdRenameFolderCalibrationBacking;
		private CommandFolderExport cmdExportFolderCalibrationBacking;
		private CommandFolderPaste cmdImportFolderCalibrationBacking;
		private CommandSampleCopy cmdCopySampleCalibrationBacking;
		private CommandSampleClone cmdCloneSampleCalibrationBacking;
		private CommandSamplePaste cmdPasteSampleCalibrationBacking;
		private CommandSampleDelete cmdDeleteSampleCalibrationBacking;
		private CommandSampleRename cmdRenameSampleCalibrationBacking;
		private CommandSearchStandard cmdSearchCalibrationBacking;

		private CommandFolderNew cmdNewFolderCatalog;
		private CommandFolderDelete cmdDeleteFolderCatalog;
		private CommandFolderCopy cmdCopyFolderCatalog;
		private CommandFolderClone cmdCloneFolderCatalog;
		private CommandFolderPaste cmdPasteFolderCatalog;
		private CommandFolderRename cmdRenameFolderCatalog;
		private CommandFolderExport cmdExportFolderCatalog;
		private CommandFolderPaste cmdImportFolderCatalog;
		private CommandSampleCopy cmdCopySampleCatalog;
		private CommandSampleClone cmdCloneSampleCatalog;
		private CommandSamplePaste cmdPasteSampleCatalog;
		private CommandSampleDelete cmdDeleteSampleCatalog;
		private CommandSampleRename cmdRenameSampleCatalog;
		private CommandSampleExport cmdExportSampleCatalog;
		private CommandSearchStandard cmdSearchCatalog;
		private CommandFolderExportEnterprise cmdEnterpriseExportFolderCatalog;
		private CommandImportEnterprise cmdEnterpriseImportCatalog;
		private CommandCalculateRecipe cmdCalculateRecipeCatalog;

		private CommandFolderNew cmdNewFolderStandard;
		private CommandFolderDelete cmdDeleteFolderStandard;
		private CommandFolderCopy cmdCopyFolderStandard;
		private CommandFolderClone cmdCloneFolderStandard;
		private CommandFolderPaste cmdPasteFolderStandard;
		private CommandFolderRename cmdRenameFolderStandard;
		private CommandFolderExport cmdExportFolderStandard;
		private CommandFolderPaste cmdImportFolderStandard;
		private CommandSampleCopy cmdCopySampleStandard;
		private CommandSampleClone cmdCloneSampleStandard;
		private CommandSamplePaste cmdPasteSampleStandard;
		private CommandSampleDelete cmdDeleteSampleStandard;
		private CommandSampleRename cmdRenameSampleStandard;
		private CommandSampleExport cmdExportSampleStandard;
		private CommandExternalSampleDravavoExport cmdExportStandardDravavo;
		private CommandSampleReport cmdSampleStandardReport;
		private CommandSampleReportUser1 cmdSampleStandardReportUser1;
		private CommandSampleReportUser2 cmdSampleStandardReportUser2;
		private CommandSampleReportFromTemplate cmdSampleStandardReportFromTemplate;
		private CommandUploadSample cmdUploadSample;
		private CommandSearchStandard cmdSearchStandard;
		private CommandFolderExportEnterprise cmdEnterpriseExportFolderStandard;
		private CommandImportEnterprise cmdEnterpriseImportStandard;
		private CommandCalculateRecipe cmdCalculateRecipeStandard;

		private CommandFolderNew cmdNewFolderStandardTemplate;
		private CommandFolderDelete cmdDeleteFolderStandardTemplate;
		private CommandFolderRename cmdRenameFolderStandardTemplate;
		private CommandSampleDelete cmdDeleteSampleStandardTemplate;
		private CommandSampleCopy cmdCopySampleStandardTemplate;
		private CommandSampleClone cmdCloneSampleStandardTemplate;
		private CommandSamplePaste cmdPasteSampleStandardTemplate;
		private CommandFolderCopy cmdCopyFolderStandardTemplate;
		private CommandFolderClone cmdCloneFolderStandardTemplate;
		private CommandFolderPaste cmdPasteFolderStandardTemplate;
		private CommandSampleRename cmdRenameSampleStandardTemplate;

		private CommandFolderNew cmdNewFolderReportTemplate;
		private CommandFolderDelete cmdDeleteFolderReportTemplate;
		private CommandFolderRename cmdRenameFolderReportTemplate;
		private CommandReportTemplateDelete cmdDeleteReportTemplate;
		private CommandReportTemplateRename cmdRenameReportTemplate;
		private CommandReportTemplateCopy cmdCopyReportTemplate;
		private CommandReportTemplatePaste cmdPasteReportTemplate;
		private CommandFolderCopy cmdCopyFolderReportTemplate;
		private CommandFolderPaste cmdPasteFolderReportTemplate;

		private CommandFolderNew cmdNewFolderRecipe;
		private CommandFolderDelete cmdDeleteFolderRecipe;
		private CommandFolderCopy cmdCopyFolderRecipe;
		private CommandFolderClone cmdCloneFolderRecipe;
		private CommandFolderPaste cmdPasteFolderRecipe;
		private CommandFolderRename cmdRenameFolderRecipe;
		private CommandFolderExport cmdExportFolderRecipe;
		private CommandFolderExportEnterprise cmdEnterpriseExportFolderRecipe;
		private CommandFolderPaste cmdImportFolderRecipe;
		private CommandImportEnterprise cmdEnterpriseImportFolderRecipe;
		private CommandResultCopy cmdCopyRecipe;
		private CommandResultClone cmdCloneRecipe;
		private CommandResultPaste cmdPasteRecipe;
		private CommandResultDispense cmdDispenseRecipe;
		private CommandResultDelete cmdDeleteRecipe;
		private CommandResultRename cmdRenameRecipe;
		private CommandResultExport cmdExportRecipe;
		private CommandSaveRecipeCopy cmdSaveRecipeCopy;
		private CommandSearchRecipe cmdSearchRecipes;
		private CommandResultReport cmdResultReport;
		private CommandResultReportFromTemplate cmdResultReportFromTemplate;
		/// <summary>
		/// The recipe report fields, user 1 and 2 included, all share CommandResultReport, whereas
		/// the standard reports use separate CommandSampleReportUser1 and User2 classes.
		/// </summary>
		private CommandResultReport cmdResultReportUser1;
		private CommandResultReport cmdResultReportUser2;

		private CommandFolderNew cmdNewFolderTemplate;
		private CommandFolderDelete cmdDeleteFolderTemplate;
		private CommandFolderCopy cmdCopyFolderTemplate;
		private CommandFolderClone cmdCloneFolderTemplate;
		private CommandFolderPaste cmdPasteFolderTemplate;
		private CommandFolderRename cmdRenameFolderTemplate;
		private CommandFolderExport cmdExportFolderTemplate;
		private CommandFolderPaste cmdImportFolderTemplate;
		private CommandResultCopy cmdCopyTemplate;
		private CommandResultClone cmdCloneTemplate;
		private CommandResultPaste cmdPasteTemplate;
		private CommandResultDelete cmdDeleteTemplate;
		private CommandResultRename cmdRenameTemplate;

		private CommandFolderNew cmdNewFolderCan;
		private CommandFolderClone cmdCloneFolderCan;
		private CommandFolderPaste cmdPasteFolderCan;
		private CommandFolderDelete cmdDeleteFolderCan;
		private CommandFolderRename cmdRenameFolderCan;
		private CommandCanRename cmdCanRename;
		private CommandCanNew cmdCanNew;
		/// <summary>
		/// Typed the same as cmdCanNew: two instances of CommandCanNew.
		/// </summary>
		private CommandCanNew cmdCanNewFromTemplate;
		private CommandCanDelete cmdCanDelete;
		private CommandCanClone cmdCanClone;
		private CommandCanPaste cmdCanPaste;

		private CommandFolderNew cmdNewFolderProductionData;
		private CommandFolderDelete cmdDeleteFolderProductionData;
		private CommandFolderRename cmdRenameFolderProductionData;

		private CommandFolderNew cmdNewFolderQCMethod;
		private CommandNewQCTemplate cmdNewQCTemplate;
		private CommandFolderDelete cmdDeleteFolderQCMethod;
		private CommandFolderRename cmdRenameFolderQCMethod;

		private CommandFolderRename cmdRenameFolderQCJob;
		private CommandFolderNew cmdNewFolderQCJob;
		private CommandFolderCopy cmdCopyFolderQCJob;
		private CommandFolderPaste cmdPasteFolderQCJob;
		private CommandSearchQCJob cmdSearchQCJobs;
		private CommandFolderDelete cmdDeleteFolderQCJobs;
		private CommandFolderExport cmdExportFolderQCJob;
		private CommandFolderPaste cmdImportFolderQCJob;
		private CommandFolderReport cmdReportFolderQCJob;
		private CommandFolderReportFromTemplate cmdReportFromTemplateFolderQCJob;

		private CommandCopyQC cmdCopyQCJob;
		private CommandReportQC cmdReportQCJob;
		
		/// <summary>
		/// Both report options share the CommandReportQC class with cmdReportQCJob.
		/// </summary>
		private CommandReportQC cmdReportQCJobOption1;
		private CommandReportQC cmdReportQCJobOption2;
		private CommandReportQCFromTemplate cmdReportQCJobFromTemplate;
		private CommandPasteQC cmdPasteQCJob;
		private CommandPasteQCTemplate cmdPasteQCTemplate;
		private CommandCloneQC cmdCloneQCJob;

		private CommandDeleteQC cmdDeleteQCJob;

		private CommandRenameQC cmdRenameQCJob;

		private CommandEditQC cmdEditQCJob;

		private CommandLoadQcEf cmdLoadQcEf;
		/// <summary>
		/// The QC method's copy, clone, delete and rename fields use the same command classes as
		/// the QC job fields above.
		/// </summary>
		private CommandCopyQC cmdCopyQCMethod;
		private CommandCloneQC cmdCloneQCMethod;
		private CommandDeleteQC cmdDeleteQCMethod;
		private CommandRenameQC cmdRenameQCMethod;
		private CommandExportQCEnterprise cmdExportQCJobEnterprise;
		private CommandImportEnterprise cmdEnterpriseImportQcJob;

		private CommandFolderNew cmdNewFolderProductTemplate;
		private CommandFolderDelete cmdDeleteFolderProductTemplate;
		private CommandFolderRename cmdRenameFolderProductTemplate;
		private CommandProductTemplateDelete cmdDeleteProductTemplate;
		private CommandProductTemplateRename cmdRenameProductTemplate;
		private CommandProductTemplateCopy cmdCopyProductTemplate;
		private CommandProductTemplateCut cmdCutProductTemplate;
		private CommandProductTemplateExportToClipboard cmdExportToClipboardProductTemplate;
		private CommandProductTemplatePaste cmdPasteProductTemplate;

		/// <summary>
		/// The only command field typed CommandFolderProperties.
		/// </summary>
		private CommandFolderProperties cmdBrandFolderProperties;

		#endregion

		#endregion

		#endregion

		#region Designer controls

		private TreeView treeDb;
		/// <summary>
		/// gridDb is the one public field in the class, so outside code can reach the grid and
		/// change it directly, bypassing this control's own handling.
		/// </summary>
		public SelratiaGridControl gridDb;
		private ImageList imageListTree;
		private ImageList imageListGrid;
		/// <summary>
		/// The grid view in which all the ColibriGridColumn fields below are declared.
		/// </summary>
		private SelratiaGridView gridObjectsList;
		private ColibriGridColumn grdPassedFailed;
		private ColibriGridColumn grdShadePreview;
		private ColibriGridColumn grdName;
		private ColibriGridColumn grdModificationDate;
		private BarManager barMenuManager;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private PopupMenu popupMenu;
		private ColibriGridColumn grdBackingTechnology;
		private BarAndDockingController barAndDockingController1;
		/// <summary>
		/// Three progress bar repository items are declared: ProgressBar and two numbered ones.
		/// </summary>
		private RepositoryItemProgressBar ProgressBar;
		private RepositoryItemProgressBar repositoryItemProgressBar2;
		private RepositoryItemProgressBar repositoryItemProgressBar1;
		private RepositoryItemTextEdit repositoryItemTextEdit1;
		private ColibriGridColumn grdColorGroup;
		private ColibriGridColumn grdColibriUser;
		private ColibriGridColumn grdResultSequence;
		private ColibriGridColumn grdPrefilledAmount;
		private ColibriGridColumn grdTotalAmount;
		private IContainer components;
		/// <summary>
		/// Declared next to the progress panel and its labels and cancel button.
		/// </summary>
		private GlassPane glassPane;
		private PanelControl panelProgressInfo;
		private LabelControl lblMaxCountItem;
		private LabelControl lblOf;
		private LabelControl lblCountItem;
		private LabelControl lblProgressName;
		private ProgressBarControl progress;
		private LabelControl lblDeleting;
		private LabelControl lblProgressItem;
		private LabelControl lblMaxCountProgress;
		private LabelControl label2;
		private LabelControl lblProgressCount;
		private LabelControl lblItemName;
		private SimpleButton btnProgressCancel;
		private LabelControl lblProgress;
		/// <summary>
		/// Declared with the scrollable detail area and the detachable detail control below.
		/// </summary>
		private SplitContainerControl splitContainerControlDetails;
		private ColibriGridColumn gridColumnL;
		private ColibriGridColumn gridColumnA;
		private ColibriGridColumn gridColumnB;
		private ColibriGridColumn gridColumnC;
		private ColibriGridColumn gridColumnH;
		private RepositoryItemTextEdit repositoryItemTextEditLabCh;
		private ColibriGridColumn gridColumnFolderName;
		private XtraScrollableControl scrollableControlDetailsView;
		private DetachableUserControl detachableControlDetails;
		/// <summary>
		/// The filter edit and the panel that holds it.
		/// </summary>
		private ButtonEdit buttonEditFilter;
		private PanelControl panelControlFilter;
		private ColibriGridColumn gridColumnStatus;
		private ColibriGridColumn gridColumnReportType;
		private ColibriGridColumn gridColumnMemo;
		private ColibriGridColumn gridColumnDL;
		private ColibriGridColumn gridColumnDa;
		private ColibriGridColumn gridColumnDb;
		private ColibriGridColumn gridColumnDC;
		private ColibriGridColumn gridColumnDH;
		private ColibriGridColumn gridColumnDE;
		private ColibriGridColumn gridColumnID;
		private ColibriGridColumn gridColumnSampleCode;
		private ColibriGridColumn gridColumnAbsoluteCost;
		private ColibriGridColumn gridColumnRelativeCost;
		private ColibriGridColumn gridColumnNormalizedCost;
		private ColibriGridColumn grdRecipeName;
		private ColibriGridColumn grdProducedDate;
		private ColibriGridColumn grdColorantSetName;
		private ColibriGridColumn grdUserName;
		private ColibriGridColumn grdPrefilledName;
		private ColibriGridColumn grdCanName;
		private ColibriGridColumn grdNumberOfCansString;
		private ColibriGridColumn grdRealTotalAmount;
		private ColibriGridColumn grdMachineName;
		private ColibriGridColumn grdResultCode;
		private ColibriGridColumn gridColumnPath;
		private ColibriGridColumn gridColumnRecipeType;
		private ColibriGridColumn gridColumnStatusInfo;
		private ColibriGridColumn grdColorantsetName2;
		/// <summary>
		/// The only Bar field declared here; the four BarDockControl fields above are the dock
		/// areas of barMenuManager.
		/// </summary>
		private Bar barStatusBar;
		private ColibriGridColumn gridColumnMi1;
		private ColibriGridColumn gridColumnMi2;
		private ColibriGridColumn gridColumnTargetContrast;
		private ColibriGridColumn gridColumnRecipeContrast;
		private ColibriGridColumn gridColumnDeltaContrast;
		private ColibriGridColumn gridColumnContrast;
		private ColibriGridColumn grdCreationDate;

		#endregion
    }
}
