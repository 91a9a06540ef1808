/*
 * Handles the buttons and grid events of the recipe wizard's result step: manual recipes and
 * corrections, the automatic correction calculation, dispensing, saving correction rows, editing
 * physical samples, and reacting to focus and mouse events in the recipe summary and result grids.
 * Almost all shared state sits on TaskController, including the selected result row, the selected
 * summary row, the predicted recipe, the physical samples and the Result dataset. Many handlers
 * first call SelectResultRowWithHighestSequence, so the latest correction step is the selected row
 * before locks or physical samples are checked. The preventFocusChange field links
 * GridViewResult_MouseDown to gridViewResult_BeforeLeaveRow. StartCalculation hands
 * FinishedCorrection to TaskController.CalculateCorrectionRecipe as its completion callback and
 * brackets the calculation with StartKnightRider and StopKnightRider.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using ServiceLocator = Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Main.ViewModels;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ClaimsPrincipalExtensions = Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions;
using Selratia.Domain.Localization;
using Selratia.Ui.Message.MessageBoxEx;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.WinForms.Interfaces.Ui;
using CombinatoricsParametersBO = Selratia.Biz.Temporary.CombinatoricsParametersBO;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, System.ComponentModel.ISupportInitialize
    {
        #region Private methods

        /// <summary>
        /// Acts only in PC_CORRECTION mode. Before that it requires the ManualRecipeAllowed
        /// permission, a valid controller, IsCorrectionPossible, at least one standard sample and
        /// at least one substrate (backing) sample.
        /// </summary>
        private void buttonManualCorrection_Click(object sender, EventArgs e)
        {
            // Returns true when the grid has more than one row. With exactly one row, it selects
            // that row and returns true only if the row has a physical sample. With no rows it
            // returns false. For example, a single first-shot row with no measured sample yields
            // false.
            bool IsCorrection()
            {
                if (gridViewResult.DataRowCount > 1)
                {
                    return true;
                }

                if (gridViewResult.DataRowCount == 1)
                {
                    // Selecting the single row makes it TaskController.SelectedResultRow, which is
                    // the row whose physical sample is tested next.
                    SelectResultRowWithHighestSequence(false);
                    return TaskController.SelectedResultRow.IsPhysical_Sample_OIDNull() == false;
                }

                return false;
            }

            // Without the permission the click does nothing, and no message is shown.
            if (!ClaimsPrincipalExtensions.HasColibriPermission(ServiceLocator.ObjectFactory.Create<IUserState>().Principal, Permission.ManualRecipeAllowed))
            {
                return;
            }

            if (!TaskController.IsValid())
            {
                return;
            }

            if (!IsCorrectionPossible())
            {
                return;
            }

            // The warning text joins a localized "not found" literal with the customized name for
            // the standard.
            if (TaskController.Standard == null || TaskController.Standard.Sample.Count == 0)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.No0Found + CustomizedLiterals.Standard);
                return;
            }

            if (TaskController.Backing == null || TaskController.Backing.Sample.Count == 0)
            {
                MessageBoxHelper.Instance.Warning("NO_SUBSTRATE_FOUND");
                return;
            }

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.PC_CORRECTION)
            {
                // The highest-sequence row is the latest correction step. It must be unlocked, and
                // unless it is the first shot (Sequence 1) it must already have a physical sample.
                SelectResultRowWithHighestSequence(false);
                var row = TaskController.SelectedResultRow;
                if (row == null || row.IsLocked || (row.IsPhysical_Sample_OIDNull() && row.Sequence != 1))
                {
                    MessageBoxHelper.Instance.Warning("ROW_LOCKED_CORRECTION_NOT_POSSIBLE");
                    return;
                }

                // Correction data is collected before either branch, so both the manual correction
                // and the manual calculation start from the same collected state.
                TaskController.CollectDataForCorrection();
                if (IsCorrection())
                {
                    TaskController.ToManualRecipeCorrection();
                }
                else if (gridViewResult.DataRowCount == 1)
                {
                    // A single row without a physical sample starts a manual recipe calculation
                    // instead. The mode is AUTO_CALCULATION only for the duration of that call and
                    // is set back to PC_CORRECTION right after it.
                    TaskController.RecipeWizardMode = RECIPE_WIZARD_MODE.AUTO_CALCULATION;
                    TaskController.ToManualRecipeCalculation();
                    TaskController.RecipeWizardMode = RECIPE_WIZARD_MODE.PC_CORRECTION;
                }
            }
        }

        /// <summary>
        /// Uses the same permission and validity checks as the manual correction. Only in
        /// AUTO_CALCULATION mode does it collect recipe data and open the manual calculation; in
        /// any other mode the click is ignored.
        /// </summary>
        private void buttonManual_Click(object sender, EventArgs e)
        {
            if (!ClaimsPrincipalExtensions.HasColibriPermission(ServiceLocator.ObjectFactory.Create<IUserState>().Principal, Permission.ManualRecipeAllowed))
            {
                return;
            }

            if (!TaskController.IsValid())
            {
                return;
            }

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.AUTO_CALCULATION)
            {
                // Prepare all fields which are necessarry to start the recipe calculation and produce a manual recipe.
                TaskController.CollectDataForRecipe();
                TaskController.ToManualRecipeCalculation();
            }
        }

        /// <summary>
        /// Finds the OID of a stored result and opens the tinting main form for it. In correction
        /// mode the current correction is saved first, and the highest-sequence row supplies the
        /// OID. Otherwise the selected summary row is used, provided it is neither deleted nor
        /// detached. If an OID is still Guid.Empty at the end, a warning is shown instead.
        /// </summary>
        private void buttonDispense_Click(object sender, EventArgs e)
        {
            // The cursor is reset both on the warning path and after the form has opened.
            SetWaitCursor();

            var oid = Guid.Empty;

            if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.PC_CORRECTION)
            {
                // Going through the save handler locks and saves the last result row when it is
                // the selected one, so the OID taken next refers to a stored result.
                buttonSaveCorrection_Click(sender, e);
                SelectResultRowWithHighestSequence(false);
                if (TaskController.SelectedResultRow != null)
                {
                    oid = TaskController.SelectedResultRow.Result_OID;
                }
            }
            else if (TaskController.SelectedRecipeSummaryRow != null &&
                     TaskController.SelectedRecipeSummaryRow.RowState != DataRowState.Deleted &&
                     TaskController.SelectedRecipeSummaryRow.RowState != DataRowState.Detached)
            {
                if (TaskController.SelectedRecipeSummaryRow.Saved)
                {
                    oid = TaskController.SelectedRecipeSummaryRow.SavedRecipeResultOID;
                }
                else
                {
                    // An unsaved summary row is saved first. A null result or an empty Result
                    // table leaves oid empty, which leads to the warning below.
                    var resultBo = TaskController.ToSaveFirstShotRecipeAs();
                    if (resultBo != null && resultBo.Result.Count > 0)
                    {
                        oid = resultBo.Result[0].Result_OID;
                    }
                }
            }

            if (oid == Guid.Empty)
            {
                MessageBoxHelper.Instance.Warning("RECIPE_NOT_READY_FOR_DISPENSING");
                SetDefaultCursor();
                return;
            }
            

            // Open main form and change to status dispensing
#pragma warning disable 618
            var tintingController = Selratia.Tinting.TintingController.Instance();
#pragma warning restore 618
            tintingController.MainController = Client.ColibriMainForm.GetMainController();
            tintingController.OpenMainForm(oid);
            SetDefaultCursor();
        }

        /// <summary>
        /// Starts the correction calculation only when the preconditions pass. The calculation's
        /// completion is reported to FinishedCorrection.
        /// </summary>
        private void buttonCorrection_Click(object sender, EventArgs e)
        {
            if (CheckCorrectionPreConditions(sender, e))
            {
                StartCalculation();
            }
        }
        
        /// <summary>
        /// Returns true only when four things hold: the highest-sequence row exists, it is
        /// unlocked, it has a physical sample, and IsCorrectionPossible is true. A manually changed
        /// predicted recipe must also be confirmed by the user. With a single row, a locked row
        /// gives the locked "_SINGLE" warning and a missing sample gives the unlocked one. With
        /// several rows, one generic warning covers every failure.
        /// </summary>
        private bool CheckCorrectionPreConditions(object sender, EventArgs e)
        {
            SelectResultRowWithHighestSequence(false);
            var row = TaskController.SelectedResultRow;
            if (row == null || row.IsLocked || row.IsPhysical_Sample_OIDNull())
            {
                if (gridViewResult.DataRowCount == 1)
                {
                    if (row != null && row.IsLocked)
                    {
                        MessageBoxHelper.Instance.Warning("ROW_LOCKED_CORRECTION_NOT_POSSIBLE_SINGLE");
                    }
                    else
                    {
                        MessageBoxHelper.Instance.Warning("ROW_UNLOCKED_CORRECTION_NOT_POSSIBLE_SINGLE");
                    }
                }
                else
                {
                    MessageBoxHelper.Instance.Warning("ROW_LOCKED_CORRECTION_NOT_POSSIBLE");
                }

                return false;
            }

            if (!IsCorrectionPossible())
            {
                return false;
            }

            // The dialog offers Yes, No and an extra Manual button mapped to the Abort result. No
            // cancels. Manual switches to the manual correction handler and still returns false,
            // so no automatic calculation follows. Yes, or any other result, continues.
            if (TaskController.PredictedRecipe != null && TaskController.PredictedRecipe.ManuallyChangedRecipe)
            {
                var msg = MessageBoxExManager.CreateMessageBox(null);
                msg.Caption = literals.GetLiteral("QUESTION");
                var message = literals.GetLiteral("CORRECT_AFTER_MANUAL_CHANGE");
                msg.Text = message;
                msg.AddButtons(MessageBoxButtons.YesNo);
                var manualButton = new MessageBoxExButton(literals.GetLiteral("MANUAL"), new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Abort));
                msg.AddButton(manualButton);
                msg.Icon = MessageBoxExIcon.Question;
                var result = msg.Show();
                if (result.Button == MessageBoxExResult.ButtonEnum.No)
                {
                    return false;
                }
                else if (result.Button == MessageBoxExResult.ButtonEnum.Abort)
                {
                    buttonManualCorrection_Click(sender, e);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the wait cursor and switches the parent form into its calculation look. The
        /// explicit cast throws if the parent form is some other type, while a null parent form is
        /// simply skipped.
        /// </summary>
        internal void StartKnightRider()
        {
            SetWaitCursor();

            var recipeCalculationForm = (RecipeCalculationForm)ParentForm;
            recipeCalculationForm?.InCalculationLook(true);
        }

        /// <summary>
        /// Reverses StartKnightRider in the opposite order: first the form look, then the cursor.
        /// </summary>
        internal void StopKnightRider()
        {
            var recipeCalculationForm = (RecipeCalculationForm)ParentForm;
            recipeCalculationForm?.InCalculationLook(false);
            SetDefaultCursor();
        }

        /// <summary>
        /// The calculation look is switched on here and only switched off in FinishedCorrection, so
        /// the UI leaves that look only once the callback runs.
        /// </summary>
        internal void StartCalculation()
        {
            StartKnightRider();
            TaskController.CalculateCorrectionRecipe(FinishedCorrection);
        }

        /// <summary>
        /// A RecipeCalculationErrorException is stored on TaskController.RecipeCalcException, and
        /// the UI is then restored and the warnings refreshed. Any other exception is rethrown from
        /// the callback, in which case StopKnightRider and UpdateWarningInfo are not reached.
        /// </summary>
        private void FinishedCorrection(Exception exp)
        {
            if (exp != null)
            {
                if (exp is RecipeCalculationErrorException exception)
                {
                    TaskController.RecipeCalcException = exception;
                }
                else
                {
                    throw exp;
                }
            }

            StopKnightRider();
            UpdateWarningInfo();
        }

        /// <summary>
        /// Loads the recipe's result, using Guid.Empty when there is no recipe OID. It then opens a
        /// new browser-based main form, reaches its MainViewModel through the window model, waits
        /// for loading to end and starts the job.
        /// </summary>
        private void quickColorQualityCorrection_Click(object sender, EventArgs e)
        {
            var result = resultRepository.GetSingle(TaskController.GetRecipeOid() ?? Guid.Empty, CancellationToken.None);
            if (result is null)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.RECIPE_DOES_NOT_EXISTS);
                return;
            }
            
            var formNew = mainFormFactory.CreateCefGlueForm();
            formNew.Show();
            // Each "as" cast and "?." in this chain turns a type mismatch or a null into a null
            // view model, which leads to the generic error warning.
            var mvm = (((formNew as ObriLin.CefGlue.WinForms.EmbeddedBrowser.RamphastosCefForm)
                ?.WindowModel as Selratia.Ui.Main.MainWindowModel)
                ?.RootViewModel as MainViewModel);
            if (mvm is null)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.ERROR);
                return;
            }
            // Polls every 200 ms on the calling thread, about 50 polls within the 10-second limit.
            // On timeout the loop simply ends, and the job is started even though the view model
            // may still be loading.
            var timeout = TimeSpan.FromSeconds(10);
            var timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            while (mvm.Loading)
            {
                if (timer.Elapsed > timeout)
                {
                    break;
                }
                Thread.Sleep(200);
            }
            // Fire-and-forget: the quick correction job is created from the recipe's result by the
            // main view model's command; a failed command is shown as a warning, no result reaches
            // this control.
            _ = OpenQuickColorQualityCorrectionJobAsync(result, mvm);
        }

        /// <summary>
        /// Saves only when the selected row is the last row of the Result table. In every other
        /// case it just refreshes the save button and the cursor.
        /// </summary>
        private void buttonSaveCorrection_Click(object sender, EventArgs e)
        {
            SetWaitCursor();

            if (TaskController.SelectedResultRow == TaskController.Result.Result[TaskController.Result.Result.Count - 1])
            {
                // The folder is looked up by the row's Folder_OID. An empty Folder table means the
                // folder no longer exists, so nothing is saved.
                var folder = (FolderBO)GetColibriPersistenceManager().GetFolderBO(FolderType.Result, TaskController.SelectedResultRow.Folder_OID);
                if (folder.Folder.Count == 0)
                {
                    MessageBoxHelper.Instance.Warning("Your recipe won't be saved because it doesn't exist anymore.");
                }
                else
                {
                    // The row is locked before its colorimetry is updated and it is saved, so the
                    // stored row is a locked one. Passing true to SetColumnEditability mirrors
                    // that lock state, just as the focus handler passes IsLocked.
                    TaskController.SelectedResultRow.IsLocked = true;
                    SetColumnEditability(true);
                    TaskController.UpdateResultRowColorimetry(TaskController.SelectedResultRow);
                    TaskController.SaveResultRow(TaskController.SelectedResultRow);
                }
            }

            UpdateSaveButton();
            SetDefaultCursor();
        }

        /// <summary>
        /// Delegates directly to TaskController; it holds no state of its own.
        /// </summary>
        private Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager GetColibriPersistenceManager()
        {
            return TaskController.GetColibriPersistenceManager();
        }

        /// <summary>
        /// Prepares TaskController.WorkingPhysicalSample and WorkingPhysicalSampleBacking and then
        /// opens the physical sample editor. Both the standard and a substrate must be present
        /// first.
        /// </summary>
        private void buttonPhysicalSample_Click(object sender, EventArgs e)
        {
            if (TaskController.Standard == null || TaskController.Standard.Sample.Count == 0)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.No0Found + CustomizedLiterals.Standard);
                return;
            }

            if (TaskController.Backing == null || TaskController.Backing.Sample.Count == 0)
            {
                MessageBoxHelper.Instance.Warning("NO_SUBSTRATE_FOUND");
                return;
            }

            SelectResultRowWithHighestSequence(false);

            var sampleBo = TaskController.WorkingPhysicalSample;

            // A locked latest row builds the working sample from the predicted recipe, with new
            // GUIDs and with spectra and spectrum conditions removed, backed by a copy of the
            // standard's backing. An unlocked row copies the existing physical sample and its
            // backing instead.
            if (TaskController.SelectedResultRow.IsLocked)
            {
                // we must use the values from the predicted recipe
                if (TaskController.PredictedRecipe.Sample.Count == 0 || TaskController.PredictedRecipe.SolidRecipe.Count == 0)
                {
                    MessageBoxHelper.Instance.Warning("ROW_LOCKED_CORRECTION_NOT_POSSIBLE");
                    return;
                }

                TaskController.WorkingPhysicalSampleBacking.Set(TaskController.Backing);

                sampleBo.Set(TaskController.PredictedRecipe);
                sampleBo.CreateNewGuids();
                sampleBo.ClearSpectrumTables();
                sampleBo.SpectrumConditions.Clear();

                // Links the first sample row to the first sample of the working backing that was
                // just set.
                sampleBo.Sample[0].Backing_Sample_OID = TaskController.WorkingPhysicalSampleBacking.Sample[0].Sample_OID;
            }
            else
            {
                // the normal case here, use the actual physical sample
                if (TaskController.PhysicalSample.Sample.Count == 0 || TaskController.PhysicalSample.SolidRecipe.Count == 0)
                {
                    // Without an existing physical sample the click is ignored. Only the
                    // first-shot row (Sequence 1) explains this with a warning.
                    if (TaskController.SelectedResultRow.Sequence == 1)
                    {
                        MessageBoxHelper.Instance.Warning("ROW_UNLOCKED_CORRECTION_NOT_POSSIBLE_SINGLE");
                    }

                    return;
                }

                TaskController.WorkingPhysicalSampleBacking.Set(TaskController.PhysicalSampleBacking);
                TaskController.WorkingPhysicalSampleBacking.AcceptChanges();

                sampleBo.Set(TaskController.PhysicalSample);
                sampleBo.CreateNewGuids();
            }

            // The highest-sequence row is selected again before the editor opens. If the editor
            // returns false, that selection is left as it is; otherwise it is selected once more
            // with true.
            SelectResultRowWithHighestSequence(false);

            if (!TaskController.ToPhysicalSampleEditor())
            {
                return;
            }

            SelectResultRowWithHighestSequence(true);
        }

        /// <summary>
        /// Will be called if the focused row in the recipe summary changes
        ///   -> Fill all information about the recipe below
        /// </summary>
        private void gridViewRecipeSummary_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            Log?.Debug("Enter RecipeResultControl.gridViewRecipeSummary_FocusedRowChanged");

            // Skips the grid's invalid row handle (int.MinValue), which is reported when no row
            // holds focus.
            if (e.FocusedRowHandle != int.MinValue)
            {
                var rsr = gridViewRecipeSummary.GetDataRow(e.FocusedRowHandle) as RecipeSummaryDS.RecipeSummaryRow;
                TaskController.SelectedRecipeSummaryRow = rsr;

                // A named summary row lends its name to the first result row and sets the title,
                // for example "Blue" gives "Blue (1)". Without a name, the title becomes
                // "[template] - " followed by the standard's text.
                if (rsr != null && rsr.Name.Length > 0)
                {
                    TaskController.Result.Result[0].Name = rsr.Name;
                    TaskController.WindowTitle = rsr.Name + @" (1)";
                }
                else
                {
                    TaskController.WindowTitle = TaskController.WindowTitle = "[" + TaskController.TemplateName + "] - " + TaskController.StandardSelectionControl.textEditStandard.EditValue?.ToString();
                }

                if (rsr != null)
                {
                    // Parses the summary row's sample id into a Guid and loads that one sample set
                    // from the recipe list into PredictedRecipe. Colorant set fields are copied
                    // first, and the formulation is then recalculated. "Correct new recipe" is
                    // enabled only for rows that have been saved.
                    Guid[] selectedSamples = { new Guid(rsr.Sample_OID) };
                    TaskController.RecipeList.CopySomeFieldsToSolidRecipe(TaskController.ColorantSet);
                    SampleDS ds = TaskController.RecipeList.SelectSamples_BySample_OID(selectedSamples);
                    TaskController.PredictedRecipe.Set(ds);
                    TaskController.CalculateFormulation();
                    buttonCorrectNewRecipe.Enabled = rsr.Saved;

                    SetMandatoryAndFixAndFixConcOnCombinatorics(rsr);
                }
                
                Log?.Debug(Selratia.Biz.Diagnostics.Windows.DebugHelper.DumpDataSet(TaskController.PredictedRecipe));
            }
        }

        /// <summary>
        /// Parses the combinatorics parameters XML stored on the summary row. For colorant
        /// ingredients only, it copies Mandatory, fix and fixConc onto the ingredient with the same
        /// Ingredient_OID in TaskController.CombinatoricsParameters. One changed event is fired
        /// after all copies are done.
        /// </summary>
        private void SetMandatoryAndFixAndFixConcOnCombinatorics(RecipeSummaryDS.RecipeSummaryRow row)
        {
            // also copy this par
            var combinatoricsParameters = CombinatoricsParametersBO.CreateFromXMLString(row.CombinatoricsParametersXML);
            foreach (var resultRow in combinatoricsParameters.Ingredient)
            {
                if (resultRow.IngredientType == (int)IngredientType.Colorant)
                {
                    TaskController.CombinatoricsParameters.Ingredient.FindByIngredient_OID(resultRow.Ingredient_OID).Mandatory = resultRow.Mandatory;
                    TaskController.CombinatoricsParameters.Ingredient.FindByIngredient_OID(resultRow.Ingredient_OID).fix = resultRow.fix;
                    TaskController.CombinatoricsParameters.Ingredient.FindByIngredient_OID(resultRow.Ingredient_OID).fixConc = resultRow.fixConc;
                }
            }

            TaskController.CombinatoricsParameters.FireChangedEvent();
        }

        /// <summary>
        /// Will be called if the focused row changes within the results
        /// -> Save the solid recipe if nessessary
        /// -> Write the data of the selected rows to the database
        /// </summary>
        private void gridViewResult_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            Log?.Debug("Enter RecipeResultControl.gridViewResult_FocusedRowChanged");

            // Acts only while the result grid is visible. The shade view's BeginInit and EndInit
            // bracket the whole row switch.
            if (gridControlResult.Visible)
            {
                SetWaitCursor();

                combiShadeView.BeginInit();

                var oldResult = gridViewResult.GetDataRow(e.PrevFocusedRowHandle) as ResultDS.ResultRow;
                var newResult = gridViewResult.GetDataRow(e.FocusedRowHandle) as ResultDS.ResultRow;

                // Applies only when focus moves to a lower sequence, for example from 3 to 2. If
                // the old row is a correction (it has a non-empty predicted sample) and the new
                // row is unlocked, the user is asked to save. Yes locks and saves the old row. The
                // predicted recipe is cached whatever the answer, as long as it has samples.
                if (oldResult != null && newResult != null && oldResult.Sequence > newResult.Sequence)
                {
                    var _literals = Literals.Instance;

                    var isCorrection = !oldResult.IsPredicted_Sample_OIDNull() && oldResult.Predicted_Sample_OID != Guid.Empty;
                    if (!newResult.IsLocked && isCorrection)
                    {
                        if (DialogResult.Yes == MessageBox.Show(_literals.GetLiteral("WANT_TO_SAVE_CORRECTION?"), _literals.GetLiteral("CORRECTION_RECIPE"), MessageBoxButtons.YesNo))
                        {
                            oldResult.IsLocked = true;
                            TaskController.SaveResultRow(oldResult);
                        }

                        if (TaskController.PredictedRecipe != null && TaskController.PredictedRecipe.Sample.Count > 0)
                        {
                            TaskController.AddToSampleCache(new SampleBO(TaskController.PredictedRecipe));
                        }
                    }
                }

                // The selection changes only after the save prompt, so the prompt still refers to
                // the old row. Column editability follows the new row's lock state and is treated
                // as unlocked when no row is selected.
                TaskController.SelectedResultRow = newResult;
                UpdateSaveButton();
                combiShadeView.EndInit();
                SetDefaultCursor();

                SetColumnEditability(TaskController.SelectedResultRow?.IsLocked ?? false);
            }
        }

        /// <summary>
        /// After sorting, the first row gets focus and its sample is loaded into PredictedRecipe.
        /// Unlike the focus handler, this does not set the title, recalculate the formulation or
        /// copy combinatorics flags.
        /// </summary>
        private void gridViewRecipeSummary_EndSorting(object sender, EventArgs e)
        {
            if (gridViewRecipeSummary.RowCount > 0)
            {
                gridViewRecipeSummary.FocusedRowHandle = 0;
                var rsr = gridViewRecipeSummary.GetDataRow(0) as RecipeSummaryDS.RecipeSummaryRow;
                TaskController.SelectedRecipeSummaryRow = rsr;
                Guid[] selectedSamples = {new Guid(rsr.Sample_OID)};
                SampleDS ds = TaskController.RecipeList.SelectSamples_BySample_OID(selectedSamples);
                TaskController.PredictedRecipe.Set(ds);
            }
        }
        
        /// <summary>
        /// A right-click on the predicted color of the latest unlocked correction row (sequence
        /// above 1, with a predicted sample) offers to delete that predicted sample. A left-click
        /// in the use-for-correction column toggles the flag when IsUseForCorrectionChangeAllowed
        /// permits it.
        /// </summary>
        private void GridViewResult_MouseDown(object sender, MouseEventArgs mouseEventArgs)
        {
            var gridView = sender as GridView;
            var hitInfo = gridView.CalcHitInfo(new Point(mouseEventArgs.X, mouseEventArgs.Y));
            
            if (mouseEventArgs.Button == MouseButtons.Right 
                && gridView.DataRowCount > 0 
                && hitInfo.InRowCell && hitInfo.Column == colPredictedColor)
            {
                var row = gridView.GetDataRow(hitInfo.RowHandle) as ResultDS.ResultRow;
                var maxSequence = GetHighestSequence(gridView);

                if (row.Sequence > 1 && row.Sequence == maxSequence && !row.IsPredicted_Sample_OIDNull() && !row.IsLocked)
                {
                    if (MessageBoxHelper.Instance.YesNoQuestion("DELETE_PREDICTED_SAMPLE") == DialogResult.Yes)
                    {
                        TaskController.DeletePredictedSample(row.Predicted_Sample_OID);
                    }
                }
            }
            
            // Left-click <-> select correction
            if (mouseEventArgs.Button == MouseButtons.Left 
                && gridView.DataRowCount > 0 
                && hitInfo.InRowCell 
                && hitInfo.Column == colUseForCorrection)
            {
                var row = gridView.GetDataRow(hitInfo.RowHandle) as ResultDS.ResultRow;
                if (IsUseForCorrectionChangeAllowed(row))
                {
                    row.UsePhysSampleInCorrection = !row.UsePhysSampleInCorrection;
                }

                // A click on a row other than the selected one sets preventFocusChange. The
                // BeforeLeaveRow that follows then refuses the move, so the toggle does not change
                // the selection.
                if (row != TaskController.SelectedResultRow)
                {
                    preventFocusChange = true;
                }
            }
        }

        private void gridViewResult_BeforeLeaveRow(object sender, RowAllowEventArgs e)
        {
            // The flag is consumed once: it is reset and this single focus move is denied.
            // Otherwise the recipe-type combo items are rebuilt before the row is left.
            if (preventFocusChange)
            {
                preventFocusChange = false;
                e.Allow = false;
                return;
            }

            InitRepositoryItemImageComboBoxRecipeTypeItems();
        }

        /// <summary>
        /// Handles left-clicks on the lock column, acting only on the highest-sequence row. A
        /// locked row is unlocked if the user holds RecipeUnlockSequenceAllowed. An unlocked row,
        /// when there are several rows, can be deleted permanently after confirmation. An unlocked
        /// single row is left alone.
        /// </summary>
        private void gridViewResult_MouseUp(object sender, MouseEventArgs mouseEventArgs)
        {
            var gridView = sender as GridView;
            var hitInfo = gridView.CalcHitInfo(new Point(mouseEventArgs.X, mouseEventArgs.Y));

            if (mouseEventArgs.Button == MouseButtons.Left && gridView.DataRowCount > 0
                                                           && hitInfo.InRowCell && hitInfo.Column == colIsLocked)
            {
                var row = gridView.GetDataRow(hitInfo.RowHandle) as ResultDS.ResultRow;
                var maxSequence = GetHighestSequence(gridView);

                var _literals = Literals.Instance;
                var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
                if (row.Sequence >= 1 && row.Sequence == maxSequence)
                {
                    if (row.IsLocked)
                    {
                        if (!ClaimsPrincipalExtensions.HasColibriPermission(principal, Permission.RecipeUnlockSequenceAllowed))
                        {
                            Log?.Info("user hasn't the permission to unlock recipe sequences");
                            MessageBoxHelper.Instance.Information("NOT_RECIPE_UNLOCK_SEQUENCE_ALLOWED");
                            return;
                        }

                        row.IsLocked = false;
                        SetColumnEditability(false);
                    }
                    else if(gridView.DataRowCount > 1)
                    {
                        if (DialogResult.Yes == MessageBox.Show(_literals.GetLiteral(LiteralsResx.WantToDeleteRowPermamently), _literals.GetLiteral("CORRECTION_RECIPE"), MessageBoxButtons.YesNo))
                        {
                            // Finds the row by both Result_OID and Sequence. If no match is found,
                            // position stays at int.MinValue and nothing is deleted.
                            int position = int.MinValue;
                            var oldResultOid = row.Result_OID;
                            var seq = row.Sequence;
                            for (int i = 0; i < TaskController.Result.Result.Count; i++)
                            {
                                if (TaskController.Result.Result[i].Result_OID == oldResultOid && TaskController.Result.Result[i].Sequence == seq)
                                {
                                    position = i;
                                    break;
                                }
                            }

                            if (position >= 0)
                            {
                                SetWaitCursor();

                                // if the sample is the same as from the last row, delete the target sample
                                if (position >= 1 && TaskController.Result.Result[position].Target_Sample_OID == TaskController.Result.Result[position - 1].Target_Sample_OID)
                                {
                                    TaskController.Result.Result[position].SetTargetColorNull();
                                    TaskController.Result.Result[position].SetTarget_Sample_OIDNull();
                                    Results.SaveResults(TaskController.Result);
                                }

                                TaskController.Result.Result[position].Delete();
                                Results.SaveResults(TaskController.Result);
                                // After the deletion the working physical sample and its backing
                                // are emptied, the new highest row is selected, and the recipe's
                                // current state is recorded as unchanged.
                                TaskController.WorkingPhysicalSample.Clear();
                                TaskController.WorkingPhysicalSampleBacking.Clear();
                                SelectResultRowWithHighestSequence(false);
                                SetDefaultCursor();
                                TaskController.RememberRecipeAsUnchanged();
                            }
                        }
                    }
                    else if(gridView.DataRowCount == 1)
                    {
                        return;
                    }
                }
                else if(gridView.DataRowCount == 1)
                {
                    MessageBoxHelper.Instance.Information("UNLOCK_NOT_POSSIBLE_SINGLE");
                }
                else
                {
                    MessageBoxHelper.Instance.Information("UNLOCK_NOT_POSSIBLE");
                }

                // Reached on every path except the early returns for a missing permission or an
                // unlocked single row.
                UpdateSaveButton();
            }
        }

        /// <summary>
        /// Row menus are always emptied. The save-physical-as-standard item is added back only for
        /// the physical sample color cell of the latest row with sequence above 1 that has a
        /// physical sample. A null row leaves the menu empty.
        /// </summary>
        private void GridViewResult_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Row)
            {
                e.Menu.Items.Clear();
                var gridView = sender as GridView;
                if (gridView.DataRowCount > 0 
                    && e.HitInfo.InRowCell 
                    && e.HitInfo.Column == colPhysicalSampleColor)
                {
                    var row = gridView.GetDataRow(e.HitInfo.RowHandle) as ResultDS.ResultRow;
                    if (row == null)
                    {
                        return;
                    }

                    var maxSequence = GetHighestSequence(gridView);

                    if (row.Sequence > 1 && row.Sequence == maxSequence && !row.IsPhysical_Sample_OIDNull())
                    {
                        e.Menu.Items.Add(savePhysicalAsStandardDxMenuItem);
                    }
                }
            }
        }
        #endregion
    }
}
