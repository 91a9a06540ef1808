/*
 * Drives a three-step recipe search window whose Folder, Filter and Result panels share one area,
 * with only one panel shown at a time. Initialize walks the control tree, collects every
 * RootControl and gives each the same SearchController. Search, export and save first validate all
 * RootControls and then pull their values into the controller's ExtendedSearchBO. Search and
 * export run asynchronously: the searchIsPending flag turns a second click into a cancel, and the
 * completion handlers restore the grid binding, cursor and progress bar. Closing the form cancels
 * any running search and stores the current criteria as the default search.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Client;
using Selratia.Controls.InfiniteProgressbar;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Images;
using Selratia.ImportExportUI;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Message.Windows;
using C5.Windows.Utils;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Selratia.Search.Controls;

namespace Selratia.Search.ExtendedSearch
{
    /// <summary>
    /// Initialize must run before validation, search, save or load, because myRootControls and
    /// SearchController stay null until then.
    /// </summary>
    public class ExtendedRecipeSearchForm : RootForm
    {
        /// <summary>
        /// Can be null when no object factory is available, which is why it is only used with the
        /// null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        private static readonly Literals Lit = Literals.Instance;

        #region fields
        /// <summary>
        /// Set at the start of a search or export and reset by the completion handlers, by a cancel
        /// or by a failed validation. While it is set, another click on search or export cancels
        /// instead of starting a new search.
        /// </summary>
        bool searchIsPending;
        /// <summary>
        /// Changed only by GotoPanel. The forward and backward buttons add or subtract 1 from its
        /// integer value.
        /// </summary>
        PanelNumber currentPanelNumber;
        private SearchController searchController;
        #region Controls (auto filled)
        /// <summary>
        /// Holds every RootControl found under the form, in depth-first order. Null until
        /// InitRootControls runs from Initialize.
        /// </summary>
        private IList<RootControl> myRootControls;
        #endregion

        #endregion
        #region Constructor and Destructor

        /// <summary>
        /// Showing the Filter panel here is possible before Initialize, because GotoPanel only
        /// touches SearchController when it switches to Result.
        /// </summary>
        public ExtendedRecipeSearchForm()
        {
            searchController = null;
            searchIsPending = false;
            InitializeComponent();

            Icon = ImageLoader.Instance.GetSearchRecipeIcon();

            // Each panel's Tag holds its PanelNumber, so GotoTabPageWithControl can find the panel
            // of any nested control by walking up its parents.
            panelControlFolder.Dock = DockStyle.Fill;
            panelControlFolder.Tag = PanelNumber.Folder;

            panelControlFilter.Dock = DockStyle.Fill;
            panelControlFilter.Tag = PanelNumber.Filter;

            panelControlResult.Dock = DockStyle.Fill;
            panelControlResult.Tag = PanelNumber.Result;

            // Copies the folder control's label text into the label on the Filter panel whenever
            // that text changes.
            recipeSearchFolderControl.LabelFolder.TextChanged += new System.EventHandler(this.LabelFolder_TextChanged);
            recipeSearchStandardPropsControl.checkEditProducedRecipes.CheckedChanged += new System.EventHandler(this.RadioGroupProducedRecipeSelectedIndexChanged);

            // The progress bar starts hidden and only runs between StartOsProgress and
            // StopOsProgress.
            StopOsProgress();
            GotoPanel(PanelNumber.Filter);
        }
        /// <summary>
        /// Shows or hides the production-data custom properties to match the produced-recipes
        /// checkbox. It is also called with null arguments to resync after data has been pushed
        /// into the controls.
        /// </summary>
        private void RadioGroupProducedRecipeSelectedIndexChanged(
            object sender,
            System.EventArgs e)
        {
            customPropertiesControl.ShowProdDataProperties = recipeSearchStandardPropsControl.checkEditProducedRecipes.Checked;
        }
        private void LabelFolder_TextChanged(object sender, System.EventArgs e)
        {
            this.labelFolder.Text = recipeSearchFolderControl.LabelFolder.Text; 
        }
        #endregion

        #region properties

        /// <summary>
        /// The controller shared by this form and all its RootControls. Initialize creates it only
        /// when none has been assigned yet.
        /// </summary>
        protected SearchController SearchController
        {
            [System.Diagnostics.DebuggerStepThrough]
            set { this.searchController = value; }
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.searchController; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Initialize the view
        /// </summary>
        /// <param name="args"> object containing settings</param>
        /// <param name="settings">object containing ViewSettings</param>
        public override void Initialize(TaskArgumentsHolder args, Microsoft.ApplicationBlocks.UIProcess.ViewSettings settings)
        {
            if (this.SearchController == null)
            {
                this.SearchController = new SearchController();
            }
            // The tree has to be scanned before the loop below, which hands the same controller to
            // every RootControl found.
            InitRootControls();

            foreach (RootControl control in this.myRootControls)
            {
                control.SearchController = this.SearchController;
            }
            // Gives the controller a back-reference so it can call into this form.
            this.SearchController.ExtendedRecipeSearchForm = this;

            //set initial searchmode
            if (null != args)
            {
			    args.SetMdiParentOnFormIfAvailable(this);

                // Any other argument type is ignored, so result action groups and the parent
                // controller are only taken from a SearchTaskArgumentContainer.
                SearchTaskArgumentContainer c = args.TaskArguments as SearchTaskArgumentContainer;
                if (c != null)
                {
                    if ((null != c.SearchActionGroups) && (null != this.recipeSearchResultControl))
                    {
                        this.recipeSearchResultControl.SearchActionGroups = c.SearchActionGroups;
                    }
                    if (null != c.ParentController)
                    {
                        // The as-cast leaves MainController null when the parent controller is of
                        // another type.
                        this.SearchController.MainController = c.ParentController as MainController;
                    }
                }
            }

            // Brings the custom-properties view in line with the checkbox state it starts with.
            RadioGroupProducedRecipeSelectedIndexChanged(null, null);
        }
        private void InitRootControls()
        {
            myRootControls = new List<RootControl>();
            SearchAndAddRootControls(this);
        }
        /// <summary>
        /// Recurses through the whole control tree, including RootControls nested inside other
        /// RootControls. This pre-order decides which invalid control IsValid reports first.
        /// </summary>
        private void SearchAndAddRootControls(Control control)
        {
            RootControl root = control as RootControl;
            if (root != null)
            {
                myRootControls.Add(root);
            }

            foreach (Control child in control.Controls)
            {
                SearchAndAddRootControls(child);
            }
        }
        /// <summary>
        /// Only 0 to 2 are accepted, matching PanelNumber. For example, forward on Result (2) asks
        /// for 3 and backward on Folder (0) asks for -1, and both are ignored.
        /// </summary>
        private void GotoTabPage(int newPageIndex)
        {
            if ((newPageIndex >= 0) && (newPageIndex <= 2))
            {
                PanelNumber p = (PanelNumber)newPageIndex;
                GotoPanel(p);
            }
        }
        private void buttonForward_Click(object sender, System.EventArgs e)
        {
            GotoTabPage((int)(this.currentPanelNumber) + 1);
        }

        private void buttonBackwards_Click(object sender, System.EventArgs e)
        {
            GotoTabPage((int)(this.currentPanelNumber) - 1);
        }

        /// <summary>
        /// Loads saved criteria into the business object, then pushes them into the controls.
        /// PropagateData also runs when the dialog is cancelled, which re-pushes the current
        /// business-object values. Any exception is reported as a fatal error.
        /// </summary>
        private void buttonLoadSearch_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value;
                openFileDialog.ValidateNames = true;
                openFileDialog.Title = Lit.GetLiteral("LOAD_RECIPE_SEARCH");
                openFileDialog.Filter = Lit.GetLiteral("ALL_FILES") + Lit.GetLiteral("LOAD_RECIPE_FILEMASK");
                // FilterIndex is one-based, so 2 selects the second filter entry in the combined
                // filter string.
                openFileDialog.FilterIndex = 2;
                openFileDialog.DefaultExt = "*.csf";
                openFileDialog.AddExtension = true;
                openFileDialog.CheckPathExists = true;

                if (DialogResult.OK == openFileDialog.ShowDialog(this))
                {
                    searchController.IsBusy = true;
                    // Old results are cleared before loading so the grid does not show hits that
                    // belong to the previous criteria.
                    ClearSearchResults();
                    this.SearchController.ExtendedSearchBO.LoadFromFile(openFileDialog.FileName);
                    string selectedPath = Path.GetDirectoryName(openFileDialog.FileName);
                    // Remembers the chosen directory so the next load or save dialog opens there.
                    UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value = selectedPath;
                    searchController.IsBusy = false;
                }
                PropagateData();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        /// <summary>
        /// Saving needs valid input. CollectData runs before the dialog so the business object
        /// holds the current control values when SaveToFile writes them.
        /// </summary>
        private void buttonSaveSearch_Click(object sender, System.EventArgs e)
        {
            RootControl invalidControl = IsValid();
            if (invalidControl == null)
            {
                CollectData();                
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value;
                saveFileDialog.ValidateNames = true;
                saveFileDialog.Title = Lit.GetLiteral("SAVE_RECIPE_SEARCH");
                saveFileDialog.Filter = Lit.GetLiteral("ALL_FILES") + Lit.GetLiteral("SAVE_RECIPE_FILEMASK");
                saveFileDialog.FilterIndex = 2;
                saveFileDialog.DefaultExt = "*.csf";
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckPathExists = true;

                if (DialogResult.OK == saveFileDialog.ShowDialog(this))
                {
                    this.SearchController.ExtendedSearchBO.SaveToFile(saveFileDialog.FileName);
                    string selectedPath = Path.GetDirectoryName(saveFileDialog.FileName);
                    UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value = selectedPath; 
                }
            }
            else
            {
                // Passes the control itself, while the search paths pass its Parent.
                // GotoTabPageWithControl walks up the parents either way.
                GotoTabPageWithControl(invalidControl);
            }
        }
        /// <summary>
        /// Clears and re-validates every RootControl instead of stopping at the first failure, so
        /// each control can show its own errors. Returns the first invalid control in tree order,
        /// or null when all are valid.
        /// </summary>
        public RootControl IsValid()
        {
            RootControl firstInvalidControl = null;
            foreach (RootControl control in this.myRootControls)
            {
                control.ClearErrorProviders();

                if (!control.IsValid())
                {
                    if (firstInvalidControl == null)
                    {
                        firstInvalidControl = control;
                    }
                }

            }

            return firstInvalidControl;
        }
        /// <summary>
        /// Pushes the business-object values into every RootControl, which is the reverse of
        /// CollectData. It then resyncs the production-data properties with the refreshed checkbox.
        /// </summary>
        protected void PropagateData()
        {
            foreach (RootControl control in this.myRootControls)
            {
                control.PropagateData();
            }
            RadioGroupProducedRecipeSelectedIndexChanged(null, null);
        }
        /// <summary>
        /// Pulls the values of every RootControl into the business object. It has to run before a
        /// search or save reads the criteria.
        /// </summary>
        public void CollectData()
        {
            foreach (RootControl control in this.myRootControls)
            {
                control.CollectData();
            }
        }

        /// <summary>
        /// Works like ExecuteSearch but does not switch to the Result panel. It lifts the record
        /// limit to Int16.MaxValue (32767) and exports the hits in its own completion handler. The
        /// search button shows the cancel text while an export runs.
        /// </summary>
        private void buttonExport_Click(object sender, System.EventArgs e)
        {
            if (!searchIsPending)
            {
                searchIsPending = true;
                searchController.IsBusy = true;
                this.Cursor = Cursors.WaitCursor;
                StartOsProgress();
                RootControl invalidControl = IsValid();
                if (invalidControl == null)
                {
                    ClearSearchResults();
                    CollectData();
                    this.buttonSearch.Text = Lit.GetLiteral("CANCEL");
                    this.buttonSearch.Cursor = Cursors.Arrow;
                    // The grid is detached from the result table while the worker fills it. Every
                    // path that ends the search must reset DataMember to "SearchResult" and call
                    // EndUpdate to balance this BeginUpdate.
                    this.recipeSearchResultControl.gridControlRecipes.BeginUpdate();
                    this.recipeSearchResultControl.gridControlRecipes.DataMember = null;
                    this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow.MaxRecords = Int16.MaxValue;

                    this.SearchController.ExtendedSearchBO.AsyncSearch(new RunWorkerCompletedEventHandler(this.AsyncSearch_RunWorkerCompletedForExport));
                }
                else
                {
                    GotoTabPageWithControl(invalidControl.Parent);
                    this.Cursor = Cursors.Default;
                    searchIsPending = false;
                    searchController.IsBusy = false;
                    StopOsProgress();
                }
            }
            else
            {
                // A second click while a search is pending cancels it and restores the button,
                // cursor, progress bar and grid binding right away.
                this.SearchController.ExtendedSearchBO.CancelAsyncSearch();
                this.buttonSearch.Text = Lit.GetLiteral("SEARCH");
                this.Cursor = Cursors.Default;
                this.buttonSearch.Cursor = Cursors.Default;
                searchIsPending = false;
                searchController.IsBusy = false;
                StopOsProgress();
                this.recipeSearchResultControl.gridControlRecipes.DataMember = "SearchResult";
                this.recipeSearchResultControl.gridControlRecipes.EndUpdate();
            }
        }

        private void buttonSearch_Click(object sender, System.EventArgs e)
        {
            ExecuteSearch(false);
        }

        /// <summary>
        /// Starts an asynchronous search, or cancels the running one. When clearSearchCriterias is
        /// true, the standard properties are reset after the controls have been collected, so that
        /// only master recipes are searched and custom properties and the reference color are
        /// ignored. The reset values are not pushed back into the controls.
        /// </summary>
        public void ExecuteSearch(bool clearSearchCriterias)
        {
            if (!searchIsPending)
            {
                searchIsPending = true;
                searchController.IsBusy = true;                
                this.Cursor = Cursors.WaitCursor;
                StartOsProgress();
                RootControl invalidControl = IsValid();
                if (invalidControl == null)
                {
                    ClearSearchResults();
                    CollectData();
                    this.buttonSearch.Text = Lit.GetLiteral("CANCEL");
                    this.buttonSearch.Cursor = Cursors.Arrow;
                    // Switching to Result also accepts pending DataSet changes and runs
                    // CollectData a second time, before the optional reset below.
                    GotoResultTabPage();
                    if (clearSearchCriterias)
                    {
                        ExtendedSearchDS.StandardPropertiesRow stdRow = this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow;
                        stdRow.SetNameNull();
                        stdRow.SetColorantSet_OIDNull();
                        stdRow.SetIngredient_OIDNull();
                        stdRow.SetModified_BeforeNull();
                        stdRow.SetModified_AfterNull();
                        stdRow.SetResultCodeNull();
                        stdRow.IncludeMasterRecipes = true;
                        stdRow.IncludeInProductionRecipes = false;
                        stdRow.IncludeDevelopmentRecipes = false;
                        stdRow.IncludeProducedRecipes = false;
						this.SearchController.ExtendedSearchBO.CustomPropertiesSet.Clear();
						this.SearchController.ExtendedSearchBO.ReferenceColorSet.ReferenceColor.DataRow.IncludeInSearch = false;
                    }
                    this.recipeSearchResultControl.gridControlRecipes.BeginUpdate();
                    this.recipeSearchResultControl.gridControlRecipes.DataMember = null;
                    // Asks for one record more than the user limit so the completion handler can
                    // detect a cut-off. For example, a limit of 100 queries 101, and the handler
                    // sets MaxRecords back to 100.
                    this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow.MaxRecords = (Int16)(UserSettings.Instance.MaxRecords + 1);

                    this.SearchController.ExtendedSearchBO.AsyncSearch(new RunWorkerCompletedEventHandler(this.AsyncSearch_RunWorkerCompleted));
                }
                else
                {
                    // Jumps to the panel that holds the first invalid control, then undoes the
                    // busy state set above.
                    GotoTabPageWithControl(invalidControl.Parent);
                    this.Cursor = Cursors.Default;
                    searchIsPending = false;
                    searchController.IsBusy = false;
                    StopOsProgress();
                }
            }
            else
            {
                this.SearchController.ExtendedSearchBO.CancelAsyncSearch();
                this.buttonSearch.Text = Lit.GetLiteral("SEARCH");
                this.Cursor = Cursors.Default;
                this.buttonSearch.Cursor = Cursors.Default;
                searchIsPending = false;
                searchController.IsBusy = false;
                StopOsProgress();
                this.recipeSearchResultControl.gridControlRecipes.DataMember = "SearchResult";
                this.recipeSearchResultControl.gridControlRecipes.EndUpdate();
            }
        }

        private void StartOsProgress()
        {
            this.osProgress.Visible = true;
            this.osProgress.AutoProgress = true;
        }

        private void StopOsProgress()
        {
            this.osProgress.Visible = false;
            this.osProgress.AutoProgress = false;
        }

        private void ClearSearchResults()
        {
            this.recipeSearchResultControl.resultDetailView.Reset();
            this.SearchController.ExtendedSearchBO.ClearSearchResults();
        }

        /// <summary>
        /// Completion of a normal search. It first undoes the +1 added to MaxRecords, then warns
        /// when the hit count reaches the limit; with a limit of 100, exactly 100 hits also shows
        /// the message. It does not read e.Error or e.Cancelled.
        /// </summary>
        private void AsyncSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ExtendedSearchDS.StandardPropertiesRow maxRecordRow = this.SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow;
            int maxRecords = maxRecordRow.MaxRecords - 1;
            maxRecordRow.MaxRecords = (Int16)maxRecords;

            if (this.SearchController.ExtendedSearchBO.SearchResultSet.DataTable.Count >= maxRecords)
            {
                string cmd = Lit.GetLiteral("TOO_MANY_SEARCH_RESULTS");
                MessageBoxHelper.Instance.Information(cmd);
            }
            // Clears the result OID in the criteria row after the search.
            maxRecordRow.SetResult_OIDNull();
            // Fills in colorant set names, folder paths and custom property values for the rows
            // that were found.
            this.searchController.FillColorantSetNames();
            this.searchController.FillFolderPathNames();
            this.searchController.FillCustomProperties();
            this.buttonSearch.Text = Lit.GetLiteral("SEARCH");
            this.Cursor = Cursors.Default;
            this.buttonSearch.Cursor = Cursors.Default;
            this.searchIsPending = false;
            this.StopOsProgress();
            this.searchController.IsBusy = false;
            // Rebinds and ends the update started in ExecuteSearch, so the grid shows the new
            // rows.
            this.recipeSearchResultControl.gridControlRecipes.DataMember = "SearchResult";
            this.recipeSearchResultControl.gridControlRecipes.EndUpdate();
            GotoResultTabPage();
        }

        /// <summary>
        /// Completion of an export search. Only when the worker reported no error does it load the
        /// full data of each hit by Result_OID and ResultSequence, merge everything into one
        /// ResultDS and write it as XML. The UI is restored in every case. MaxRecords is left at
        /// Int16.MaxValue, and ExecuteSearch sets it again before each normal search.
        /// </summary>
        private void AsyncSearch_RunWorkerCompletedForExport(object sender, RunWorkerCompletedEventArgs e)
        {            
            if (e.Error == null)
            {
                Log?.Info("Search for export is finished. Loaded results: " + this.SearchController.ExtendedSearchBO.SearchResultSet.DataTable.Count.ToString());

                ResultDS exportDS = new ResultDS();
                FastDataSetMerger merger = new FastDataSetMerger(exportDS);
                foreach (ExtendedSearchDS.SearchResultRow row in SearchController.ExtendedSearchBO.SearchResultSet.DataTable)
                {
                    ResultDS tmpDS = new ResultDS();
                    // A new ResultDO is created and disposed for each row.
                    using (ResultDO downloader = new ResultDO())
                    {
                        tmpDS = downloader.GetResult(tmpDS, row.Result_OID, (int)row.ResultSequence);
                    }
                    merger.Merge(tmpDS);
                }
                ImporterExporter exporter = new ImporterExporter();
                exporter.RecipeToXml(exportDS, null, true, FileMode.Create);
            }

            this.buttonSearch.Text = Lit.GetLiteral("SEARCH");
            this.Cursor = Cursors.Default;
            this.buttonSearch.Cursor = Cursors.Default;
            this.searchIsPending = false;
            this.StopOsProgress();
            this.searchController.IsBusy = false;
            this.recipeSearchResultControl.gridControlRecipes.DataMember = "SearchResult";
            this.recipeSearchResultControl.gridControlRecipes.EndUpdate();
        }
        /// <summary>
        /// Walks up until it finds an ancestor with any non-null Tag. It only switches panels when
        /// that Tag is a PanelNumber, so stopping at a control whose Tag is something else does
        /// nothing.
        /// </summary>
        public void GotoTabPageWithControl(Control control)
        {
            while (control != null && (control.Tag == null && !(control.Tag is PanelNumber)))
            {
                control = control.Parent;
            }
            if (control != null && control.Tag != null && control.Tag is PanelNumber)
            {
                GotoPanel((PanelNumber)control.Tag);
            }
        }
        public void GotoResultTabPage()
        {
            GotoPanel(PanelNumber.Result);
        }

        /// <summary>
        /// Also triggered by Esc, because this button is the form's CancelButton.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Cancels the search before SaveToDefaultSearch so no worker keeps writing results while
        /// the criteria are stored.
        /// </summary>
        private void ExtendedRecipeSearchForm_FormClosing(
            object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
			this.SearchController.ExtendedSearchBO.CancelAsyncSearch();
            this.SearchController.SaveToDefaultSearch();
        }

        /// <summary>
        /// Unsubscribes the form's own handlers, then tells the controller that the search form is
        /// gone.
        /// </summary>
        private void ExtendedRecipeSearchForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.ExtendedRecipeSearchForm_FormClosing);
            this.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(this.ExtendedRecipeSearchForm_FormClosed);
            this.KeyDown -= new KeyEventHandler(this.ExtendedRecipeSearchForm_KeyDown);
            this.SearchController.SearchFormClosed();
        }
        /// <summary>
        /// Shows exactly one panel and presses the matching bar button.
        /// </summary>
        private void GotoPanel(PanelNumber panelNumber)
        {
            this.currentPanelNumber = panelNumber;

            this.panelControlFolder.Visible = (panelNumber == PanelNumber.Folder);
            this.barButtonFolder.Down = (panelNumber == PanelNumber.Folder);

            this.panelControlFilter.Visible = (panelNumber == PanelNumber.Filter);
            this.barButtonFilter.Down = (panelNumber == PanelNumber.Filter);
            
            this.panelControlResult.Visible = (panelNumber == PanelNumber.Result);
            this.barButtonResult.Down = (panelNumber == PanelNumber.Result);

            // Entering Result accepts pending DataSet changes and collects the current control
            // values into the business object.
            if (currentPanelNumber == PanelNumber.Result)
            {
                this.SearchController.ExtendedSearchBO.DataSet.AcceptChanges();
                CollectData();
            }
        }

        /// <summary>
        /// EventArgs overload used by the click handlers of the two folder labels. It opens the
        /// Folder panel just like the bar button.
        /// </summary>
        private void barButtonFolder_ItemClick(object sender, EventArgs e)
        {
            GotoPanel(PanelNumber.Folder);
        }

        private void barButtonFolder_ItemClick(
            object sender,
            DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GotoPanel(PanelNumber.Folder);
        }

        private void barButtonFilter_ItemClick(
            object sender,
            DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GotoPanel(PanelNumber.Filter);
        }

        private void barButtonResult_ItemClick(
            object sender,
            DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GotoPanel(PanelNumber.Result);
        }
        /// <summary>
        /// KeyPreview is on, so the form sees these keys first. Alt+Left and Alt+Right step between
        /// panels, Alt+Home opens Folder and Alt+End opens Result. The bar handlers ignore their
        /// event arguments, so passing null is fine.
        /// </summary>
        private void ExtendedRecipeSearchForm_KeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Alt)
            {
                switch (keyEventArgs.KeyValue)
                {
                    case ((int)System.Windows.Forms.Keys.Left):
                        buttonBackwards_Click(sender, keyEventArgs); keyEventArgs.Handled = true; break;
                    case ((int)System.Windows.Forms.Keys.Right):
                        buttonForward_Click(sender, keyEventArgs); keyEventArgs.Handled = true; break;
                    case ((int)System.Windows.Forms.Keys.Home):
                        barButtonFolder_ItemClick(sender, null);   keyEventArgs.Handled = true; break;
                    case ((int)System.Windows.Forms.Keys.End):
                        barButtonResult_ItemClick(sender, null);   keyEventArgs.Handled = true; break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Passes the folder selection to the folder control, which updates the folder label
        /// mirrored by LabelFolder_TextChanged.
        /// </summary>
        public void SetFolder(Guid folderOid)
        {
            this.recipeSearchFolderControl.SelectFolder(folderOid);
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Disposes the designer container, which holds the bar manager, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Code generated with the designer
        /// <summary>
        /// Values double as indexes: GotoTabPage casts 0 to 2 back to these values, so their order
        /// is the forward and backward order of the panels.
        /// </summary>
        private enum PanelNumber
        {
            Folder = 0,
            Filter = 1,
            Result = 2
        }
#pragma warning disable IDE1006 // Benennungsstile
        private DevExpress.XtraEditors.SimpleButton buttonSearch;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.PanelControl panelControlMain;
        private DevExpress.XtraBars.BarManager barManagerRecipeSearch;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonFolder;
        private DevExpress.XtraBars.BarButtonItem barButtonFilter;
        private DevExpress.XtraBars.BarButtonItem barButtonResult;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private PanelControl panelControlButtons;
        private PanelControl panelControlRight;
        private PanelControl panelControlFolder;
        private PanelControl panelControlResult;
        private RecipeSearchFolderControl recipeSearchFolderControl;
        private PanelControl panelControlFilter;
        /// <summary>
        /// Internal, so code outside this form in the same assembly can reach the result grid.
        /// </summary>
        internal RecipeSearchResultControl recipeSearchResultControl;
        private RecipeSearchReferenceColor recipeSearchReferenceColor;
        private RecipeSearchStandardPropsControl recipeSearchStandardPropsControl;
        private RecipeSearchCustomPropsControl customPropertiesControl;
        private LabelControl labelFolder;
        private SimpleButton buttonExport;
        /// <summary>
        /// Animated only while a search or export is running.
        /// </summary>
        private OSProgress osProgress;
#pragma warning restore IDE1006 // Benennungsstile
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedRecipeSearchForm));
            DevExpress.XtraEditors.SimpleButton buttonForward = new DevExpress.XtraEditors.SimpleButton();
            DevExpress.XtraEditors.SimpleButton buttonBackwards = new DevExpress.XtraEditors.SimpleButton();
            DevExpress.XtraEditors.SimpleButton buttonLoadSearch = new DevExpress.XtraEditors.SimpleButton();
            DevExpress.XtraEditors.SimpleButton buttonSaveSearch = new DevExpress.XtraEditors.SimpleButton();
            DevExpress.XtraEditors.LabelControl label1 = new DevExpress.XtraEditors.LabelControl();
            this.recipeSearchStandardPropsControl = new RecipeSearchStandardPropsControl();
            this.customPropertiesControl = new RecipeSearchCustomPropsControl();
            this.buttonSearch = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            this.panelControlFilter = new DevExpress.XtraEditors.PanelControl();
            this.labelFolder = new DevExpress.XtraEditors.LabelControl();
            this.recipeSearchReferenceColor = new RecipeSearchReferenceColor();
            this.panelControlResult = new DevExpress.XtraEditors.PanelControl();
            this.recipeSearchResultControl = new RecipeSearchResultControl();
            this.panelControlFolder = new DevExpress.XtraEditors.PanelControl();
            this.recipeSearchFolderControl = new RecipeSearchFolderControl();
            this.barManagerRecipeSearch = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonFolder = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonFilter = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonResult = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelControlButtons = new DevExpress.XtraEditors.PanelControl();
            this.osProgress = new Selratia.Controls.InfiniteProgressbar.OSProgress();
            this.panelControlRight = new DevExpress.XtraEditors.PanelControl();
            this.buttonExport = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFilter)).BeginInit();
            this.panelControlFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlResult)).BeginInit();
            this.panelControlResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFolder)).BeginInit();
            this.panelControlFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerRecipeSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).BeginInit();
            this.panelControlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRight)).BeginInit();
            this.panelControlRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonForward
            // 
            resources.ApplyResources(buttonForward, "buttonForward");
            buttonForward.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonForward.Appearance.Font")));
            buttonForward.Appearance.Options.UseFont = true;
            buttonForward.Name = "buttonForward";
            buttonForward.Click += new System.EventHandler(this.buttonForward_Click);
            // 
            // buttonBackwards
            // 
            resources.ApplyResources(buttonBackwards, "buttonBackwards");
            buttonBackwards.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonBackwards.Appearance.Font")));
            buttonBackwards.Appearance.Options.UseFont = true;
            buttonBackwards.Name = "buttonBackwards";
            buttonBackwards.Click += new System.EventHandler(this.buttonBackwards_Click);
            // 
            // buttonLoadSearch
            // 
            resources.ApplyResources(buttonLoadSearch, "buttonLoadSearch");
            buttonLoadSearch.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonLoadSearch.Appearance.Font")));
            buttonLoadSearch.Appearance.Options.UseFont = true;
            buttonLoadSearch.Appearance.Options.UseTextOptions = true;
            buttonLoadSearch.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            buttonLoadSearch.Name = "buttonLoadSearch";
            buttonLoadSearch.Click += new System.EventHandler(this.buttonLoadSearch_Click);
            // 
            // buttonSaveSearch
            // 
            resources.ApplyResources(buttonSaveSearch, "buttonSaveSearch");
            buttonSaveSearch.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonSaveSearch.Appearance.Font")));
            buttonSaveSearch.Appearance.Options.UseFont = true;
            buttonSaveSearch.Appearance.Options.UseTextOptions = true;
            buttonSaveSearch.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            buttonSaveSearch.Name = "buttonSaveSearch";
            buttonSaveSearch.Click += new System.EventHandler(this.buttonSaveSearch_Click);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
            label1.Name = "label1";
            label1.Click += new System.EventHandler(this.barButtonFolder_ItemClick);
            // 
            // recipeSearchStandardPropsControl
            // 
            resources.ApplyResources(this.recipeSearchStandardPropsControl, "recipeSearchStandardPropsControl");
            this.recipeSearchStandardPropsControl.Name = "recipeSearchStandardPropsControl";
            // 
            // recipeSearchCustomPropsControl
            // 
            resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
            this.customPropertiesControl.Name = "customPropertiesControl";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonSearch.Appearance.Font")));
            this.buttonSearch.Appearance.Options.UseFont = true;
            this.buttonSearch.Appearance.Options.UseTextOptions = true;
            this.buttonSearch.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Appearance.Font")));
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.Appearance.Options.UseTextOptions = true;
            this.buttonCancel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelControlMain
            // 
            this.panelControlMain.Appearance.Options.UseBackColor = true;
            this.panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlMain.Controls.Add(this.panelControlFilter);
            this.panelControlMain.Controls.Add(this.panelControlResult);
            this.panelControlMain.Controls.Add(this.panelControlFolder);
            resources.ApplyResources(this.panelControlMain, "panelControlMain");
            this.panelControlMain.Name = "panelControlMain";
            // 
            // panelControlFilter
            // 
            resources.ApplyResources(this.panelControlFilter, "panelControlFilter");
            this.panelControlFilter.Appearance.Options.UseBackColor = true;
            this.panelControlFilter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFilter.Controls.Add(this.customPropertiesControl);
            this.panelControlFilter.Controls.Add(label1);
            this.panelControlFilter.Controls.Add(this.labelFolder);
            this.panelControlFilter.Controls.Add(this.recipeSearchStandardPropsControl);
            this.panelControlFilter.Controls.Add(this.recipeSearchReferenceColor);
            this.panelControlFilter.Name = "panelControlFilter";
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelFolder.Appearance.Font")));
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Click += new System.EventHandler(this.barButtonFolder_ItemClick);
            // 
            // recipeSearchReferenceColor
            // 
            resources.ApplyResources(this.recipeSearchReferenceColor, "recipeSearchReferenceColor");
            this.recipeSearchReferenceColor.Name = "recipeSearchReferenceColor";
            // 
            // panelControlResult
            // 
            this.panelControlResult.Appearance.Options.UseBackColor = true;
            this.panelControlResult.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlResult.Controls.Add(this.recipeSearchResultControl);
            resources.ApplyResources(this.panelControlResult, "panelControlResult");
            this.panelControlResult.Name = "panelControlResult";
            // 
            // recipeSearchResultControl
            // 
            resources.ApplyResources(this.recipeSearchResultControl, "recipeSearchResultControl");
            this.recipeSearchResultControl.MultiSelect = false;
            this.recipeSearchResultControl.Name = "recipeSearchResultControl";
            this.recipeSearchResultControl.SearchActionGroups = null;
            // 
            // panelControlFolder
            // 
            this.panelControlFolder.Appearance.Options.UseBackColor = true;
            this.panelControlFolder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFolder.Controls.Add(this.recipeSearchFolderControl);
            resources.ApplyResources(this.panelControlFolder, "panelControlFolder");
            this.panelControlFolder.Name = "panelControlFolder";
            // 
            // recipeSearchFolderControl
            // 
            resources.ApplyResources(this.recipeSearchFolderControl, "recipeSearchFolderControl");
            this.recipeSearchFolderControl.Name = "recipeSearchFolderControl";
            // 
            // barManagerRecipeSearch
            // 
            this.barManagerRecipeSearch.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManagerRecipeSearch.DockControls.Add(this.barDockControlTop);
            this.barManagerRecipeSearch.DockControls.Add(this.barDockControlBottom);
            this.barManagerRecipeSearch.DockControls.Add(this.barDockControlLeft);
            this.barManagerRecipeSearch.DockControls.Add(this.barDockControlRight);
            this.barManagerRecipeSearch.Form = this;
            this.barManagerRecipeSearch.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonFolder,
            this.barButtonFilter,
            this.barButtonResult});
            this.barManagerRecipeSearch.MaxItemId = 4;
            this.barManagerRecipeSearch.StatusBar = this.bar1;
            // 
            // bar1
            // 
            this.bar1.BarItemHorzIndent = 12;
            this.bar1.BarName = "mnuBar1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonFilter),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonResult)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // barButtonFolder
            // 
            resources.ApplyResources(this.barButtonFolder, "barButtonFolder");
            this.barButtonFolder.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonFolder.Id = 1;
            this.barButtonFolder.Name = "barButtonFolder";
            this.barButtonFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFolder_ItemClick);
            // 
            // barButtonFilter
            // 
            resources.ApplyResources(this.barButtonFilter, "barButtonFilter");
            this.barButtonFilter.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonFilter.Down = true;
            this.barButtonFilter.Id = 2;
            this.barButtonFilter.Name = "barButtonFilter";
            this.barButtonFilter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFilter_ItemClick);
            // 
            // barButtonResult
            // 
            resources.ApplyResources(this.barButtonResult, "barButtonResult");
            this.barButtonResult.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonResult.Id = 3;
            this.barButtonResult.Name = "barButtonResult";
            this.barButtonResult.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonResult_ItemClick);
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
            // panelControlButtons
            // 
            resources.ApplyResources(this.panelControlButtons, "panelControlButtons");
            this.panelControlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlButtons.Controls.Add(this.buttonExport);
            this.panelControlButtons.Controls.Add(this.osProgress);
            this.panelControlButtons.Controls.Add(buttonLoadSearch);
            this.panelControlButtons.Controls.Add(buttonForward);
            this.panelControlButtons.Controls.Add(buttonSaveSearch);
            this.panelControlButtons.Controls.Add(buttonBackwards);
            this.panelControlButtons.Controls.Add(this.buttonSearch);
            this.panelControlButtons.Controls.Add(this.buttonCancel);
            this.panelControlButtons.Name = "panelControlButtons";
            // 
            // osProgress
            // 
            resources.ApplyResources(this.osProgress, "osProgress");
            this.osProgress.AutoProgressSpeed = 180;
            this.osProgress.IndicatorColor = System.Drawing.SystemColors.Highlight;
            this.osProgress.Name = "osProgress";
            this.osProgress.Position = 0;
            this.osProgress.ProgressStyle = Selratia.Controls.InfiniteProgressbar.OSProgress.OSProgressStyleConstants.vistaStyle;
            // 
            // panelControlRight
            // 
            this.panelControlRight.Appearance.Options.UseBackColor = true;
            this.panelControlRight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlRight.Controls.Add(this.panelControlMain);
            this.panelControlRight.Controls.Add(this.panelControlButtons);
            resources.ApplyResources(this.panelControlRight, "panelControlRight");
            this.panelControlRight.Name = "panelControlRight";
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButton1.Appearance.Font")));
            this.buttonExport.Appearance.Options.UseFont = true;
            this.buttonExport.Appearance.Options.UseTextOptions = true;
            this.buttonExport.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // ExtendedRecipeSearchForm
            // 
            this.AcceptButton = this.buttonSearch;
            resources.ApplyResources(this, "$this");
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelControlRight);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.KeyPreview = true;
            this.Name = "ExtendedRecipeSearchForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExtendedRecipeSearchForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExtendedRecipeSearchForm_FormClosed);
            this.KeyDown += new KeyEventHandler(this.ExtendedRecipeSearchForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFilter)).EndInit();
            this.panelControlFilter.ResumeLayout(false);
            this.panelControlFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlResult)).EndInit();
            this.panelControlResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFolder)).EndInit();
            this.panelControlFolder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManagerRecipeSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).EndInit();
            this.panelControlButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlRight)).EndInit();
            this.panelControlRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
