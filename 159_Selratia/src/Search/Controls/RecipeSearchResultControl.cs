/*
 * Shows the rows of the extended search's SearchResult table in a read-only grid and loads the
 * focused recipe from the database into the detail view beside it. The grid is rebound whenever
 * the control gets another SearchController, that controller raises ExtendedSearchBOChanged, or
 * PropagateData runs. Clicking an action button collects the SearchResult objects behind the
 * selected rows, turns each into a ResultDS with PrepareResult, hands them to the action and
 * executes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.DataBrowser.DetailView;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Search.ExtendedSearch;

namespace Selratia.Search.Controls
{
    /// <summary>
    /// The result page of the extended recipe search: the found recipes (the SearchResult table of the
    /// controller's ExtendedSearchBo) in a grid, the focused recipe in a result detail view, and one
    /// button per search action of the given action groups. An action gets the recipe(s) of the
    /// selected rows, prepared as its flags ask (auto-corrected copy, copy with the physical sample
    /// as standard, plain copy, saved for dispensing, or the original result).
    /// </summary>
    public class RecipeSearchResultControl : RootControl
    {
        private IList<SearchActionGroup> searchActionGroups;
        /// <summary>
        /// The controller this control's handler is attached to, kept so the handler can be removed
        /// from it after SearchController already points at a new one.
        /// </summary>
        private SearchController subscribedController;

        internal GridControl gridControlRecipes;
        internal GridView gridViewRecipes;
        internal ResultDetailView resultDetailView;
        private SplitContainerControl splitContainerControl;
        private FlowLayoutPanel panelActions;

        public RecipeSearchResultControl()
        {
            InitializeComponent();
            this.ControllerChanged += new EventHandler(this.OnControllerChanged);
        }

        /// <summary>
        /// Whether several recipes can be selected at once.
        /// </summary>
        [DefaultValue(true)]
        public bool MultiSelect
        {
            get { return gridViewRecipes.OptionsSelection.MultiSelect; }
            set { gridViewRecipes.OptionsSelection.MultiSelect = value; }
        }

        /// <summary>
        /// The actions offered on the found recipes, one button each, grouped in the order given.
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<SearchActionGroup> SearchActionGroups
        {
            get { return searchActionGroups; }
            set
            {
                searchActionGroups = value;
                // Every assignment rebuilds the buttons; assigning null removes them all and hides
                // the action panel.
                CreateActionButtons();
            }
        }

        /// <summary>
        /// The search results of the selected rows (the focused row when none is selected).
        /// </summary>
        public List<SearchResult> GetSelectedSearchResults()
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            if (SearchController?.ExtendedSearchBO == null)
            {
                return searchResults;
            }

            int[] rowHandles = gridViewRecipes.GetSelectedRows();
            if (rowHandles == null || rowHandles.Length == 0)
            {
                // If nothing is focused either, this handle yields no SearchResultRow below and
                // the list stays empty.
                rowHandles = new[] { gridViewRecipes.FocusedRowHandle };
            }

            foreach (int rowHandle in rowHandles)
            {
                ExtendedSearchDS.SearchResultRow row = gridViewRecipes.GetDataRow(rowHandle) as ExtendedSearchDS.SearchResultRow;
                if (row != null)
                {
                    // The grid row only supplies the key; the SearchResult comes from the business
                    // object's result set, and keys it does not know are left out, so the list can
                    // be shorter than the selection.
                    SearchResult searchResult = SearchController.ExtendedSearchBO.SearchResultSet.Instance(row.PrimaryKey);
                    if (searchResult != null)
                    {
                        searchResults.Add(searchResult);
                    }
                }
            }

            return searchResults;
        }

        internal override bool IsValid()
        {
            // Nothing on this page is entered by the user.
            return true;
        }

        internal override void PropagateData()
        {
            BindResults();
        }

        private void OnControllerChanged(object sender, EventArgs e)
        {
            // Detaching from the old controller first stops a replaced controller from still
            // triggering rebinds here, and keeps the handler from being attached twice when the
            // same controller is set again.
            if (subscribedController != null)
            {
                subscribedController.ExtendedSearchBOChanged -= this.OnExtendedSearchBOChanged;
            }
            subscribedController = SearchController;
            if (subscribedController != null)
            {
                subscribedController.ExtendedSearchBOChanged += this.OnExtendedSearchBOChanged;
            }
            BindResults();
        }

        private void OnExtendedSearchBOChanged(object sender, EventArgs e)
        {
            BindResults();
        }

        private void BindResults()
        {
            // Cleared on every rebind so the detail view never shows a recipe that is no longer in
            // the grid.
            resultDetailView.Reset();
            if (SearchController?.ExtendedSearchBO == null)
            {
                gridControlRecipes.DataSource = null;
                return;
            }

            // The grid gets the whole data set with DataMember naming the table; the column field
            // names set in InitializeComponent refer to that table's columns.
            gridControlRecipes.DataSource = SearchController.ExtendedSearchBO.DataSet;
            gridControlRecipes.DataMember = "SearchResult";
        }

        private void gridViewRecipes_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Cleared first, so focusing something that is not a SearchResultRow leaves the detail
            // view empty instead of showing the previous recipe.
            resultDetailView.Reset();
            ExtendedSearchDS.SearchResultRow row = gridViewRecipes.GetDataRow(e.FocusedRowHandle) as ExtendedSearchDS.SearchResultRow;
            if (row == null)
            {
                return;
            }

            resultDetailView.ResultDS = LoadResult(row);
            resultDetailView.Init();
        }

        /// <summary>
        /// Reads the result named by the row's Result_OID and ResultSequence; the data object is
        /// disposed once the read is done, and the data set it returns is the one used.
        /// </summary>
        private static ResultDS LoadResult(ExtendedSearchDS.SearchResultRow row)
        {
            ResultDS resultDs = new ResultDS();
            using (ResultDO resultDo = new ResultDO())
            {
                resultDs = resultDo.GetResult(resultDs, row.Result_OID, (int)row.ResultSequence);
            }
            return resultDs;
        }

        /// <summary>
        /// The recipe an action works on for one search result, as the action's flags ask.
        /// </summary>
        private static ResultDS PrepareResult(SearchAction searchAction, SearchResult searchResult)
        {
            // The flags are tested in this order and the first that applies wins. For example,
            // with UseAutoCorrectedResult and CloneOriginalResult both set but an auto correction
            // that did not succeed, this test fails and the action gets
            // SaveOriginalAsNewResult(false).
            if (searchAction.UseAutoCorrectedResult &&
                searchResult.DataRow.AutoCorrectionState == (int)AUTO_CORRECTION_STATE.SUCCESSFULL)
            {
                return searchResult.SaveCorrectedAsNewResult();
            }
            if (searchAction.SetPhysicalSampleAsNewStandard)
            {
                return searchResult.SaveOriginalAsNewResultWithPhysicalAsStandard();
            }
            if (searchAction.CloneOriginalResult)
            {
                return searchResult.SaveOriginalAsNewResult(false);
            }
            if (searchAction.SaveForDispensing)
            {
                return searchResult.SaveForDispensing(searchAction.UsePredictedForDispensing);
            }
            return LoadResult(searchResult.DataRow);
        }

        private void ExecuteSearchAction(SearchAction searchAction)
        {
            List<SearchResult> selectedSearchResults = GetSelectedSearchResults();
            if (selectedSearchResults.Count == 0)
            {
                return;
            }

            // Reset in finally, so an exception while preparing or executing still restores the
            // normal cursor.
            Cursor = Cursors.WaitCursor;
            try
            {
                // Results are prepared in selection order; an action of neither type is executed
                // without being handed any result.
                if (searchAction is MultiResultSearchAction multiResultSearchAction)
                {
                    List<ResultDS> results = new List<ResultDS>(selectedSearchResults.Count);
                    foreach (SearchResult searchResult in selectedSearchResults)
                    {
                        results.Add(PrepareResult(searchAction, searchResult));
                    }
                    multiResultSearchAction.SearchResult = results;
                }
                else if (searchAction is SingleResultSearchAction singleResultSearchAction)
                {
                    // A single-result action works on the first selected recipe.
                    singleResultSearchAction.SearchResult = PrepareResult(searchAction, selectedSearchResults[0]);
                }

                searchAction.Execute();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Buttons follow the group order and, inside a group, the action order; layout is
        /// suspended while the panel is refilled so it is arranged once.
        /// </summary>
        private void CreateActionButtons()
        {
            panelActions.SuspendLayout();
            panelActions.Controls.Clear();
            if (searchActionGroups != null)
            {
                foreach (SearchActionGroup searchActionGroup in searchActionGroups)
                {
                    foreach (SearchAction searchAction in searchActionGroup.SearchActions)
                    {
                        // Each button's Click handler captures its own action.
                        SearchAction action = searchAction;
                        SimpleButton button = new SimpleButton();
                        button.Name = "simpleButton" + action.Name;
                        button.Text = action.Text;
                        button.ToolTip = action.Tooltip;
                        button.Image = action.Image;
                        button.AutoSize = true;
                        button.Click += (s, e) => ExecuteSearchAction(action);
                        panelActions.Controls.Add(button);
                    }
                }
            }
            // Shown only when at least one action exists, so no empty strip stays under the grid.
            panelActions.Visible = panelActions.Controls.Count > 0;
            panelActions.ResumeLayout();
        }

        /// <summary>
        /// The split container is added before the action panel: docking handles the later-added
        /// control first, so the bottom panel takes its height and the split container fills the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            Literals lit = Literals.Instance;
            this.splitContainerControl = new SplitContainerControl();
            this.gridControlRecipes = new GridControl();
            this.gridViewRecipes = new GridView();
            this.resultDetailView = new ResultDetailView();
            this.panelActions = new FlowLayoutPanel();
            ((ISupportInitialize)(this.gridControlRecipes)).BeginInit();
            ((ISupportInitialize)(this.gridViewRecipes)).BeginInit();
            this.SuspendLayout();

            this.gridControlRecipes.Dock = DockStyle.Fill;
            this.gridControlRecipes.MainView = this.gridViewRecipes;
            this.gridControlRecipes.Name = "gridControlRecipes";
            this.gridControlRecipes.ViewCollection.AddRange(new BaseView[] { this.gridViewRecipes });
            this.gridViewRecipes.GridControl = this.gridControlRecipes;
            this.gridViewRecipes.Name = "gridViewRecipes";
            this.gridViewRecipes.OptionsBehavior.Editable = false;
            this.gridViewRecipes.OptionsSelection.MultiSelect = true;
            this.gridViewRecipes.OptionsView.ShowGroupPanel = false;
            this.gridViewRecipes.Columns.AddVisible("Name", lit.GetLiteral("NAME"));
            this.gridViewRecipes.Columns.AddVisible("ColorPreview", lit.GetLiteral("COLOR"));
            this.gridViewRecipes.Columns.AddVisible("DeltaE", lit.GetLiteral("DELTA_E"));
            this.gridViewRecipes.Columns.AddVisible("DeltaL", lit.GetLiteral("DELTA_L"));
            this.gridViewRecipes.Columns.AddVisible("Deltaa", lit.GetLiteral("DELTA_A"));
            this.gridViewRecipes.Columns.AddVisible("Deltab", lit.GetLiteral("DELTA_B"));
            this.gridViewRecipes.Columns.AddVisible("ColorantSetName", lit.GetLiteral("COLORANT_SET"));
            this.gridViewRecipes.Columns.AddVisible("FolderPath", lit.GetLiteral("FOLDER"));
            this.gridViewRecipes.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridViewRecipes_FocusedRowChanged);

            this.resultDetailView.Dock = DockStyle.Fill;
            this.resultDetailView.Name = "resultDetailView";

            this.splitContainerControl.Dock = DockStyle.Fill;
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.gridControlRecipes);
            this.splitContainerControl.Panel2.Controls.Add(this.resultDetailView);

            this.panelActions.Dock = DockStyle.Bottom;
            this.panelActions.AutoSize = true;
            this.panelActions.Name = "panelActions";
            this.panelActions.Visible = false;

            this.Controls.Add(this.splitContainerControl);
            this.Controls.Add(this.panelActions);
            this.Name = "RecipeSearchResultControl";
            this.Size = new Size(600, 400);
            ((ISupportInitialize)(this.gridControlRecipes)).EndInit();
            ((ISupportInitialize)(this.gridViewRecipes)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
