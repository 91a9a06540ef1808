/*
 * Drives the result step of the recipe wizard: custom drawing for the recipe, recipe-summary and
 * result grids, editing of the recipe type, saving the measured physical sample as a new sample,
 * and the wizard-step members that set visibility from the wizard mode, the colormatch template
 * and user permissions. All state is read from and written to TaskController, which holds the
 * selected result row, the result table, the physical sample and the calculation parameters.
 * Several handlers first call SelectResultRowWithHighestSequence, so edits always apply to the
 * newest correction row. Predicted costs for the result grid are computed lazily while cells paint
 * and kept in predictedSampleCostCache, keyed by predicted sample OID.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Print;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.RecipeCalculation.RecipeWizardSteps {
/// <summary>
/// Step in <see cref="RecipeWizardForm"></see>.
/// </summary>
public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, System.ComponentModel.ISupportInitialize {
        private void SavePhysicalAsStandardDxMenuItem_Click(object sender, System.EventArgs e) {
            // Nothing happens when the physical sample has no entries; the dialog is shown only
            // for a sample that has at least one entry.
            if(TaskController.PhysicalSample.Sample.Count>0) {
                SampleImpl newPhysicalSample=new SampleImpl(TaskController.PhysicalSample);
                // Works on a clone of a copy, so the sample held by TaskController is not renamed,
                // moved or saved by anything below.
                newPhysicalSample=((SampleImpl)(newPhysicalSample.Clone(false, true, true, false, true)));
                var folderExplorer = new DataBrowser.Explorer.DataView.FolderExplorerForm();
                // The user may only pick among standard and catalog folders; the name and ID
                // fields start from the cloned sample and can be edited in the dialog.
                folderExplorer.ExplorerNodes=new DataBrowser.Explorer.DataModel.ExplorerNode[] { new DataBrowser.Explorer.DataModel.StandardFolderNode(), new DataBrowser.Explorer.DataModel.CatalogFolderNode() };
                folderExplorer.SetForceSelectNode();
                folderExplorer.ShowNameEdit=true;
                folderExplorer.NameEditValue=newPhysicalSample.Name;
                folderExplorer.ShowIDEdit=true;
                folderExplorer.IDEditValue=newPhysicalSample.ID;
                folderExplorer.Text=Literals.Instance.GetLiteral("SELECT_FOLDER");
                folderExplorer.EnableDetails=true;
                folderExplorer.ShowDialog();
                // Closing the dialog without choosing a folder node skips the save, and the dialog
                // is still disposed below.
                if(folderExplorer.SelectedNode is DataBrowser.Explorer.DataModel.FolderNode folderNode) {
                    newPhysicalSample.Name=folderExplorer.NameEditValue;
                    newPhysicalSample.ID=folderExplorer.IDEditValue;
                    IFolder folder=folderNode.Folder;
                    newPhysicalSample.Status=Domain.Constants.SampleLifeCycleStatus.Development;
                    // Removing the sample from every folder first leaves it in exactly the chosen
                    // folder after AddToFolder.
                    newPhysicalSample.RemoveFromAllFolders();
                    newPhysicalSample.AddToFolder(folder);
                    // A catalog folder makes the sample a Standard; any other folder type makes it
                    // a Simulation.
                    newPhysicalSample.SampleType=folder.FolderType==Domain.Constants.FolderType.Catalog ? Domain.Constants.SAMPLE_TYPE.Standard : Domain.Constants.SAMPLE_TYPE.Simulation;
                    // A duplicate ID only asks for confirmation; answering No skips Save, but the
                    // last selected item and the state change below still happen.
                    if(!newPhysicalSample.IsIdUnique) {
                        var res=Ui.Message.Windows.MessageBoxHelper.Instance.YesNoQuestion(Literals.Instance.GetLiteral("ID_EXISTS"));
                        if(res==DialogResult.Yes) {
                            newPhysicalSample.Save();
                        }
                    } else {
                        newPhysicalSample.Save();
                    }
                    OpenFoldersKeeper.Instance.SetLastSelectedItem(folder.OID, newPhysicalSample.OID);
                    // Raises a state change on the result control with a fixed identifier so that
                    // it reacts to the newly saved sample.
                    TaskController.RecipeResultControl.State_StateChanged(this, new StateChangedEventArgs("{855B565A-14E4-4e21-8728-404BEB1EDF4C}"));
                }
                folderExplorer.Dispose();
            }
        }
        private void RepositoryItemImageComboBoxRecipeType_Enter(object sender, System.EventArgs e) {
            // Moves the selection to the newest row before deciding which recipe types may be
            // offered for it.
            SelectResultRowWithHighestSequence(false);
            // For a locked row the item list is left as it was, so the previous choices stay in
            // the editor.
            if(TaskController.SelectedResultRow!=null&&(!TaskController.SelectedResultRow.IsLocked)) {
                var repositoryItemImageComboBoxRecipeType=(DevExpress.XtraEditors.ImageComboBoxEdit)sender;
                // The list is rebuilt each time the editor is entered: Development and Produced
                // are always offered, and the two checks below add Master and In Production.
                repositoryItemImageComboBoxRecipeType.Properties.Items.Clear();
                repositoryItemImageComboBoxRecipeType.Properties.Items.Add(imageComboBoxItemRecipeTypeDevelopment);
                repositoryItemImageComboBoxRecipeType.Properties.Items.Add(imageComboBoxItemRecipeTypeProduced);
                // Master is offered in correct-recipe mode, or when the row already is a Master so
                // that its current value stays selectable.
                if(TaskController.RecipeWizardMode==Domain.Constants.RECIPE_WIZARD_MODE.CORRECT_RECIPE||TaskController.SelectedResultRow.RecipeType==(int)Domain.Constants.RECIPE_TYPE.MASTER) {
                    repositoryItemImageComboBoxRecipeType.Properties.Items.Add(imageComboBoxItemRecipeTypeMaster);
                }
                // In Production is offered in correct-recipe mode, or when the row is already in
                // production, alone or combined with produced.
                if(TaskController.RecipeWizardMode==Domain.Constants.RECIPE_WIZARD_MODE.CORRECT_RECIPE||TaskController.SelectedResultRow.RecipeType==(int)Domain.Constants.RECIPE_TYPE.INPRODUCTION||TaskController.SelectedResultRow.RecipeType==(int)Domain.Constants.RECIPE_TYPE.InProductionAndProduced) {
                    repositoryItemImageComboBoxRecipeType.Properties.Items.Add(imageComboBoxItemRecipeTypeInProduction);
                }
            }
        }
        private void RepositoryItemImageComboBoxRecipeType_EditValueChanged(object sender, System.EventArgs e) {
            SelectResultRowWithHighestSequence(false);
            var repositoryItemImageComboBoxRecipeType=(DevExpress.XtraEditors.ImageComboBoxEdit)sender;
            if(TaskController.SelectedResultRow!=null&&repositoryItemImageComboBoxRecipeType!=null) {
                // The chosen type is written both to the result row and to the recipe-type
                // selection control, so the two views show the same value.
                TaskController.SelectedResultRow.RecipeType=(int)repositoryItemImageComboBoxRecipeType.EditValue;
                TaskController.CustomPropertiesControl.recipeTypeSelectionControl.RecipeType=(Domain.Constants.RECIPE_TYPE)repositoryItemImageComboBoxRecipeType.EditValue;
            }
            // Posting, closing the editor and updating the current row push the new value into the
            // bound data row right away instead of when the focus leaves the cell.
            gridViewResult.PostEditor();
            gridViewResult.CloseEditor();
            gridViewResult.UpdateCurrentRow();
        }
        internal void UpdateSaveButton() {
            // The correction can be saved when the recipe has changed or when the selected result
            // row is still unlocked; otherwise the button is disabled.
            if(TaskController.IsRecipeChanged()||(TaskController.SelectedResultRow!=null&&(!TaskController.SelectedResultRow.IsLocked))) {
                buttonSaveCorrection.Enabled=true;
            } else {
                buttonSaveCorrection.Enabled=false;
            }
        }
        private int GetHighestSequence(DevExpress.XtraGrid.Views.Base.BaseView view) {
            // Returns int.MinValue when the view has no data rows or every row is null.
            int maxSequence = int.MinValue;
            for (int i=0; i<view.DataRowCount; i++) {
                // Loop index i is passed to GetDataRow as the row handle.
                var row=(ResultDS.ResultRow)gridViewResult.GetDataRow(i);
                if(row!=null&&row.Sequence>maxSequence) {
                    maxSequence=row.Sequence;
                }
            }
            return maxSequence;
        }
        #region DataGrid Stuff
        private void gridViewRecipe_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
            // All these columns hold double amounts, concentrations or costs; only for them is a
            // value close to zero replaced with a dash.
            if(e.Column==colPhysicalSampleConc||e.Column==colPhysicalSampleConcVolumetric||e.Column==colPhysicalSampleAmount||e.Column==colPhysicalSamplePasteInkAmount||e.Column==colPhysicalSampleHeavyInkAmount||e.Column==colPhysicalSamplePRInkAmount||e.Column==colPredictedConc||e.Column==colPredictedConcVolumetric||e.Column==colPredictedAmount||e.Column==colPredictedPasteInkAmount||e.Column==colPredictedHeavyInkAmount||e.Column==colPredictedPRInkAmount||e.Column==colSolventAmount||e.Column==colPredictedAddition||e.Column==colPredictedPasteInkAddition||e.Column==colPredictedHeavyInkAddition||e.Column==colIngredientCost||e.Column==colIngredientBinderConc||e.Column==colIngredientConc||e.Column==colIngredientAbsoluteCost||e.Column==colIngredientNormalizedAbsoluteCost) {
                if(e.CellValue!=null&&e.CellValue!=DBNull.Value) {
                    // The cast expects a boxed double. Any value whose magnitude is under 1E-06,
                    // for example 0.0000004 or -0.0000002, is drawn as "-" instead of a number.
                    if(Math.Abs((double)e.CellValue)<1E-06) {
                            e.Graphics.FillRectangle(new System.Drawing.SolidBrush(e.Column.AppearanceCell.BackColor), e.Bounds);
                            // The rectangle starts at the horizontal middle of the cell, so the
                            // dash is drawn in the right half. A cell 80 wide at X=10 gives a
                            // rectangle from X=50 with width 40.
                            var leftHalf=new System.Drawing.RectangleF(e.Bounds.X+e.Bounds.Width/2f,e.Bounds.Y,e.Bounds.Width/2f,e.Bounds.Height);
                            e.Graphics.DrawString("-", new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif,8), new System.Drawing.SolidBrush(System.Drawing.Color.Black), leftHalf);
                            // Setting Handled stops the grid from drawing the numeric text over
                            // the dash.
                            e.Handled=true;
                            return;
		}
                }
            } else if(e.Column==colExpertRating) {
                // A DBNull rating keeps the grid's default drawing.
                if(e.CellValue!=DBNull.Value) {
                    // Ratings other than the four listed leave the square transparent.
                    Color recipeTypeImageColor=System.Drawing.Color.Transparent;
                    switch((Domain.Constants.EXPERTSYSTEM_RATING)e.CellValue) {
                        case Domain.Constants.EXPERTSYSTEM_RATING.GREEN:
                            recipeTypeImageColor=System.Drawing.Color.LightGreen;
                            break;
                        case Domain.Constants.EXPERTSYSTEM_RATING.YELLOW:
                            recipeTypeImageColor=System.Drawing.Color.Yellow;
                            break;
                        case Domain.Constants.EXPERTSYSTEM_RATING.ORANGE:
                            recipeTypeImageColor=System.Drawing.Color.Orange;
                            break;
                        case Domain.Constants.EXPERTSYSTEM_RATING.RED:
                            recipeTypeImageColor=System.Drawing.Color.Red;
                            break;
                    }
                    int squareHeight=8;
                    int squareWidth=8;
                    // Centres an 8 x 8 square in the cell: with X=100 and width 40, x0 is 100 + 20
                    // - 4 = 116.
                    int x0=e.Bounds.X+e.Bounds.Width/2-squareWidth/2;
                    int y0=e.Bounds.Y+e.Bounds.Height/2-squareHeight/2;
                    e.Graphics.FillRectangle(new System.Drawing.SolidBrush(recipeTypeImageColor), x0, y0, squareWidth, squareHeight);
                    e.Handled=true;
                    return;
                }
            } else if(e.Column==colColorPreview) {
                DevExpressHelperWin.DrawColorPreview(e);
            }
		}
        private void gridViewRecipeSummary_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs eventArgs) {
            if(eventArgs.Column==colExpertRating_Recipe) {
                Color recipeTypeImageColor=System.Drawing.Color.LightGray;
                // An empty cell keeps the default drawing, and unknown ratings fall back to
                // light gray. The 8 x 8 square is centred by subtracting 4, half its size.
                if(eventArgs.CellValue==null||eventArgs.CellValue==DBNull.Value) {
                    return;
                }
                switch((Domain.Constants.EXPERTSYSTEM_RATING)eventArgs.CellValue) {
                    case Domain.Constants.EXPERTSYSTEM_RATING.GREEN:
                        recipeTypeImageColor=System.Drawing.Color.LightGreen;
                        break;
                    case Domain.Constants.EXPERTSYSTEM_RATING.YELLOW:
                        recipeTypeImageColor=System.Drawing.Color.Yellow;
                        break;
                    case Domain.Constants.EXPERTSYSTEM_RATING.ORANGE:
                        recipeTypeImageColor=System.Drawing.Color.Orange;
                        break;
                    case Domain.Constants.EXPERTSYSTEM_RATING.RED:
                        recipeTypeImageColor=System.Drawing.Color.Red;
                        break;
                }
                int x0=eventArgs.Bounds.X+eventArgs.Bounds.Width/2-4;
                int y0=eventArgs.Bounds.Y+eventArgs.Bounds.Height/2-4;
                eventArgs.Graphics.FillRectangle(new System.Drawing.SolidBrush(recipeTypeImageColor), new Rectangle(x0, y0, 8, 8));
                eventArgs.Handled=true;
                return;
            } else if(eventArgs.Column==colColorant0||eventArgs.Column==colColorant1||eventArgs.Column==colColorant2||eventArgs.Column==colColorant3||eventArgs.Column==colColorant4||eventArgs.Column==colColorant5) {
                // Colorant name columns are drawn clipped on their left side.
                DevExpressHelperWin.DrawTextClipAtLeftSide(eventArgs);
            } else if(eventArgs.Column==colColorPreviews) {
                DevExpressHelperWin.DrawColorPreview(eventArgs);
            }
		}
        private void gridViewResult_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
            // The three color columns show a color swatch instead of text.
            if(e.Column==colPhysicalSampleColor||e.Column==colTargetColor||e.Column==colPredictedColor) {
                DevExpressHelperWin.DrawColorPreview(e);
            } else if(e.Column==colDateTime) {
                if(e.CellValue is System.DateTime) {
                    // Shows the stored time converted to local time in the general short date and
                    // short time pattern of the current culture.
                    e.DisplayText=((System.DateTime)e.CellValue).ToLocalTime().ToString("g");
                }
            } else if(e.Column==colIsLocked) {
                var imageLoader=Images.ImageLoader.Instance;
                var image=imageLoader.GetLock2Image();
                // A cell value that is not a bool is treated as locked.
                bool isLocked=true;
                if(e.CellValue is bool isLockedCheckbox) {
                    isLocked=isLockedCheckbox;
                    // An unlocked row shows the delete image; a locked row shows the lock image.
                    if(!isLocked) {
                        image=imageLoader.GetDeleteImage();
                    }
                }
                var principal=ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
                // A locked row whose user may not unlock sequences gets the disabled lock image
                // instead.
                if(isLocked&&(!principal.HasColibriPermission(Permissions.Permission.RecipeUnlockSequenceAllowed))) {
                    image=imageLoader.GetLockDisabledImage();
                }
                // Centres the image in the cell from the image's own size.
                int x0=e.Bounds.Left+e.Bounds.Width/2-image.Width/2;
                int y0=e.Bounds.Top+e.Bounds.Height/2-image.Height/2;
                e.Graphics.DrawImage(image, x0, y0);
                // Clearing the text and value and setting Handled stop the grid from drawing the
                // bool value over the image.
                e.DisplayText=null;
                e.CellValue=null;
                e.Handled=true;
		}
            else if(e.Column==colCostAbsolute||e.Column==colCostRelative||e.Column==colCostAbsoluteNormalized) {
                var fetchedRow=(ResultDS.ResultDataTable)gridControlResult.DataSource;
                // Maps the grid row handle to its data source index, since sorting or filtering
                // can make the two differ.
                var row=fetchedRow[gridViewResult.GetDataSourceRowIndex(e.RowHandle)];
                double value=0.0d;
                int decimalPlaces=2;
                // Deleted rows and rows without a predicted sample keep the grid's default
                // drawing.
                if(row.RowState==System.Data.DataRowState.Deleted) {
                    return;
                }
                if(row.IsPredicted_Sample_OIDNull()) {
                    return;
                }
                PredictedCost pc;
                // Costs are computed only the first time a predicted sample is painted; later
                // paints of any of the three cost columns read the cached entry.
                if(!predictedSampleCostCache.ContainsKey(row.Predicted_Sample_OID)) {
                    // Loads the row's blobs before FormulationParameters is read.
                    GetColibriPersistenceManager().InPlaceBlobberLoadBlobs(row);
                    var sampleVirtualBO=row.FormulationParameters;
                    var formulationParametersBO=new FormulationParametersBO(sampleVirtualBO);
                    var sampleBO=Samples.GetSample(row.Predicted_Sample_OID);
                    Formulation.FromSolidsToVolumetricContent(sampleBO);
                    // Production and reference costs come from the same call and differ only in
                    // the boolean flag; both use the volumetric setting of the first calculation
                    // parameter set.
                    var productionCost=Formulation.CalculateCost(TaskController.ColorantSet, formulationParametersBO, sampleBO, true, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
                    var referenceCost=Formulation.CalculateCost(TaskController.ColorantSet, formulationParametersBO, sampleBO, false, TaskController.CalculationParameters.CalculationParameters[0].Volumetric);
                    // The cost per unit divides the production cost by the sum of formulation
                    // concentrations; for example 50 over a sum of 100 gives 0.5.
                    var costPerUnit=productionCost/sampleBO.SumOfFormulationConcentration;
                    pc=new PredictedCost(row.Predicted_Sample_OID,referenceCost, productionCost, costPerUnit);
                    predictedSampleCostCache.Add(row.Predicted_Sample_OID, pc);
                }
                // If no cached entry is found, the value stays 0 and is shown with two decimal
                // places.
                if(predictedSampleCostCache.TryGetValue(row.Predicted_Sample_OID, out pc)) {
                    if(e.Column==colCostAbsolute) {
                        value=pc.ProductionCost;
                    } else if(e.Column==colCostRelative) {
                        value=pc.CostPerUnit;
                    } else if (e.Column==colCostAbsoluteNormalized) {
                        value=pc.NormalizedProductionCost;
                    }
                    // Decimal places come from the formulation digit setting of the first
                    // calculation parameter set.
                    decimalPlaces=TaskController.CalculationParameters.CalculationParameters[0].NoDigitsFormulation;
                }
                // Builds a .NET numeric format string; with 2 places it is "n2", so 1234.5 is
                // shown as 1,234.50 in a culture that uses comma grouping.
                e.DisplayText="n"+decimalPlaces;
                e.DisplayText=value.ToString(e.DisplayText);
            }
        }
        /// <summary>
        /// A locked row makes instrument correction, instrument offset and recipe type read-only;
        /// an unlocked row makes all three editable again.
        /// </summary>
        public void SetColumnEditability(bool rowIsLocked) {
            colInstrumentCorrection.OptionsColumn.AllowEdit=!rowIsLocked;
            colInstrumentOffset.OptionsColumn.AllowEdit=!rowIsLocked;
            colRecipeType.OptionsColumn.AllowEdit=!rowIsLocked;
        }
        #endregion DataGrid Stuff
        #region IRecipeWizardStep Members
        /// <summary>
        /// The image and repaintable members below are passed straight to combiShadeView.
        /// </summary>
        public Image GetSpectrumImage() {
            return combiShadeView.GetSpectrumImage();
        }
        public Image GetSpectrumImage(int width, int height) {
            return combiShadeView.GetSpectrumImage(width, height);
        }
        public IRepaintable GetSpectrumRepaintable() {
            return combiShadeView.GetSpectrumRepaintable();
        }
        public Image GetCIELabImage(int width, int height) {
            return combiShadeView.GetCIELabImage(width, height);
        }
        public IRepaintable GetCIELabRepaintable() {
            return combiShadeView.GetCIELabRepaintable();
        }
        public Image GetPreviewImage(int width, int height) {
            return combiShadeView.GetPreviewImage(width, height);
        }
        public IRepaintable GetPreviewRepaintable() {
            return combiShadeView.GetPreviewRepaintable();
        }
        #endregion
        private void SelectResultRowWithHighestSequence(bool forceUpdate) {
            // An empty grid leaves the selection unchanged.
            if(gridViewResult.RowCount==0) {
                return;
            }
            int highestSequenceRowHandle=int.MinValue;
            int current=int.MinValue;
            // Scans the result table in data source order and maps each index to its grid row
            // handle; among equal sequence numbers the first row found is kept, and deleted rows
            // are skipped.
            for (int i=0; i<TaskController.Result.Result.Count; i++) {
                var r=TaskController.Result.Result[i];
                if(r.RowState!=DataRowState.Deleted&&r.Sequence>current) {
                    current=r.Sequence;
                    highestSequenceRowHandle=gridViewResult.GetRowHandle(i);
		}
	}
            var resultRow=(ResultDS.ResultRow)gridViewResult.GetDataRow(highestSequenceRowHandle);
            // The selection is moved only if some row is already selected, and only if it is not
            // already the newest row or forceUpdate is set.
            if(TaskController.SelectedResultRow!=null) {
                if(forceUpdate||resultRow!=TaskController.SelectedResultRow) {
                    gridViewResult.FocusedRowHandle=highestSequenceRowHandle;
                    gridViewResult.SelectRow(highestSequenceRowHandle);
                    if(forceUpdate) {
                        // With forceUpdate the row is set through SetSelectedResultRow; otherwise
                        // the property is assigned directly.
                        TaskController.SetSelectedResultRow(resultRow);
                    } else {
                        TaskController.SelectedResultRow=resultRow;
                    }
                }
            }
            // Only in correct-recipe mode with an unlocked selected row is the save button state
            // refreshed here.
            if(TaskController.RecipeWizardMode==Domain.Constants.RECIPE_WIZARD_MODE.CORRECT_RECIPE&&TaskController.SelectedResultRow!=null&&(!TaskController.SelectedResultRow.IsLocked)) {
                UpdateSaveButton();
            }
        }
        #region IRecipeWizardStep Members
        public void InitWithDefaults() {
            // Every call adds another subscription to the task state's StateChanged event.
            TaskController.State.StateChanged+=State_StateChanged;
        }
        public void InitWithWizardMode() {
            var principal=ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            // The three creation modes show the recipe summary grid and the save button;
            // correct-recipe mode shows the result grid and the correction and physical sample
            // buttons. Any other mode leaves visibility as it was.
            switch(TaskController.RecipeWizardMode) {
                case Domain.Constants.RECIPE_WIZARD_MODE.Simple:
                case Domain.Constants.RECIPE_WIZARD_MODE.Standard:
                case Domain.Constants.RECIPE_WIZARD_MODE.AdjustExisting:
                    gridControlResult.Visible=false;
                    gridControlRecipeSummary.Visible=true;
                    buttonManual.Visible=principal.HasColibriPermission(Permissions.Permission.ManualRecipeAllowed);
                    buttonSave.Visible=true;
                    // Correcting a new recipe is offered only in Simple mode.
                    buttonCorrectNewRecipe.Visible=(TaskController.RecipeWizardMode==Domain.Constants.RECIPE_WIZARD_MODE.Simple);
                    buttonCorrection.Visible=false;
                    buttonPhysicalSample.Visible=false;
                    break;
                case Domain.Constants.RECIPE_WIZARD_MODE.CORRECT_RECIPE:
                    gridControlResult.Visible=true;
                    gridControlRecipeSummary.Visible=false;
                    buttonSave.Visible=false;
                    buttonCorrectNewRecipe.Visible=false;
                    buttonCorrection.Visible=true;
                    buttonPhysicalSample.Visible=true;
                    break;
            }
            // Without the manual recipe permission the manual correction button is always hidden;
            // with it, the template decides.
            if(principal.HasColibriPermission(Permissions.Permission.ManualRecipeAllowed)) {
                Visibility.SetVisibility(this.buttonManualCorrection, TaskController.ColormatchTemplate.AdvancedCorrectButtonState);
            } else {
                buttonManualCorrection.Visible=false;
            }
        }
        public void InitWithPermissions() {
        }
        public void InitVisibilityWithTemplate() {
            // When cheat visibility is on, the template settings are not applied and the current
            // visibility stays.
            if(!Visibility.IsCheatVisibility()) {
                var colormatchTemplateBO=TaskController.ColormatchTemplate;
                // Each sub-view is hidden exactly when the template marks its button HIDDEN; these
                // flags are set before UpdateTabVisibility so that it sees them.
                combiShadeView.HideShadeView=(colormatchTemplateBO.ShadeViewButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.HideSpectraView=(colormatchTemplateBO.SpectraViewButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.HideSpectrumConditions=(colormatchTemplateBO.SpectrumConditionsButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.HideSpectraTable=(colormatchTemplateBO.SpectraTableButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.HideLabView=(colormatchTemplateBO.LabViewButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.HideLightbox=(colormatchTemplateBO.LightboxButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.HideColorimetryData=(colormatchTemplateBO.ColorimetryDataButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.HideDeltaData=(colormatchTemplateBO.DeltaDataButtonState==Domain.Constants.GUI_ELEMENT_STATE.HIDDEN);
                combiShadeView.UpdateTabVisibility();
                // The synchronized tab page follows the tab pages that combiShadeView now shows.
                synchronizedTabPage.UpdateTabVisibility(combiShadeView.TabControl.TabPages);
                AddButtons();
                Visibility.SetVisibility(this.buttonManualCorrection, TaskController.ColormatchTemplate.AdvancedCorrectButtonState);
            }
        }
        public string GetNavigationValue() {
            return "recipeResultControl";
        }
        public bool IsVisible() {
            bool result=false;
            // The step is shown in the four listed wizard modes, and in any mode while cheat
            // visibility is on.
            switch(TaskController.RecipeWizardMode) {
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.Simple:
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.Standard:
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.AdjustExisting:
                case Selratia.Domain.Constants.RECIPE_WIZARD_MODE.CORRECT_RECIPE:
                    result=true;
                    break;
            }
            return result||Visibility.IsCheatVisibility();
        }
        public bool IsValid() {
            bool result=true;
            // Validation runs only in Simple mode; every other mode counts as valid.
            if(TaskController.RecipeWizardMode==Domain.Constants.RECIPE_WIZARD_MODE.Simple) {
                containerValidator.HostingForm=base.ParentForm;
                // Validators run in order and the loop stops at the first invalid one; with no
                // validators the step is valid.
                var enumerator=containerValidator.GetValidators().GetEnumerator();
                enumerator.Reset();
                while(enumerator.MoveNext()) {
                    enumerator.Current.Validate();
                    result=enumerator.Current.IsValid;
                    if(!result) {
                        break;
                    }
                }
		}
            return result;
        }
        #endregion
        private void physicalSampleValidator_Validating(object sender, Ui.Validators.CustomValidator.ValidatingCancelEventArgs e) {
            if(TaskController.RecipeWizardMode==Domain.Constants.RECIPE_WIZARD_MODE.CORRECT_RECIPE) {
                // In correct-recipe mode a physical sample with at least one entry is required.
                e.Valid=(TaskController.PhysicalSample!=null&&TaskController.PhysicalSample.Sample.Count>0);
            } else {
                e.Valid=true;
            }
        }
        private void gridViewResult_ColumnWidthChanged(object sender, DevExpress.XtraGrid.Views.Base.ColumnEventArgs columnEventArgs) {
            if(columnEventArgs.Column==colTargetColor||columnEventArgs.Column==colPhysicalSampleColor||columnEventArgs.Column==colPredictedColor) {
                // Caps column widths while still allowing narrower ones: color columns at 100,
                // sequence at 45 and lock at 40, so dragging a color column to 130 sets it back to
                // 100.
                if(columnEventArgs.Column.Width>100) {
                    columnEventArgs.Column.Width=100;
                }
            } else if(columnEventArgs.Column==colSequence) {
                if(columnEventArgs.Column.Width>45) {
                    columnEventArgs.Column.Width=45;
                }
            } else if(columnEventArgs.Column==colIsLocked) {
                if(columnEventArgs.Column.Width>40) {
                    columnEventArgs.Column.Width=40;
                }
            }
        }
        private void buttonCorrectNewRecipe_Click(object sender, System.EventArgs e) {
            // Hands the switch to a correction of the new recipe over to TaskController.
            TaskController.ToNewRecipeCorrection();
        }

    }
}
