/*
 * A two-tab form for working with an external recipe. Tab 1 fetches a recipe through the
 * controller, using the typed number and, with the brinoZo permission, also a shop-floor number
 * and a business-center plant. It shows that recipe's header and its Top5 list, and the
 * ingredients and color delta of whichever recipe is chosen there. Tab 2 shows the last step of
 * the recipe chosen for work, with its status icon and the edit, produce, complete, print and
 * batch-split actions. The shared model holds three recipe slots: SapRecipe for the fetched
 * recipe, SelectedRecipe for tab 1 and SelectedTab2Recipe for tab 2; handlers change these slots
 * and then call UpdateView for tab 1 and SetDataForSecondTab or UpdateSecondTab for tab 2.
 * Comparison results between the external and the stored recipe are first kept in fields and reach
 * the screen only when UpdateSecondTab next runs UpdateComparisonResultUi.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using ExternalRecipe.Talmevia.Adapter;
using ExternalRecipe.Talmevia.Adapter.NewSimplified;
using ExternalRecipe.Talmevia.Biz;

namespace ExternalRecipe.Talmevia.UI
{
    public partial class ExternalRecipeTalmeviaForm18 : Selratia.Controls.UI.RootForm2

    {
        /// <summary>
        /// Created from the service locator's object factory when one exists. Every log call uses
        /// ?., so the form still works with no factory, for example when built by the parameterless
        /// constructor.
        /// </summary>
        private readonly IColibriLogger log;
        /// <summary>
        /// Static, so it is shared by every instance of this form: the business-center index chosen
        /// in the last brinoZo fetch, or -1 when none has been chosen yet.
        /// </summary>
        private static int lastSelectedBizCenterIdPropertyIndex = -1;

        /// <summary>
        /// Shared state for both tabs. SapRecipe is the fetched recipe, SelectedRecipe is the one
        /// shown in tab 1's grids, SelectedTab2Recipe is the one the tab-2 buttons act on, and
        /// Top5Recipes fills the Top5 grid.
        /// </summary>
        private ExternalRecipeTalmeviaForm18Model model;

        /// <summary>
        /// Stored by the ImportedRecipe setter; the drawing methods in this form read the model
        /// instead of this field.
        /// </summary>
        private TalmeviaRecipe importedRecipe;

        private IList<BatchSplitIngredientData> ingredientsOfSelectedRecipe;

        /// <summary>
        /// Does the data work the buttons start: fetching, reloading, version checks, sending,
        /// correcting, printing and creating the QC job.
        /// </summary>
        private ExternalRecipeTalmeviaController controller;

        // global for now. 2 tabs
        private static System.Windows.Forms.ToolTip globalToolTip = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// Set by UpdateComparisonResult to the comparison text when the external and stored
        /// recipes differ, and to null when they match. A non-blank value makes
        /// SystemsCompareDetectedProblem true.
        /// </summary>
        private string systemsCompareProblem;
        /// <summary>
        /// Text from the last comparison, kept whether or not it matched. UpdateComparisonResultUi
        /// shows it as a tooltip and, when model.SapRecipe has a RecipeOid, treats any non-blank
        /// hint as a reason to block completing.
        /// </summary>
        private string systemsCompareHint;

        /// <summary>
        /// Parameterless constructor for the designer. The controller and model stay null, so
        /// handlers that reach them need the two-argument constructor.
        /// </summary>
        public ExternalRecipeTalmeviaForm18() : this(null, null)
        {
        }

        /// <summary>
        /// Only stores its arguments and builds the controls. Data is first drawn by the Load
        /// handler.
        /// </summary>
        public ExternalRecipeTalmeviaForm18(ExternalRecipeTalmeviaController externalRecipeControllerTalmevia,
            ExternalRecipeTalmeviaForm18Model model)
        {
            log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ExternalRecipeTalmeviaForm18));
            controller = externalRecipeControllerTalmevia;
            this.model = model;
            InitializeComponent();
        }

        /// <summary>
        /// Switches the form cursor between wait and default. Handlers call it with true before
        /// slow work, and with false before returning or before showing a message in their catch
        /// blocks.
        /// </summary>
        private void AdjustCursor(bool waiting)
        {
            if (waiting)
            {
                log?.Info(nameof(Cursors.WaitCursor));
                Cursor = Cursors.WaitCursor;
            }
            else
            {
                log?.Info("Cursors.Default");
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Read-only view of IngredientsOfSelectedRecipe.
        /// </summary>
        public IList<BatchSplitIngredientData> Ingredients
        {
            get { return this.IngredientsOfSelectedRecipe; }
        }

        /// <summary>
        /// Chooses the tab first, the detail tab for a recipe and the selection tab for null, then
        /// redraws tab 2. UpdateSecondTab makes the same tab choice again.
        /// </summary>
        public void SetDataForSecondTab(TalmeviaRecipe selectedTab2Recipe, bool saved)
        {
            if (selectedTab2Recipe != null)
            {
                this.xtraTabControl.SelectedTabPage = this.xtraTabPageRecipeDetail;
            }
            else
            {
                this.xtraTabControl.SelectedTabPage = this.xtraTabPageRecipeSelection;
            }
            UpdateSecondTab(selectedTab2Recipe);
        }

        /// <summary>
        /// Shows the status icon and tooltip for the recipe state. A PRODUCED recipe also disables
        /// edit, produce and complete here, and UpdateButtonEnabling disables them again along with
        /// batch split.
        /// </summary>
        private void UpdateStatusPictureSecondTab(TalmeviaRecipe recipe)
        {
            // A null recipe or the UNKNOWN state clears the picture and sets an empty tooltip. A
            // state with no case below gets a '-' tooltip in the default branch.
            if (recipe == null || recipe.RecipeState == RECIPE_TYPE.UNKNOWN)
            {
                (pictureBoxStatus).Image = null;
                globalToolTip.SetToolTip(pictureBoxStatus, "");
            }
            else
            {
                var loader = ImageLoader.Instance;
                switch (recipe.RecipeState)
                {
                    case RECIPE_TYPE.DEVELOPMENT:
                        (pictureBoxStatus).Image = loader.GetRecipeTypeDevelopment();
                        globalToolTip.SetToolTip(pictureBoxStatus, RECIPE_TYPE.DEVELOPMENT.ToString());
                        break;
                    case RECIPE_TYPE.MASTER:
                        (pictureBoxStatus).Image = loader.GetRecipeTypeMaster();
                        globalToolTip.SetToolTip(pictureBoxStatus, RECIPE_TYPE.MASTER.ToString());
                        break;
                    case RECIPE_TYPE.INPRODUCTION:
                        (pictureBoxStatus).Image = loader.GetRecipeTypeInProduction();
                        globalToolTip.SetToolTip(pictureBoxStatus, RECIPE_TYPE.INPRODUCTION.ToString());
                        break;
                    // Only PRODUCED changes buttons here; for the other states, button enabling is
                    // left to UpdateButtonEnabling.
                    case RECIPE_TYPE.PRODUCED:
                        log?.Info("RECIPE_TYPE.PRODUCED disabled further processing - recipe " +
                                  recipe.RecipeName + " " + recipe.FaNumber);
                        (pictureBoxStatus).Image = loader.GetRecipeTypeProduced();
                        globalToolTip.SetToolTip(pictureBoxStatus, RECIPE_TYPE.PRODUCED.ToString());
                        this.btnEditRecipe.Enabled = false;
                        this.btnProduceRecipe.Enabled = false;
                        this.btnCompleteRecipe.Enabled = false;
                        break;
                    default:
                        log?.Info("RECIPE_TYPE default case?! '" + recipe.RecipeState + "'");
                        (pictureBoxStatus).Image = null;
                        globalToolTip.SetToolTip(pictureBoxStatus, "-");
                        break;
                }
            }
        }

        /// <summary>
        /// Redraws tab 2 from the given recipe. Order matters here. Buttons are first all enabled,
        /// or all disabled for null. UpdateStatusPictureSecondTab and UpdateButtonEnabling then
        /// narrow them. UpdateComparisonResultUi runs last, so its disabling of Complete wins over
        /// the earlier result.
        /// </summary>
        public void UpdateSecondTab(TalmeviaRecipe selectedTab2Recipe)
        {
            log?.Info("> UpdateSecondTab start");

            if (selectedTab2Recipe != null)
            {
                this.xtraTabPageRecipeDetail.Text = LiteralsResx.RECIPE + ": " + selectedTab2Recipe.RecipeName;
                this.xtraTabControl.SelectedTabPage = this.xtraTabPageRecipeDetail;
                this.labelValueRecipeNameT2.Text = selectedTab2Recipe.RecipeName;
                this.labelValueFaNumberT2.Text = selectedTab2Recipe.FaNumber;
                this.labelValueMaterialCodeT2.Text = selectedTab2Recipe.StandardProductCode;
                this.labelValueMaterialNameT2.Text = selectedTab2Recipe.StandardName;
                this.labelValueBatchNumberT2.Text = selectedTab2Recipe.RecipeBatch;
                // Sequence of the last step, or an empty text when there is no last step or it has
                // no sequence.
                this.labelValueSequenceT2.Text = (selectedTab2Recipe.GetLastStep()?.MatchingSequence)?.ToString() ?? "";
                // Everything is enabled here and then narrowed by the two calls below.
                this.simpleButtonReloadRecipe.Enabled = true;
                this.btnEditRecipe.Enabled = true;
                this.btnProduceRecipe.Enabled = true;
                this.btnPrintReport.Enabled = true;
                this.btnCompleteRecipe.Enabled = true;
                this.btnEditChargeSplit.Enabled = true;

                UpdateStatusPictureSecondTab(selectedTab2Recipe);
                UpdateButtonEnabling(selectedTab2Recipe);

                // The grid binds to the last step's list itself, so changes made to that list
                // appear after RefreshDataSource. A recipe with no last step binds null.
                var ingredients = selectedTab2Recipe.GetLastStep()?.Ingredients;
                this.gridRecipeTab2.DataSource = ingredients;
                // The delta column appears only when at least one ingredient has a previous
                // amount.
                this.gridColumnDelta.Visible = GridTab2ContainsAnyPreviousAmount(ingredients);
            }
            else
            {
                this.xtraTabPageRecipeDetail.Text = LiteralsResx.RECIPE + ": -";
                this.xtraTabControl.SelectedTabPage = this.xtraTabPageRecipeSelection;
                this.labelValueRecipeNameT2.Text = "  -  ";
                this.labelValueFaNumberT2.Text = "  -  ";
                this.labelValueMaterialCodeT2.Text = "  -  ";
                this.labelValueMaterialNameT2.Text = "  -  ";
                this.labelValueBatchNumberT2.Text = "  -  ";
                this.labelValueSequenceT2.Text = "  -  ";
                // Only the null branch clears the tab-2 warning text directly. With a recipe, the
                // text comes from UpdateComparisonResultUi below.
                this.labelControlWarningTab2.Text = "";
                UpdateStatusPictureSecondTab(null);

                this.simpleButtonReloadRecipe.Enabled = false;
                this.btnEditRecipe.Enabled = false;
                this.btnProduceRecipe.Enabled = false;
                this.btnPrintReport.Enabled = false;
                this.btnCompleteRecipe.Enabled = false;
                this.btnEditChargeSplit.Enabled = false;
                this.gridRecipeTab2.DataSource = null;
            }
            // Makes the grid read its source again, even when the same list instance was bound
            // before.
            this.gridRecipeTab2.RefreshDataSource();

            // Applies the comparison values stored by UpdateComparisonResult without recomputing
            // them, so a fetch or reload must store them before this redraw for them to show.
            UpdateComparisonResultUi();
            // Tab 2's colorimetry grid follows the tab-2 recipe, while UpdateView feeds tab 1's
            // grid from model.SelectedRecipe.
            UpdateColorimetryGrid(this.gridControlColorDelta2, selectedTab2Recipe);

            log?.Info("< UpdateSecondTab done");
        }

        /// <summary>
        /// Narrows the buttons that UpdateSecondTab enabled. It decides from the recipe state, the
        /// brinoZo permission, and the last step's sequence and IsPredicted flag.
        /// </summary>
        private void UpdateButtonEnabling(TalmeviaRecipe selectedTab2Recipe)
        {
            // A PRODUCED recipe leaves only reload and print enabled, and the permission is not
            // checked at all.
            if (selectedTab2Recipe != null && selectedTab2Recipe.RecipeState == RECIPE_TYPE.PRODUCED)
            {
                this.btnEditRecipe.Enabled = false;
                this.btnProduceRecipe.Enabled = false;
                this.btnCompleteRecipe.Enabled = false;
                this.btnEditChargeSplit.Enabled = false;
                return;
            }

            // This falls back to true when the permission lookup throws, so the brinoZo rules below
            // then apply.
            var brinozoActive = true;
            try
            {
                brinozoActive = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(
                    Permission.ExternalRecipeTalmeviaBrinozoPermission);
                log?.Info("ExternalRecipeTalmeviaForm18 UpdateButtonEnabling brinozoActive: {brinozoActive}");
            }
            catch (Exception e)
            {
                log?.Error("problem checking: ExternalRecipeTalmeviaBrinozoPermission", e);
            }

            // In this branch, edit, print and batch split keep the state that UpdateSecondTab gave
            // them.
            if (brinozoActive)
            {
                var talmeviaRecipe = selectedTab2Recipe;
                // A recipe counts as the brinoZo case only when it has a non-blank shop-floor control
                // number.
                var brinozoCase = !String.IsNullOrWhiteSpace(talmeviaRecipe?.BrinozoShopFloorControlNumber);
                // In the brinoZo case, producing needs a last step with sequence greater than 1 that
                // is predicted. Without a shop-floor number, producing is always allowed. The
                // comparisons are lifted nullable comparisons, so a missing last step yields
                // false.
                this.btnProduceRecipe.Enabled =
                    talmeviaRecipe == null
                        ? false
                        : brinozoCase
                            ? (talmeviaRecipe.GetLastStep()?.MatchingSequence > 1 &&
                               talmeviaRecipe.GetLastStep()?.IsPredicted == true)
                            : true;
                // Completing needs a last step with sequence greater than 1 that is not predicted.
                // For example, sequence 2 with IsPredicted false allows completing but not
                // producing in the brinoZo case.
                this.btnCompleteRecipe.Enabled =
                    talmeviaRecipe == null
                        ? false
                        : (talmeviaRecipe.GetLastStep()?.MatchingSequence > 1 &&
                           talmeviaRecipe.GetLastStep()?.IsPredicted == false);
            }
            else
            {
                var talmeviaRecipe = selectedTab2Recipe;
                // Without the permission, edit, print and batch split are explicitly enabled
                // again.
                this.btnEditRecipe.Enabled = true;
                // Without brinoZo, the first step (sequence 1) may always be produced. Later steps
                // may be produced only while they are predicted.
                this.btnProduceRecipe.Enabled =
                    talmeviaRecipe == null
                        ? false
                        : talmeviaRecipe.GetLastStep()?.MatchingSequence == 1
                            ? true
                            : (talmeviaRecipe.GetLastStep()?.MatchingSequence > 1 &&
                               talmeviaRecipe.GetLastStep()?.IsPredicted == true);
                this.btnPrintReport.Enabled = true;
                // Same rule as in the brinoZo branch. For example, sequence 3 with IsPredicted
                // true allows producing but not completing, and sequence 1 allows producing only,
                // because 1 > 1 is false.
                this.btnCompleteRecipe.Enabled =
                    talmeviaRecipe == null
                        ? false
                        : (talmeviaRecipe.GetLastStep()?.MatchingSequence > 1 &&
                           talmeviaRecipe.GetLastStep()?.IsPredicted == false);
                this.btnEditChargeSplit.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true when any row has a PreviousQuantityGram. For rows holding null, 12.5 and
        /// null the result is true, and a null or empty list gives false. The loop visits every
        /// row, with no early exit.
        /// </summary>
        private bool GridTab2ContainsAnyPreviousAmount(List<TalmeviaRecipeIngredient> ingredients)
        {
            if (ingredients == null)
            {
                return false;
            }

            bool containsPrevios = false;
            foreach (TalmeviaRecipeIngredient row in ingredients)
            {
                containsPrevios = containsPrevios || row.PreviousQuantityGram != null;
            }

            return containsPrevios;
        }

        /// <summary>
        /// Binds tab 1's ingredient grid to the last step of the given recipe, or to nothing.
        /// UpdateView calls it with model.SelectedRecipe.
        /// </summary>
        private void UpdateRecipeIngredientsTab1(TalmeviaRecipe selectedTab1Recipe)
        {
            if (selectedTab1Recipe != null)
            {
                this.gridControlSelectedRecipe.DataSource = selectedTab1Recipe.GetLastStep()?.Ingredients;
            }
            else
            {
                this.gridControlSelectedRecipe.DataSource = null;
            }
            this.gridControlSelectedRecipe.RefreshDataSource();
        }

        /// <summary>
        /// Setting it redraws tab 1 through UpdateView, which reads the model rather than this
        /// value. It is hidden from designer serialization, so the designer never writes it into
        /// InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TalmeviaRecipe ImportedRecipe
        {
            get { return this.importedRecipe; }
            set
            {
                this.importedRecipe = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Hidden from designer serialization like the other runtime-only properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<BatchSplitIngredientData> IngredientsOfSelectedRecipe
        {
            get { return this.ingredientsOfSelectedRecipe; }
            set { this.ingredientsOfSelectedRecipe = value; }
        }

        /// <summary>
        /// Writes the typed amount into the bound list as soon as the editor value changes. The row
        /// is found by its data-source index, so a sorted grid still updates the right list entry.
        /// </summary>
        private void repositoryItemTextEditAmount_EditValueChanged(object sender, EventArgs e)
        {
            int dataSourceRowIndex = this.gridView.GetDataSourceRowIndex(this.gridView.FocusedRowHandle);

            // A negative index means no data row is focused, and the edit is then ignored.
            if (dataSourceRowIndex < 0)
            {
                return;
            }
            double dValue;
            // double.TryParse uses the current culture, and text that does not parse leaves the
            // stored amount unchanged. The parsed value is cast to decimal, so 12.5 becomes 12.5m.
            // The cast requires the grid's data source to be a List<BatchSplitIngredientData>.
            if (double.TryParse((((DevExpress.XtraEditors.TextEdit) sender).EditValue).ToString(),
                out dValue))
            {
                ((List<BatchSplitIngredientData>) this.gridView.DataSource)[dataSourceRowIndex].Amount = (decimal) dValue;
                this.gridView.OptionsView.ShowGroupPanel = false;
            }
        }

        /// <summary>
        /// Refreshes the grid from its source after a row is committed, so the footer summaries and
        /// displayed values follow the list.
        /// </summary>
        private void RowUpdated(object sender, RowObjectEventArgs e)
        {
            this.gridView.GridControl.RefreshDataSource();
        }

        /// <summary>
        /// Fetches the recipe for the typed number through the controller, then redraws both tabs
        /// and, with brinoZo, stores a comparison between the external and the stored recipe.
        /// </summary>
        private void FetchRecipeButton_Click(object sender, EventArgs e)
        {
            log?.Info("> ExternalRecipeTalmeviaForm18 FetchRecipeButton_Click start");
            // The trimmed text must not be empty. Whitespace-only input skips the whole fetch,
            // including the cursor change.
            if (!textEditFA.Text.Trim().Equals(""))
            {
                AdjustCursor(true);

                try
                {
                    // If the permission check throws, this method continues as if brinoZo were
                    // active. ReloadRecipeFromDb and btnCompleteRecipe_Click fall back to false
                    // instead.
                    var brinozoActive = true;
                    try
                    {
                        brinozoActive = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(
                            Permission.ExternalRecipeTalmeviaBrinozoPermission);
                        log?.Info("ExternalRecipeTalmeviaForm18 FetchRecipeButton_Click brinozoActive: {brinozoActive}");
                    }
                    catch (Exception e1)
                    {
                        log?.Error("problem checking: ExternalRecipeTalmeviaBrinozoPermission", e1);
                    }

                    string fetchedFaNumber = textEditFA.Text.Trim();

                    // Without the brinoZo permission, the trimmed text is passed on unchanged as
                    // the id, and the plant stays null.
                    string recipeId = fetchedFaNumber;

                    string plant = null;
                    if (brinozoActive)
                    {
                        var talmeviaRecipe = new TalmeviaRecipe();
                        talmeviaRecipe.IsBrinozoRecipe = true;
                        talmeviaRecipe.FaNumber = fetchedFaNumber;
                        talmeviaRecipe.BrinozoShopFloorControlNumber = textEditProdBatch.Text.Trim();
                        // SelectedIndex is -1 when nothing is chosen. The plant then stays null,
                        // and neither the recipe's Plant nor the remembered index changes.
                        int selectedIdIdx = comboBoxEditBusinessCenter.SelectedIndex;
                        if (selectedIdIdx >= 0)
                        {
                            // Kept in the static field so the next instance of this form
                            // preselects this entry in InitBusinessCenterData.
                            lastSelectedBizCenterIdPropertyIndex = selectedIdIdx;
                            plant = comboBoxEditBusinessCenter.Properties.Items[selectedIdIdx] as string;
                            talmeviaRecipe.Plant = plant;
                        }

                        // In the brinoZo case, clear the model and both tabs before asking the
                        // controller. If the fetch then throws, neither tab still shows the
                        // previous recipe.
                        this.model.SapRecipe = null;
                        this.model.SelectedRecipe = null;
                        UpdateView();
                        SetDataForSecondTab(null, false);

                        // The lookup id is built from the recipe's fields (batch number,
                        // shop-floor number, plant), not taken from the raw text. Without the brinoZo
                        // permission, the trimmed text itself is the id.
                        recipeId = talmeviaRecipe.GetRecipeId();
                    }

                    // The controller receives the id, the plant, the shop-floor number and the
                    // typed number. Item1 true makes model.SapRecipe the tab-2 recipe, and Item3,
                    // when set, is passed to the comparison below.
                    var getRecipeFromDbOrExternalAndUpdateModel = controller.GetRecipeFromDbOrExternalUpdateModel(
                        recipeId, plant, textEditProdBatch.Text.Trim(), fetchedFaNumber);

                    // Captured after the controller call, so it holds whatever model.SapRecipe is
                    // at that point. The same reference is written back to SapRecipe and
                    // SelectedRecipe at the end.
                    var  currentTalmeviaRecipe = this.model.SapRecipe;

                    if (getRecipeFromDbOrExternalAndUpdateModel.Item1)
                    {
                        this.model.SelectedTab2Recipe = this.model.SapRecipe;
                        SetDataForSecondTab(this.model.SelectedTab2Recipe, true);
                    }
                    else
                    {
                        SetDataForSecondTab(null, false); // Delete Tab2!
                    }

                    if (brinozoActive)
                    {
                        Tuple<bool, decimal, string> compareResult;
                        // When Item1 is false or Item3 is null, the one-argument comparison is
                        // used.
                        if (getRecipeFromDbOrExternalAndUpdateModel.Item1 &&
                            getRecipeFromDbOrExternalAndUpdateModel.Item3 != null)
                        {
                            compareResult =
                                TalmeviaChargenSplitHelper2.CompareTalmeviaRecipeWithRecipeImpl(currentTalmeviaRecipe,
                                    getRecipeFromDbOrExternalAndUpdateModel.Item3);
                        }
                        else
                        {
                            compareResult =
                                TalmeviaChargenSplitHelper2.CompareTalmeviaRecipeWithRecipeImpl(currentTalmeviaRecipe);
                        }

                        // Only stores the result in the problem and hint fields. The warning
                        // labels pick it up the next time UpdateSecondTab runs.
                        UpdateComparisonResult(compareResult);
                    }

                    UpdateView();

                    // Makes the captured recipe both the fetched and the tab-1 recipe. The
                    // following UpdateView then fills tab 1's header, ingredients and colorimetry
                    // from it, and hides the Top5 focus highlight because both slots now hold the
                    // same reference.
                    this.model.SapRecipe = currentTalmeviaRecipe;
                    this.model.SelectedRecipe = currentTalmeviaRecipe;
                    UpdateView();
                }
                catch (ApplicationException exceptionA)
                {
                    log?.Error("FetchRecipeButton_Click -> ApplicationException", exceptionA);
                    AdjustCursor(false);
                    // A message that contains both the code text and 'No batch found' is shown as
                    // a not-found warning; any other ApplicationException goes to
                    // ShowApplicationException. Both paths clear tab 2 and return with the cursor
                    // already reset.
                    if (exceptionA.Message != null && exceptionA.Message.Contains("-101") &&
                        exceptionA.Message.Contains("No batch found"))
                    {
                        MessageBoxHelper.Instance.Warning(
                            CustomerLiteralsResx.JobNotFoundColibriAndExternal);
                        UpdateView();
                        SetDataForSecondTab(null, false);
                        return;
                    }

                    ShowApplicationException(exceptionA);
                    UpdateView();
                    SetDataForSecondTab(null, false);
                    return;
                }
                catch (Exception exception)
                {
                    // Any other exception resets the cursor and is rethrown unchanged.
                    log?.Error("FetchRecipeButton_Click -> Exception", exception);
                    AdjustCursor(false);

                    log?.Error("FetchRecipeButton_Click -> rethrowing", exception);
                    throw;
                }

                // Reached only when no exception was thrown.
                AdjustCursor(false);
            }

            log?.Info("< ExternalRecipeTalmeviaForm18 FetchRecipeButton_Click done");
        }

        /// <summary>
        /// Redraws tab 1 from the model: the fetched-recipe labels, the brinoZo-only inputs, the
        /// Top5 list, and the ingredient and colorimetry grids of model.SelectedRecipe. Tab 2 is
        /// not touched.
        /// </summary>
        private void UpdateView()
        {
            log?.Info("> UpdateView");
            TalmeviaRecipe sapRecipe = this.model.SapRecipe;
            if (sapRecipe != null)
            {
                this.labelValueRecipeName.Text = sapRecipe.RecipeName;
                this.labelValueFaNumber.Text = sapRecipe.FaNumber;
                this.labelValueMaterialCode.Text = sapRecipe.StandardProductCode;
                this.labelValueMaterialName.Text = sapRecipe.StandardName;
                this.labelValueBatchNumber.Text = sapRecipe.RecipeBatch;
                // The select button needs a fetched recipe, because its handler copies
                // model.SapRecipe into both selections.
                this.simpleButtonSelectFetched.Enabled = true;
            }
            else
            {
                this.labelValueRecipeName.Text = "  -  ";
                this.labelValueFaNumber.Text = "  -  ";
                this.labelValueMaterialCode.Text = "  -  ";
                this.labelValueMaterialName.Text = "  -  ";
                this.labelValueBatchNumber.Text = "  -  ";
                this.simpleButtonSelectFetched.Enabled = false;
            }

            // If the permission check throws, the brinoZo inputs stay visible, matching the
            // fallback to true in FetchRecipeButton_Click.
            var brinozoActive = true;
            try
            {
                brinozoActive = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(
                    Permission.ExternalRecipeTalmeviaBrinozoPermission);
                log?.Info("ExternalRecipeTalmeviaForm18 UpdateView brinozoActive: {brinozoActive}");
            }
            catch (Exception e)
            {
                log?.Error("ExternalRecipeTalmeviaForm18 UpdateView", e);
            }

            // The labels are cleared only without brinoZo, because with brinoZo UpdateComparisonResultUi
            // sets them.
            if (brinozoActive)
            {
                // With brinoZo, the number label is given the batch-number literal; without it,
                // this method leaves the label text unchanged.
                this.labelControlFaNumber.Text = LiteralsResx.BATCH_NUMBER + ":";
            }
            else
            {
                this.labelControlWarningTab1.Text = ""; // see UpdateComparisonResultUi
                this.labelControlWarningTab2.Text = ""; // see UpdateComparisonResultUi
            }

            this.labelControlBusinessCenter.Visible = brinozoActive;
            this.comboBoxEditBusinessCenter.Visible = brinozoActive;
            this.labelControlProdBatch.Visible = brinozoActive;
            this.textEditProdBatch.Visible = brinozoActive;

            // The Top5 grid is bound to model.Top5Recipes again on every redraw. The Top5 handlers
            // cast its data source to List<TalmeviaRecipe>.
            this.gridControlTop5.DataSource = this.model.Top5Recipes;
            this.gridControlTop5.RefreshDataSource();
            // This is a reference comparison. When tab 1 shows the fetched recipe itself, the
            // focus highlight is hidden so no Top5 row looks chosen; when a Top5 recipe is shown,
            // the highlight marks its row. Two nulls also count as equal.
            if (sapRecipe == this.model.SelectedRecipe)
            {
                this.gridViewTop5.OptionsSelection.EnableAppearanceFocusedRow = false;
            }
            else
            {
                this.gridViewTop5.OptionsSelection.EnableAppearanceFocusedRow = true;
            }

            UpdateRecipeIngredientsTab1(this.model.SelectedRecipe);

            UpdateColorimetryGrid(this.gridControlColorimetrySelectedRecipe, this.model.SelectedRecipe);
            log?.Info("< UpdateView");
        }

        /// <summary>
        /// Builds a color delta between the recipe's standard sample and its last step's sample,
        /// and hands it to the given grid.
        /// </summary>
        private void UpdateColorimetryGrid(ExternalColorimetryControl grid, TalmeviaRecipe recipe)
        {
            log?.Info("> UpdateColorimetryGrid");
            if (recipe != null)
            {
                // Needs both a standard and a last step. Otherwise, as with a null recipe, the
                // grid gets no delta and 0 decimals.
                if (recipe.StandardOid != null && recipe.GetLastStep() != null)
                {
                    Stopwatch timer = new Stopwatch();
                    timer.Start();

                    log?.DebugFormat(">UpdateColorimetryGrid: Fetch SampleImpl:");
                    if (recipe.StandardOid != null)
                    {
                        var standardSampleImpl = new SampleImpl((Guid) recipe.StandardOid);

                        // A last step without a sample gives no delta, yet Decimals is still set
                        // to 2 below.
                        Guid? guid = recipe.GetLastStep().SampleOid;
                        if (guid != null)
                        {
                            var batchSampleImpl = new SampleImpl((Guid) guid);

                            log?.Debug(">UpdateColorimetryGrid: 2x SampleImpl:");
                            var delta =
                                new Selratia.Biz.Sample.DeltaSampleImpl(standardSampleImpl,
                                    batchSampleImpl, AmountType.Formulation);
                            grid.DeltaSampleImpl = delta;
                        }
                        else
                        {
                            grid.DeltaSampleImpl = null;
                        }
                    }

                    // 2 decimals whenever a standard and a last step exist. The stopwatch only
                    // times the sample loading for the debug log.
                    grid.Decimals = 2;
                    timer.Stop();
                    var timeTaken = timer.ElapsedMilliseconds;
                    log?.DebugFormat("<UpdateColorimetryGrid: Fetch SampleImpl & DeltaSampleImpl: Time used: {0} ms",
                        timeTaken);
                }
                else
                {
                    grid.DeltaSampleImpl = null;
                    grid.Decimals = 0;
                }
            }
            else
            {
                grid.DeltaSampleImpl = null;
                grid.Decimals = 0;
            }

            log?.Info("< UpdateColorimetryGrid");
        }

        /// <summary>
        /// Fills the business-center combo with the enumeration values of the RESULT custom
        /// property type whose ID is TalmeviaBizCenterId, then reselects the entry remembered from
        /// the last fetch. Called from the Load handler.
        /// </summary>
        private void InitBusinessCenterData()
        {
            IEnumerator<Selratia.Biz.Interfaces.ICustomPropertyType> customPropertyTypeEnumForTable =
                ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForTable(
                    CustomPropertiesType.RESULT);
            Selratia.Biz.Interfaces.ICustomPropertyType
                customPropertyType = null;
            // If several types have the ID "TalmeviaBizCenterId", the last one wins.
            while (customPropertyTypeEnumForTable.MoveNext())
            {
                if (customPropertyTypeEnumForTable.Current?.ID == "TalmeviaBizCenterId")
                {
                    customPropertyType = customPropertyTypeEnumForTable.Current;
                }
            }

            // Only an ENUM type yields entries. A missing type, or a type with another data type,
            // is logged as an error and leaves the combo empty.
            if (customPropertyType != null && customPropertyType.DataType == PropertyDataType.ENUM)
            {
                var propertyTypeIdForEnum = customPropertyType.ID;
                var propertyEnums = new List<Selratia.Data.Properties.PropertyEnum>();

                Selratia.BusinessObject.CustomPropertyContainerImpl custPropsResult =
                    new CustomPropertyContainerImpl(CustomPropertiesType.RESULT);
                if (!String.IsNullOrEmpty(propertyTypeIdForEnum))
                {
                    // Keeps the enumeration rows of this type in the order the dataset returns
                    // them. The sort order goes into each PropertyEnum, but the combo is filled in
                    // row order.
                    foreach (Selratia.Biz.Datasets.PropertiesDS.PropertyEnumerationRow propertyEnumerationRow in custPropsResult
                        .PropertiesDS.PropertyEnumeration)
                    {
                        if (propertyEnumerationRow.PropertyType_ID.Equals(propertyTypeIdForEnum))
                        {
                            var propEnum = new Selratia.Data.Properties.PropertyEnum(propertyEnumerationRow.PropertyType_ID,
                                propertyEnumerationRow.PropertyValue,
                                propertyEnumerationRow.GetLabel(),
                                propertyEnumerationRow.GetSortOrder().GetValueOrDefault(),
                                propertyEnumerationRow.GetAllowedParentValuesRegEx(),
                                propertyEnumerationRow.PropertyEnumeration_OID);
                            propertyEnums.Add(propEnum);
                        }
                    }
                }

                log?.Info("InitBusinessCenterData propertyEnums: " + propertyEnums.Count);
                foreach (Selratia.Data.Properties.PropertyEnum enumforCombo in propertyEnums)
                {
                    // Only the Value goes into the combo, and FetchRecipeButton_Click reads the
                    // plant back as that string.
                    comboBoxEditBusinessCenter.Properties.Items.Add(enumforCombo.Value);
                }

                // The remembered index is applied only while it fits the current list. With 3
                // entries, index 2 is selected and index 3 is ignored, and the initial -1 never
                // selects anything.
                if (lastSelectedBizCenterIdPropertyIndex >= 0 &&
                    lastSelectedBizCenterIdPropertyIndex < comboBoxEditBusinessCenter.Properties.Items.Count)
                {
                    log?.Debug("InitBusinessCenterData setting inital index: " +
                               lastSelectedBizCenterIdPropertyIndex);
                    comboBoxEditBusinessCenter.SelectedIndex = lastSelectedBizCenterIdPropertyIndex;
                }
            }
            else if (customPropertyType == null)
            {
                log?.Error("InitBusinessCenterData CustomPropertyType: RESULT TalmeviaBizCenterId NOT found! -> Initialize Type and CustomProperty! (Contact Colibri System Administrator OR Cyvavo support)");
            }
            else
            {
                // not enum type - configuration error!
                log?.Error("InitBusinessCenterData CustomPropertyType: RESULT TalmeviaBizCenterId NOT an ENUM Type! -> Initialize Type and CustomProperty! (Contact Colibri System Administrator OR Cyvavo support)");
                log?.Warn("InitBusinessCenterData CustomPropertyType: ID: " + customPropertyType.ID);
                log?.Warn("InitBusinessCenterData CustomPropertyType: TYPE: " + customPropertyType.DataType);
            }
        }

        /// <summary>
        /// Makes the fetched recipe the recipe for both tabs and switches to tab 2. UpdateView
        /// enables this button only when model.SapRecipe is set.
        /// </summary>
        private void simpleButtonSelectFetched_Click(object sender, EventArgs e)
        {
            log?.Info("> simpleButtonSelectFetched_Click start");
            AdjustCursor(true);

            // this.model.SapRecipe unchanged
            this.model.SelectedTab2Recipe = model.SapRecipe;
            this.model.SelectedRecipe = model.SapRecipe;
            UpdateView();
            SetDataForSecondTab(model.SelectedTab2Recipe, false);

            AdjustCursor(false);
            log?.Info("< simpleButtonReloadRecipe_Click done");
        }

        /// <summary>
        /// Builds a new recipe from the fetched recipe and the clicked Top5 row and makes it the
        /// current recipe on both tabs. The row is looked up through GetDataSourceRowIndex, so a
        /// sorted grid still picks the clicked recipe.
        /// </summary>
        private void repositoryItemButtonSelectTop5_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            log?.Info("> repositoryItemButtonSelectTop5_ButtonClick start");

            int focusedRowHandle = gridViewTop5.FocusedRowHandle;
            // A negative handle means no row is focused. Nothing changes, and the cursor is never
            // switched.
            if (focusedRowHandle < 0)
            {
                // nothing selected
                return;
            }

            AdjustCursor(true);

            // The Top5 grid is bound to model.Top5Recipes, which this cast expects to be a
            // List<TalmeviaRecipe>.
            TalmeviaRecipe dataSource = ((List<TalmeviaRecipe>) this.gridViewTop5.DataSource)[gridViewTop5.GetDataSourceRowIndex(focusedRowHandle)];

            // new TalmeviaRecipe as merge base recipe
            TalmeviaRecipe newRecipe =
                TalmeviaChargenSplitHelper2.MergeTop5AndSapRecipeIntoNewRecipe(model.SapRecipe, dataSource);
            // model.SapRecipe is not reassigned here; only the two selections point at the merged
            // recipe.
            this.model.SelectedTab2Recipe = newRecipe;
            this.model.SelectedRecipe = newRecipe;
            UpdateView();
            SetDataForSecondTab(newRecipe, false);

            AdjustCursor(false);
            log?.Info("< repositoryItemButtonSelectTop5_ButtonClick done");
        }

        /// <summary>
        /// Reloads the tab-2 recipe through the controller and makes it the tab-2 recipe. With
        /// brinoZo, it also compares a fresh external fetch against the reloaded one. Returns false
        /// after showing an ApplicationException, and other exceptions propagate.
        /// </summary>
        private bool ReloadRecipeFromDb()
        {
            try
            {
                var recipePair = controller.ReloadRecipeFromDb(this.model.SelectedTab2Recipe);
                // Item1 is the recipe shown on tab 2. Item2 is the reloaded stored recipe that the
                // comparison uses.
                var talmeviaRecipe = recipePair.Item1;
                var reloadedRecipe = recipePair.Item2;
                model.SelectedTab2Recipe = talmeviaRecipe;
                // This redraw runs before UpdateComparisonResult below, so callers redraw tab 2
                // again afterwards to show the new comparison.
                SetDataForSecondTab(talmeviaRecipe, true);

                // With this fallback, a failing check skips the comparison, and the stored problem
                // and hint stay as they were.
                var brinozoActive = false;
                try
                {
                    brinozoActive = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(
                        Permission.ExternalRecipeTalmeviaBrinozoPermission);
                    log?.Info("ExternalRecipeTalmeviaForm18 ReloadRecipeFromDb brinozoActive: {brinozoActive}");
                }
                catch (Exception e)
                {
                    log?.Error("problem checking: ExternalRecipeTalmeviaBrinozoPermission", e);
                }

                if (brinozoActive)
                {
                    // The external side is fetched again with the reloaded recipe's own id, plant,
                    // shop-floor number and number, not with the text in tab 1's inputs.
                    var compareResult =
                        TalmeviaChargenSplitHelper2.CompareTalmeviaRecipeWithRecipeImpl(
                            controller.FetchRecipeFromExternal(
                                talmeviaRecipe.GetRecipeId(), talmeviaRecipe.Plant, talmeviaRecipe.BrinozoShopFloorControlNumber, talmeviaRecipe.FaNumber),
                            reloadedRecipe);

                    UpdateComparisonResult(compareResult);
                }
                return true;
            }
            catch (ApplicationException exceptionA)
            {
                log?.Error("ReloadRecipeFromDb -> ApplicationException", exceptionA);
                ShowApplicationException(exceptionA);
                return false;
            }
            catch (Exception exception)
            {
                log?.Error("ReloadRecipeFromDb -> rethrowing", exception);
                throw;
            }
        }

        /// <summary>
        /// Picks the caption from which adapter type name appears in the exception's stack trace.
        /// Messages from the brinoZo adapter may be decoded into a translated text, while the other
        /// adapter shows the raw message. An exception from neither adapter goes to the fatal-error
        /// dialog instead.
        /// </summary>
        private void ShowApplicationException(ApplicationException ex)
        {
            log?.Error("ShowApplicationException -> ApplicationException", ex);

            String errorMessage;
            String errorTitle;
            String stackTrace = ex.StackTrace;
            if (stackTrace.Contains(typeof(TalmeviaBrinozoAdapter).Name))
            {
                errorTitle = CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERROR;

                String decodedTranslatedException =
                    TalmeviaChargenSplitHelper2.DecodeBrinozoErrorMsg(ex.Message, true);

                // When the brinoZo error code can be decoded, the translated text goes above the raw
                // message. Otherwise only the raw message is shown.
                if (decodedTranslatedException != null)
                {
                    errorMessage = decodedTranslatedException + Environment.NewLine + ex.Message;
                    log?.Info("decodedTranslatedException: " + decodedTranslatedException);
                }
                else
                {
                    errorMessage = ex.Message;
                }
            }
            else if (stackTrace.Contains(typeof(TalmeviaSchaanRcpAdapter).Name))
            {
                errorTitle = CustomerLiteralsResx.TALMEVIA_SAP_ADAPTER_ERROR;
                errorMessage = ex.Message;
            }
            else
            {
                MessageBoxHelper.Instance.FatalError(ex);
                return;
            }

            MessageBoxHelper.Instance.ErrorWithCaption(errorMessage, errorTitle);
        }

        /// <summary>
        /// True when the last comparison stored a non-blank problem text. Null, empty or whitespace
        /// counts as no problem.
        /// </summary>
        public bool SystemsCompareDetectedProblem
        {
            get { return !String.IsNullOrWhiteSpace(systemsCompareProblem); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String SystemsCompareProblem
        {
            get => systemsCompareProblem;
            set => systemsCompareProblem = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String SystemsCompareHint
        {
            get => systemsCompareHint;
            set => systemsCompareHint = value;
        }

        /// <summary>
        /// Stores a comparison tuple, where Item1 tells whether both sides match and Item3 carries
        /// the text. A mismatch stores Item3 as both problem and hint, and a match clears the
        /// problem but keeps Item3 as the hint. A null tuple leaves both fields as they were, and
        /// Item2 is not read here.
        /// </summary>
        private void UpdateComparisonResult(Tuple<bool, decimal, string> compareResult)
        {
            if (compareResult != null)
            {
                if (compareResult.Item1 == false)
                {
                    // NOT same!
                    log?.Info("UpdateComparisonResult not same :-(");
                    SystemsCompareProblem = compareResult.Item3;
                    SystemsCompareHint = compareResult.Item3;
                }
                else
                {
                    // same
                    log?.Info("ShowComparisonResult same :-)");
                    SystemsCompareProblem = null;
                    SystemsCompareHint = compareResult.Item3;
                }
            }
        }

        /// <summary>
        /// Shows the stored comparison on both tabs and may disable Complete. It never enables that
        /// button, so it must run after UpdateButtonEnabling.
        /// </summary>
        private void UpdateComparisonResultUi()
        {
            if (SystemsCompareDetectedProblem)
            {
                // NOT same!
                log?.Info("ShowComparisonResult not same :-(");
                labelControlWarningTab1.Text = CustomerLiteralsResx.SystemsDontMatch;
                labelControlWarningTab1.ToolTip =
                    CustomerLiteralsResx.TalmeviaSystemsDontMatchLong + SystemsCompareProblem;
                labelControlWarningTab2.Text = CustomerLiteralsResx.SystemsDontMatch;
                // Red is set only in the mismatch branch, and nothing in this method resets the
                // color.
                labelControlWarningTab2.ForeColor = Color.Red;
                labelControlWarningTab2.ToolTip =
                    CustomerLiteralsResx.TalmeviaSystemsDontMatchLong + SystemsCompareProblem;
                btnCompleteRecipe.Enabled = false;
                // combined with existing disable -> mix in
                btnCompleteRecipe.ToolTip = CustomerLiteralsResx.TalmeviaSystemsDontMatchCompleteButtonDisabledToolTip;
            }
            else
            {
                // same
                log?.Info("ShowComparisonResult same :-)");
                labelControlWarningTab1.Text = "";
                labelControlWarningTab1.ToolTip = SystemsCompareHint ?? "";
                labelControlWarningTab2.Text = "";
                labelControlWarningTab2.ToolTip = SystemsCompareHint ?? "";
                btnCompleteRecipe.ToolTip = null;
            }

            // When model.SapRecipe has a RecipeOid, even a match with a non-blank hint blocks
            // completing. For example, Item1 true with hint 'x' leaves tab 1's warning empty but
            // still shows the tab-2 warning and disables Complete.
            if (model.SapRecipe?.RecipeOid != null)
                if (SystemsCompareDetectedProblem || !String.IsNullOrWhiteSpace(SystemsCompareHint))
                {
                    btnCompleteRecipe.Enabled = false; // combined with existing disable -> mix in (bool)
                    btnCompleteRecipe.ToolTip =
                        CustomerLiteralsResx.TalmeviaSystemsDontMatchCompleteButtonDisabledToolTip;
                    labelControlWarningTab2.Text = CustomerLiteralsResx.SystemsDontMatch;
                    labelControlWarningTab2.ToolTip =
                        CustomerLiteralsResx.TalmeviaSystemsDontMatchLong + SystemsCompareHint;
                }
        }

        /// <summary>
        /// The reload result is not checked; after a failure the message has already been shown and
        /// the redraw shows the unchanged model. UpdateSecondTab here also applies the comparison
        /// that ReloadRecipeFromDb stored after its own redraw.
        /// </summary>
        private void simpleButtonReloadRecipe_Click(object sender, EventArgs e)
        {
            log?.Info("> simpleButtonReloadRecipe_Click start");
            AdjustCursor(true);

            // reload recipe from DB 
            ReloadRecipeFromDb();
            UpdateView();
            UpdateSecondTab(model.SelectedTab2Recipe);

            AdjustCursor(false);
            log?.Info("< simpleButtonReloadRecipe_Click done");
        }

        /// <summary>
        /// Opens the tab-2 recipe for correction. A recipe with a RecipeOid is loaded. When there
        /// is none, or loading returns null, an initial recipe is built in
        /// model.TargetRecipeFolderName, saved and then corrected.
        /// </summary>
        private void btnEditRecipe_Click(object sender, EventArgs e)
        {
            log?.Info("btnEditRecipe_Click");
            TalmeviaRecipe talmeviaRecipe = this.model.SelectedTab2Recipe;

            if (talmeviaRecipe == null)
            {
                return;
            }

            AdjustCursor(true);

            try
            {
                RecipeImpl recipeImplCreated = null;
                if (talmeviaRecipe.RecipeOid != null)
                {
                    recipeImplCreated = RecipeImpl.Load((Guid)talmeviaRecipe.RecipeOid);
                }

                if (recipeImplCreated == null)
                {
                    log?.Info("btnEditRecipe_Click -> CreateInitialRecipeImpl");
                    // create initial RecipeImpl
                    recipeImplCreated =
                        TalmeviaChargenSplitHelper2.CreateInitialRecipeImpl(talmeviaRecipe,
                            this.model.TargetRecipeFolderName);
                    if (recipeImplCreated != null)
                    {
                        log?.Info("btnEditRecipe_Click done CreateInitialRecipeImpl -> save()");
                        // Saved before CorrectRecipe, so the controller gets a recipe that has
                        // already been saved.
                        recipeImplCreated.Save();
                        log?.Info("btnEditRecipe_Click done save -> CorrectRecipe");

                        controller.CorrectRecipe(recipeImplCreated);

                        log?.Info("btnEditRecipe_Click done CorrectRecipe");
                    }
                    else
                    {
                        log?.Error("CreateInitialRecipeImpl returned null!");
                        AdjustCursor(false);

                        // Thrown inside the try, so the ApplicationException handler below shows
                        // its message and then rethrows it.
                        throw new ApplicationException(
                            "Can't create recipe! CreateInitialRecipeImpl returned null!");
                    }
                }
                else
                {
                    log?.Info("btnEditRecipe_Click -> CorrectRecipe");
                    controller.CorrectRecipe(recipeImplCreated);

                    log?.Info("btnEditRecipe_Click done CorrectRecipe");
                }
            }
            catch (ApplicationException tA)
            {
                // An ApplicationException is shown in an error box and then rethrown, so the
                // caller still sees it.
                log?.Error("btnEditRecipe_Click ApplicationException -> show Error Dialog:", tA);
                Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Error(tA.Message);

                AdjustCursor(false);

                throw;
            }
            catch (Exception t)
            {
                log?.Error("btnEditRecipe_Click ->rethrowing", t);
                AdjustCursor(false);
                throw;
            }

            log?.Info("btnEditRecipe_Click done");
            AdjustCursor(false);
        }

        /// <summary>
        /// Sends the tab-2 recipe through SendRecipe18. When the controller reports that it is not
        /// the same version as the stored recipe, the recipe is reloaded first, and the reloaded
        /// tab-2 recipe is sent instead.
        /// </summary>
        private void btnProduceRecipe_Click(object sender, EventArgs e)
        {
            TalmeviaRecipe recipe = this.model.SelectedTab2Recipe;

            if (recipe == null)
            {
                return;
            }

            AdjustCursor(true);
            {
                try
                {
                    if (!controller.CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe(recipe))
                    {
                        bool reloaded = ReloadRecipeFromDb();
                        UpdateView();

                        // Read again because ReloadRecipeFromDb has replaced the model's tab-2
                        // recipe.
                        recipe = this.model.SelectedTab2Recipe;
                        // A failed reload has shown its error; the stale recipe is not sent.
                        if (!reloaded)
                        {
                            AdjustCursor(false);
                            return;
                        }
                    }

                    controller.SendRecipe18(recipe);
                }
                catch (Exception t)
                {
                    log?.Error("btnEditRecipe_Click ->rethrowing", t);
                    throw;
                }
            }
            AdjustCursor(false);
        }


        /// <summary>
        /// Prints the stored form of the tab-2 recipe. An initial one is created and saved first
        /// when the recipe has no RecipeOid or loading returns null.
        /// </summary>
        private void btnPrintReport_Click(object sender, EventArgs e)
        {
            log?.Info("> btnPrintReport_Click start");

            TalmeviaRecipe recipe = this.model.SelectedTab2Recipe;
            if (recipe == null)
            {
                return;
            }

            AdjustCursor(true);

            try
            {
                RecipeImpl recipeImplCreated = null;
                if (recipe.RecipeOid != null)
                {
                    recipeImplCreated = RecipeImpl.Load((Guid)recipe.RecipeOid);
                }

                if (recipeImplCreated == null)
                {
                    // create initial RecipeImpl
                    recipeImplCreated =
                        TalmeviaChargenSplitHelper2.CreateInitialRecipeImpl(recipe,
                            this.model.TargetRecipeFolderName);
                    recipeImplCreated.Save();

                    // do reload otherwise printing is not happy!
                    recipeImplCreated = RecipeImpl.Load(recipeImplCreated.OID);
                }

                controller.PrintRecipe(recipeImplCreated);
            }
            catch (Exception exception)
            {
                log?.Error("btnPrintReport_Click ->rethrowing", exception);
                throw;
            }


            AdjustCursor(false);
            log?.Info("< btnPrintReport_Click done");
        }

        /// <summary>
        /// Opens the batch-split editor for the focused tab-2 ingredient together with every row of
        /// the same ingredient in the last step. The result is applied only when the editor returns
        /// OK and something changed.
        /// </summary>
        private void btnEditChargeSplit_Click(object sender, EventArgs e)
        {
            log?.Info("> btnEditChargeSplit_Click start");
            int focusedRowHandle = gridViewRecipeTab2.FocusedRowHandle;

            // With no row focused there is no ingredient to split, and the handler ends without
            // opening the editor.
            if (focusedRowHandle < 0)
            {
                log?.Info("< btnEditChargeSplit_Click done !nothing focused!");
                return;
            }

            TalmeviaRecipe talmeviaRecipe = this.model.SelectedTab2Recipe;

            var importedTalmeviaRecipeIngredients =
                TalmeviaChargenSplitHelper2.GetListOfSameIngredientRows(
                    (TalmeviaRecipeIngredient) this.gridViewRecipeTab2.GetRow(focusedRowHandle),
                    talmeviaRecipe?.GetLastStep()?.Ingredients);
            var editForm = new ExternalRecipeTalmeviaBatchSplitForm(importedTalmeviaRecipeIngredients);

            // reselect nothing in gridView...
            this.gridViewRecipeTab2.FocusedRowHandle = -1;

            // The editor is modal, so this handler waits here until it closes.
            DialogResult formDialogResult = editForm.ShowDialog();
            if (formDialogResult == DialogResult.OK)
            {
                log?.Info("Batch Split editor done. Any changes?");

                var newIngredients = editForm.Ingredients;
                var deletedIngredients = editForm.DeletedIngredients;

                // A change is either any deleted row or a difference that BatchSplitChanged finds
                // between the recipe and the edited rows. With neither, OK closes the editor and
                // nothing is updated.
                if ((deletedIngredients != null && deletedIngredients.Count > 0) ||
                    TalmeviaChargenSplitHelper2.BatchSplitChanged(talmeviaRecipe, newIngredients))
                {
                    log?.Info("Batch Split changed -> adjust recipe");
                    TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeAndRecipeImplAfterChargenSplit(talmeviaRecipe,
                        newIngredients,
                        deletedIngredients,
                        this.model.TargetRecipeFolderName);

                    // Redraws tab 2 from the same recipe object that
                    // UpdateTalmeviaRecipeAndRecipeImplAfterChargenSplit has just been given the
                    // new rows for.
                    UpdateSecondTab(talmeviaRecipe);
                }
            }

            log?.Info("< btnEditChargeSplit_Click done");
        }

        /// <summary>
        /// Completes the tab-2 recipe. It makes sure a stored recipe exists, asks for confirmation,
        /// creates the QC job, writes the Top5 flag, marks the recipe PRODUCED, then saves and
        /// reloads it. Only a Yes answer changes anything.
        /// </summary>
        private void btnCompleteRecipe_Click(object sender, EventArgs e)
        {
            var talmeviaRecipe = this.model.SelectedTab2Recipe;
            log?.Info("btnCompleteRecipe_Click start " + talmeviaRecipe?.FaNumber + " " + talmeviaRecipe?.RecipeOid);

            if (talmeviaRecipe == null)
            {
                return;
            }

            AdjustCursor(true);
            try
            {
                RecipeImpl newRecipeImpl = null;
                if (talmeviaRecipe.RecipeOid != null)
                {
                    newRecipeImpl = RecipeImpl.Load((Guid)talmeviaRecipe.RecipeOid);
                }

                if (newRecipeImpl == null)
                {
                    // create initial RecipeImpl
                    newRecipeImpl =
                        TalmeviaChargenSplitHelper2.CreateInitialRecipeImpl(talmeviaRecipe,
                            this.model.TargetRecipeFolderName);
                    newRecipeImpl.Save();

                    // If loading the newly saved recipe returns null, a not-found warning is shown
                    // and nothing else happens.
                    newRecipeImpl = RecipeImpl.Load(newRecipeImpl.OID);
                    if (newRecipeImpl == null)
                    {
                        MessageBoxHelper.Instance.Warning(CustomerLiteralsResx.JobNotFoundInColibri);
                        AdjustCursor(false);

                        return;
                    }
                }

                ExternalRecipeTalmeviaCompleteRecipeForm completeDialog =
                    new ExternalRecipeTalmeviaCompleteRecipeForm();

                DialogResult dialogResult = completeDialog.ShowDialog();
                // Any other dialog result only resets the cursor.
                if (dialogResult == DialogResult.Yes)
                {
                    var brinozoActiveNoLabsqCommunication = false;
                    try
                    {
                        // The flag is passed to CreateQcJobSendDataToLabsQ, and the log lines mark
                        // true as the case without sending. A failing check keeps false.
                        brinozoActiveNoLabsqCommunication =
                            ServiceLocator.ObjectFactory.Create<IUserState>().Principal
                                .HasColibriPermission(
                                    Permission.ExternalRecipeTalmeviaBrinozoPermission);
                        if (brinozoActiveNoLabsqCommunication)
                        {
                            log?.Info(
                                "brinozoActiveNoLabsqCommunication: true -> no sending to labsQ case");
                        }
                        else
                        {
                            log?.Debug(
                                "No brinoZo case -> send to LabsQ. (brinozoActiveNoLabsqCommunication: false)");
                        }
                    }
                    catch (Exception e1)
                    {
                        log?.Error("problem checking: ExternalRecipeTalmeviaBrinozoPermission", e1);
                    }

                    log?.Info("btnCompleteRecipe_Click  YES: " + talmeviaRecipe.FaNumber + " Name: " +
                              newRecipeImpl.Name + " -> CreateQcJobSendDataToLabsQ");
                    // A failed QC call does not stop completing. With the flag an information box
                    // asks for manual entry, without it an error box is shown, and in both cases
                    // saving continues below.
                    if (!controller.CreateQcJobSendDataToLabsQ(newRecipeImpl,
                        brinozoActiveNoLabsqCommunication))
                    {
                        if (brinozoActiveNoLabsqCommunication)
                        {
                            log?.Info("LabsQ error - but brinoZo case (not big problem) -> show: " +
                                      CustomerLiteralsResx.TalmeviaEnterLabsqDataManually);
                            var mbh = Selratia.Ui.Message.Windows.MessageBoxHelper.Instance;
                            mbh.InformationWithCaption(
                                CustomerLiteralsResx.TalmeviaEnterLabsqDataManually,
                                CustomerLiteralsResx.TalmeviaEnterLabsqDataManuallyTitle);
                        }
                        else
                        {
                            log?.Warn("btnCompleteRecipe_Click ERROR SendingDataToLabsQFailed " +
                                      talmeviaRecipe.FaNumber + " -> false");

                            MessageBoxHelper.Instance.Error(CustomerLiteralsResx.SendingDataToLabsQFailed);
                            log?.Info(
                                "18.12.2018: Change: Jane Doe & John Roe: Continue with save recipe (update RecipeType:PRODUCED; top5) even if LabsQ failed.");
                        }
                    }

                    // With the flag, the manual-entry information is shown whatever
                    // CreateQcJobSendDataToLabsQ returned.
                    if (brinozoActiveNoLabsqCommunication)
                    {
                        log?.Info("LabsQ brinoZo case -> show: " +
                                  CustomerLiteralsResx.TalmeviaEnterLabsqDataManually);
                        var mbh = Selratia.Ui.Message.Windows.MessageBoxHelper.Instance;
                        mbh.InformationWithCaption(
                            CustomerLiteralsResx.TalmeviaEnterLabsqDataManually,
                            CustomerLiteralsResx.TalmeviaEnterLabsqDataManuallyTitle);
                    }

                    log?.Info("Set Top5 CustomProperty");
                    // The dialog's Top5 choice is saved as the ResultTop5 custom property before
                    // the recipe type changes to PRODUCED.
                    newRecipeImpl.GetCustomProperty("ResultTop5").TypedValue = completeDialog.Top5;
                    newRecipeImpl.CustomProperties.Save();

                    // Once the reloaded recipe is PRODUCED, the tab-2 redraw below disables edit,
                    // produce, complete and batch split.
                    newRecipeImpl.RecipeType = (int)RECIPE_TYPE.PRODUCED;
                    newRecipeImpl.Save();

                    log?.Info("btnCompleteRecipe_Click Saved");

                    // reload recipe from DB so we can see the new version
                    ReloadRecipeFromDb();
                    UpdateView();
                    UpdateSecondTab(model.SelectedTab2Recipe);

                    // When Top5 was chosen, older Top5 flags for the same standard product code
                    // are cleared after this recipe has been saved. The returned value is only
                    // logged.
                    if (completeDialog.Top5)
                    {
                        log?.Info("Cleanout old Top5 >");
                        var cleanedTop5 =
                            ExternalRecipeTalmeviaForm18Model.CleanoutOldTop5RecipeFlags(
                                talmeviaRecipe.StandardProductCode, null);
                        log?.Info("Cleanout old Top5 < done: cleanedTop5: " + cleanedTop5);
                    }

                    AdjustCursor(false);

                    log?.Info("btnCompleteRecipe_Click Done");
                }
                else
                {
                    log?.Info("btnCompleteRecipe_Click  NOT yes -> not saving & not CreateQcJobSendDataToLabsQ");
                    AdjustCursor(false);
                    log?.Info("btnCompleteRecipe_Click Done Cancel/Not path");
                }
            }
            catch (Exception t)
            {
                log?.Error("btnCompleteRecipe_Click Exception! ->rethrowing", t);
                AdjustCursor(false);
                throw;
            }
        }

        /// <summary>
        /// Shows the focused Top5 recipe in tab 1's grids. A click that leaves no data row focused
        /// shows the fetched recipe again instead. Tab 2 does not change.
        /// </summary>
        private void gridViewTop5_Click(object sender, EventArgs e)
        {
            log?.Info("> gridViewTop5_Click start");
            AdjustCursor(true);

            int focusedRowHandle = this.gridViewTop5.FocusedRowHandle;
            int dataSourceRowIndex = this.gridViewTop5.GetDataSourceRowIndex(focusedRowHandle);

            if (dataSourceRowIndex < 0)
            {
                this.model.SelectedRecipe = this.model.SapRecipe;
                UpdateView();
                // Set after UpdateView, so it overrides the highlight choice that UpdateView made.
                this.gridViewTop5.OptionsSelection.EnableAppearanceFocusedRow = false;
            }
            else
            {
                TalmeviaRecipe dataSource =
                    ((List<TalmeviaRecipe>) this.gridViewTop5.DataSource)[dataSourceRowIndex];
                this.model.SelectedRecipe = dataSource;

                UpdateView();

                this.gridViewTop5.OptionsSelection.EnableAppearanceFocusedRow = true;
            }

            AdjustCursor(false);
            log?.Info("< gridViewTop5_Click done");
        }

        /// <summary>
        /// Fills the business-center combo, logs the user's permissions, sets the icon and draws
        /// tab 1. The Top5 focus highlight starts hidden because no Top5 row has been chosen yet.
        /// </summary>
        private void externalRecipeTalmeviaForm18_Load(object sender, EventArgs e)
        {
            InitBusinessCenterData();

            DebugLogPermissionsCol7421();

            gridControlSelectedRecipe.Tag = "NoStateRestauration";

            this.Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            // The icon is assigned, but ShowIcon is turned off so it is not shown.
            this.IconOptions.ShowIcon = false;

            UpdateView();
            this.gridViewTop5.OptionsSelection.EnableAppearanceFocusedRow = false;
        }

        /// <summary>
        /// Logs the user's name and the results of both permission checks,
        /// ExternalRecipeTalmeviaSchaanPermission and ExternalRecipeTalmeviaBrinozoPermission. With
        /// debug logging on, it also lists every group id, and every permission id with its
        /// description and name.
        /// </summary>
        private void DebugLogPermissionsCol7421()
        {
            IUserState colibriUserState = ServiceLocator.ObjectFactory.Create<IUserState>();
            log?.Info("CurrentPrincipal.Identity: " + colibriUserState.Principal?.Identity?.Name);

            ClaimsPrincipal p = colibriUserState.Principal;

            log?.Info("CurrentPrincipal ExternalRecipeTalmeviaSchaanPermission: " + p.HasColibriPermission(
                Permission.ExternalRecipeTalmeviaSchaanPermission));
            log?.Info("CurrentPrincipal ExternalRecipeTalmeviaBrinozoPermission: " +
                      p.HasColibriPermission(Permission.ExternalRecipeTalmeviaBrinozoPermission));

            log?.Info("enable DEBUG log to see all Permissions of user");
            // The group and permission list is built only when debug logging is enabled.
            if (log?.IsDebugEnabled == true)
            {
                var perms = new System.Text.StringBuilder();
                perms.Append("[User Groups:]");
                perms.Append("" + Environment.NewLine);

                foreach (Guid userGroup in colibriUserState.GetUserGroups())
                {
                    perms.Append(userGroup);
                    perms.Append("" + Environment.NewLine);
                }

                perms.Append("" + Environment.NewLine);
                perms.Append("[User Permissions:]");
                perms.Append("" + Environment.NewLine);
                foreach (Guid userPermissionOid in colibriUserState.GetPermissions())
                {
                    // An id with no matching permission is written followed by an 'is not a valid
                    // permission id' note.
                    Permission userPermission = Permission.GetPermissionItemByOid(userPermissionOid);
                    if (userPermission != null)
                    {
                        perms.Append(userPermission.Oid);
                        perms.Append(" = ");
                        perms.Append(userPermission.Description);
                        perms.Append("(");
                        perms.Append(userPermission.Name);
                        perms.Append(")");
                    }
                    else
                    {
                        // userPermission.Oid is also null -> cannot use
                        perms.Append(userPermissionOid);
                        perms.Append(" is not a valid permission id");
                    }

                    perms.Append("" + Environment.NewLine);
                }

                log?.Info("User settings: " + Environment.NewLine + " " + perms);
            }
        }
    }
}
