/*
 * Handles the recipe module's ingredient and export actions: adding a new or leftover ingredient
 * to the colorant set through an ingredient edit dialog, merging edited optical data into an
 * existing leftover, saving a recipe as a leftover or a standard, exporting a recipe to XML, and
 * detecting unsaved changes. The ingredient paths share the controller's ColorantSet and
 * CombinatoricsParameters. After the dialog is confirmed, the colorant set is saved, listeners are
 * notified through CombinatoricsParameters.FireChangedEvent, and the selection control switches to
 * the leftover tab. SaveRecipeAsLeftover feeds AddLeftoverIngredient, which delegates to
 * AddIngredient. Change detection compares against the XML baseline stored by
 * RememberRecipeAsUnchanged, so that method must run first.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using C5;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataLayer;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportUI;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Windows;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Biz.Interfaces;
using Constants = Selratia.Domain.Constants;

namespace Selratia.RecipeCalculation
{
    public partial class RecipeCalculationController : ControllerBase
    {
        #region members
        /// <summary>
        /// Null when the service locator has no object factory, which is why every use goes through
        /// Log?.
        /// </summary>
        private static readonly IColibriLogger Log = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        private static readonly Literals Literals = Literals.Instance;
        #endregion

        /// <summary>
        /// A null row means the ingredient could not be created. In that case only a NO_PIGMENT
        /// message is shown, with the errorCode's literal appended on a new line when one is given.
        /// Otherwise the user edits the row in a dialog: OK wires it into the combinatorics
        /// parameters and saves the colorant set, and cancel deletes the row again.
        /// </summary>
        internal void AddIngredient(ColorantSetDS.IngredientRow ingredientRow, string errorCode)
        {
            if (ingredientRow != null)
            {
                #region new ingredient
                EditIngredientHelper eih = new EditIngredientHelper();
                eih.IngredientRow = (ColorantSetDS.IngredientRow)ingredientRow;
                eih.ColorantSet = ColorantSet;
                eih.CurrentIngredientColor = Constants.IngredientColor.Colored;
                eih.StartedFromRecipeModule = true;
                eih.EditMode = COLORANTSET_EDIT_MODE.PIGMENT;
                eih.ForceAsDefaultIngredient = Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Pigment;

                if (eih.ShowDialog(RecipeCalculationForm) == DialogResult.OK)
                {
                    ingredientRow.InkPasteConc = 100;

                    // Before the new ingredient joins, every live row of type Colorant or
                    // InkmatchLeftover is dropped from the calculation and cleared of its
                    // mandatory and pot flags, so the new row set below is the only mandatory one
                    // of those types. Deleted rows are skipped because reading their fields
                    // throws.
                    foreach (CombinatoricsParametersDS.IngredientRow pigmentRow in CombinatoricsParameters.Ingredient)
                    {
                        if (pigmentRow.RowState != DataRowState.Deleted)
                        {
                            Specify.Domain.Models.ColorantSetAggregate.IngredientType ingredientType = (Specify.Domain.Models.ColorantSetAggregate.IngredientType)pigmentRow.IngredientType;


                            if (ingredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Colorant ||
                                ingredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.InkmatchLeftover)
                            {
                                pigmentRow.InCalculation = false;
                                pigmentRow.Mandatory = false;
                                pigmentRow.Pot1 = false;
                                pigmentRow.Pot2 = false;
                                pigmentRow.Pot3 = false;
                            }
                        }
                    }

                    // The lookup on the next line relies on this call having created the parameter
                    // row for the ingredient's OID.
                    CombinatoricsParameters.AddIngredient(ingredientRow);

                    CombinatoricsParametersDS.IngredientRow cpParameterRow = CombinatoricsParameters.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
                    cpParameterRow.Mandatory = true;
                    cpParameterRow.Pot1 = false;
                    cpParameterRow.Pot2 = false;
                    cpParameterRow.Pot3 = false;
                    cpParameterRow.UseLeftoverAsColorant = false;

                    // Save colorantset
                    ColorantSetDO colorantSetDO = new ColorantSetDO();
                    // Saving happens before FireChangedEvent, so listeners are notified only after
                    // the colorant set has been written.
                    colorantSetDO.SaveColorantSet(ColorantSet);

                    CombinatoricsParameters.FireChangedEvent();

                    //pages will be updated later
                    ColorantSelectionControl.tabControlIngredientSelection.SelectedTabPage = ColorantSelectionControl.tabPageLeftover;
                }
                else
                {
                    // "remove" newly created ingredient
                    ingredientRow.Delete();
                    // Accepting changes right after the delete keeps the cancelled ingredient from
                    // staying behind as a pending change in the colorant set.
                    ColorantSet.AcceptChanges();
                }
                #endregion
            }
            else
            {
                // Same message pattern as the null case in EditLeftoverIngredient, but looked up
                // by literal key instead of the resource property.
                string message = Literals.GetLiteral("NO_PIGMENT");

                if (!string.IsNullOrEmpty(errorCode))
                {
                    message += "\n" + Literals.GetLiteral(errorCode);
                }

                MessageBoxHelper.Instance.Information(message);
            }
        }

        /// <summary>
        /// Let user edit the provided leftover ingredient.
        /// </summary>
        internal void EditLeftoverIngredient(ColorantSetDS.IngredientRow tempIngredientRow, Guid originalIngredientOid, string errorCode)
        {
            if (tempIngredientRow == null)
            {
                // Creation erroneous -> cancel
                string message = LiteralsResx.NO_PIGMENT;

                if (!string.IsNullOrEmpty(errorCode)) message += "\n" + Literals.GetLiteral(errorCode);

                MessageBoxHelper.Instance.Information(message);
                return;
            }

            // Make backup of the colorant set, in case we have to revert
            ColorantSetBO backupPigmentSetBO = new ColorantSetBO(ColorantSet);

            // If the leftover is missing, the method returns before anything has been changed, so
            // the backup is not needed.
            ColorantSetDS.IngredientRow originalIngredientRow = ColorantSet.Ingredient.FindByIngredient_OID(originalIngredientOid);
            if (originalIngredientRow == null)
            {
                MessageBoxHelper.Instance.Error(string.Format(LiteralsResx.INGREDIENT_NOT_FOUND, originalIngredientOid));
                return;
            }

            // Add updated optical data from temp ingredient to one from existing leftover

            foreach (var existingOpticalDataRow in originalIngredientRow.GetOpticalDataRows())
            {
                // Optical data is matched per model. An existing model with no counterpart in the
                // temp row is logged and left as it was. Models present only in the temp row are
                // ignored.
                var matchingOpticalDataRow = tempIngredientRow.GetOpticalDataRows().FirstOrDefault(i => i.Model == existingOpticalDataRow.Model);

                if (matchingOpticalDataRow == null)
                {
                    Log?.ErrorFormat("Could not find optical data for model '{0}' to update leftover!", existingOpticalDataRow.Model);
                    continue;
                }

                // All eight optical values are overwritten together, so a matched model takes the
                // temp row's data as a whole.
                existingOpticalDataRow.Br = matchingOpticalDataRow.Br;
                existingOpticalDataRow.Tau = matchingOpticalDataRow.Tau;
                existingOpticalDataRow.Omega = matchingOpticalDataRow.Omega;
                existingOpticalDataRow.Param0 = matchingOpticalDataRow.Param0;
                existingOpticalDataRow.Param1 = matchingOpticalDataRow.Param1;
                existingOpticalDataRow.Param2 = matchingOpticalDataRow.Param2;
                existingOpticalDataRow.Param3 = matchingOpticalDataRow.Param3;
                existingOpticalDataRow.Param4 = matchingOpticalDataRow.Param4;
            }

            // Add updated memo from temp ingredient to one from existing leftover
            originalIngredientRow.Memo = tempIngredientRow.Memo;
            // This flag is also copied to the combinatorics parameter row after a confirmed
            // dialog, keeping both data sets in step.
            originalIngredientRow.DisplayColorOverWhiteBlack = tempIngredientRow.DisplayColorOverWhiteBlack;

            // Create a ingredient edit dialog for existing leftover
            EditIngredientHelper eih = new EditIngredientHelper();
            eih.IngredientRow = originalIngredientRow;
            eih.ColorantSet = ColorantSet;
            eih.CurrentIngredientColor = Constants.IngredientColor.Colored;
            eih.StartedFromRecipeModule = true;
            eih.EditMode = COLORANTSET_EDIT_MODE.PIGMENT;
            eih.ForceAsDefaultIngredient = Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Pigment;

            // The dialog edits the original row, which already carries the merged optical data,
            // memo and display flag. Cancelling restores ColorantSet from the backup taken before
            // the merge, which discards the merged values as well as any edits made in the dialog.
            if (eih.ShowDialog(RecipeCalculationForm) == DialogResult.OK)
            {
                // Save colorantset
                using (ColorantSetDO colorantSetDO = new ColorantSetDO())
                {
                    colorantSetDO.SaveColorantSet(ColorantSet);
                }

                //pages will be updated later
                ColorantSelectionControl.tabControlIngredientSelection.SelectedTabPage = ColorantSelectionControl.tabPageLeftover;

                // Notifies other classes that the data has changed
                var cpParameterRow = CombinatoricsParameters.Ingredient.FindByIngredient_OID(originalIngredientOid);
                // The leftover may have no combinatorics parameter row. In that case only the
                // colorant set is updated, but the change event still fires.
                if (cpParameterRow != null)
                {
                    cpParameterRow.DisplayColorOverWhiteBlack = tempIngredientRow.DisplayColorOverWhiteBlack;
                }

                CombinatoricsParameters.FireChangedEvent();
                ColorantSelectionControl.tabControlIngredientSelection.SelectedTabPage = ColorantSelectionControl.tabPageLeftover;
            }
            else
            {
                // Undo changes in pigment set
                ColorantSet = backupPigmentSetBO;
            }
        }

        /// <summary>
        /// adds leftover pigement
        /// </summary>
        internal void AddLeftoverIngredient(ColorantSetDS.IngredientRow ingredientRow, string errorCode)
        {
            // Differs from calling AddIngredient directly only in the null case, where the message
            // key is NO_LEFTOVER_PIGMENT.
            if (ingredientRow != null)
            {
                AddIngredient(ingredientRow, errorCode);
            }
            else
            {
                string message = Literals.GetLiteral("NO_LEFTOVER_PIGMENT");

                if (!string.IsNullOrEmpty(errorCode)) message += "\n" + Literals.GetLiteral(errorCode);

                MessageBoxHelper.Instance.Information(message);
            }
        }

        /// <summary>
        /// Null when no result row is loaded.
        /// </summary>
        public Guid? GetRecipeOid()
        {
            return ResultRow?.Result_OID;
        }

        /// <summary>
        /// Chooses which recipe and index to turn into a leftover ingredient, then hands the result
        /// and any error code to AddLeftoverIngredient.
        /// </summary>
        public void SaveRecipeAsLeftover()
        {
            SampleBO recipe;
            int recipeIndex;
            if (RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.MODIFY)
            {
                // In MODIFY mode the predicted recipe is used if it has any sample rows, otherwise
                // the physical sample. The index is always 0.
                recipe = PredictedRecipe.Sample.Count > 0 ? PredictedRecipe : PhysicalSample;
                recipeIndex = 0;
            }
            else if (RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.NEW)
            {
                if (SelectedRecipeSummaryRow == null)
                    return;
                // The index is the number of summary rows that come before the selected one. For
                // example, when the third row is selected, TakeWhile yields two rows and the index
                // is 2. If the row is not in the table, the count equals the table size and the
                // method returns.
                recipeIndex = RecipeSummary.RecipeSummary
                    .TakeWhile(recipeSummaryRow => recipeSummaryRow != SelectedRecipeSummaryRow)
                    .Count();
                if (recipeIndex >= RecipeSummary.RecipeSummary.Count)
                    return;
                recipe = RecipeList;
            }
            else
            {
                // Modes other than MODIFY and NEW do nothing.
                return;
            }
            // When creation fails, errorCode carries the reason, and AddLeftoverIngredient shows
            // it next to the NO_LEFTOVER_PIGMENT text.
            var ingredientRow = colormatch.CreateIngredientFromSample(recipe, recipeIndex, ColorantSet, TargetCorrected, CalculationParameters, out var errorCode);
            AddLeftoverIngredient(ingredientRow, errorCode);
        }

        public void SaveRecipeAsStandard()
        {
            // Falls back to the last result row when none is selected. The row is saved before
            // RecipeResultImpl reads it from Result by its OID.
            ResultDS.ResultRow resultRow = SelectedResultRow ?? Result.Result[Result.Result.Count - 1];
            SaveResultRow(resultRow);

            var resultRecipe = new RecipeResultImpl(Result, resultRow.Result_OID);
            var standard = resultRecipe.GenerateStandard();
            if (standard != null)
            {
                FolderExplorerForm folderExplorerForm = new FolderExplorerForm();
                // The user can choose only among standard and brand folders. The name and ID
                // fields are prefilled with the generated standard's values and can be edited.
                folderExplorerForm.ExplorerNodes = new Selratia.DataBrowser.Explorer.DataModel.ExplorerNode[] { new Selratia.DataBrowser.Explorer.DataModel.StandardFolderNode(), new Selratia.DataBrowser.Explorer.DataModel.BrandFolderNode() };
                folderExplorerForm.EnableDetails = false;
                folderExplorerForm.ShowNameEdit = true;
                folderExplorerForm.NameEditValue = standard.Name;
                folderExplorerForm.ShowIDEdit = true;
                folderExplorerForm.IDEditValue = standard.ID;

                folderExplorerForm.ShowDialog();
                folderExplorerForm.Dispose();

                if (folderExplorerForm.DialogResult != DialogResult.OK)
                    return;

                // The selected node is cast to a folder node. The standard takes the edited name
                // and ID, is added to that folder, and only then is saved.
                var folder = ((Selratia.DataBrowser.Explorer.DataModel.FolderNode)(object)folderExplorerForm.SelectedNode).Folder;
                standard.Name = folderExplorerForm.NameEditValue;
                standard.ID = folderExplorerForm.IDEditValue;
                folder.AddSample(standard);

                standard.Save();
            }
        }

        public void EnterpriseExport()
        {
            // if it is not a recipe from the job, we export the current one
            if (RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.MODIFY)
            {
                // In MODIFY mode the selected row is saved first only when it is the last result
                // row. The export then uses a single-result data set built from its OID and
                // Sequence.
                if (SelectedResultRow == Result.Result[Result.Result.Count - 1])
                {
                    SaveResultRow(SelectedResultRow);
                }

                ResultDS result = Result.GetSingleResultDS(SelectedResultRow.Result_OID, SelectedResultRow.Sequence);
                ImporterExporter importerExporter = new ImporterExporter();
                // FileMode.Create means an existing export file of the same name is overwritten.
                importerExporter.RecipeToXml(result, (FolderDS)null, true, FileMode.Create);
            }

            // otherwise if we have an exsisting recipe from the panel
            else if (RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.NEW && HasStandard() && CheckRecipeSummaryRow())
            {
                // if we did not save the result from the panel before, we calculate it and export it
                if (SelectedRecipeSummaryRow.IsSavedRecipeResultOIDNull() || SelectedRecipeSummaryRow.SavedRecipeResultOID == Guid.Empty)
                {
                    // A summary row without a saved result OID (null or Guid.Empty) is first saved
                    // through ToSaveFirstShotRecipeAs. Nothing is exported when that returns null.
                    ResultBO result = ToSaveFirstShotRecipeAs();
                    if (result != null)
                    {
                        ImporterExporter importerExporter = new ImporterExporter();
                        importerExporter.RecipeToXml(result, (FolderDS)null, true, FileMode.Create);
                    }
                }

                // if we have saved the recipe before, we export it
                else
                {
                    ImporterExporter importerExporter = new ImporterExporter();
                    // A row that was saved earlier is exported by its stored result OID without
                    // being recalculated.
                    importerExporter.RecipeToXml(SelectedRecipeSummaryRow.SavedRecipeResultOID, (FolderDS)null);
                }
            }
        }


        /// <summary>
        /// Checks that a recipe summary row is selected, otherwise warns the user.
        /// </summary>
        private bool CheckRecipeSummaryRow()
        {
            if (SelectedRecipeSummaryRow == null)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.RECIPE_DOES_NOT_EXISTS);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Used in EnterpriseExport before CheckRecipeSummaryRow. Because of short-circuiting, when
        /// both checks would fail, only the missing-standard warning appears.
        /// </summary>
        private bool HasStandard()
        {
            // A standard that exists but has no sample rows counts as missing.
            if (Standard == null || Standard.Sample.Count == 0)
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.No0Found + CustomizedLiterals.Standard);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the baseline XML that IsRecipeChanged compares against. It is null when there is
        /// no result.
        /// </summary>
        public void RememberRecipeAsUnchanged()
        {
            ResultBO result = Result;
            UnchangedDataXml = result?.GetXml();
        }

        /// <summary>
        /// Checks run in order, and the first sign of change returns true: custom property changes,
        /// template changes, target changes, a changed result code, and finally the result XML
        /// against the baseline.
        /// </summary>
        public bool IsRecipeChanged()
        {
            ResultBO result = Result;

            if ((CustomProperties != null) && (CustomProperties.DataSet != null) && (CustomProperties.DataSet.HasChanges()))
                return true;

            // For the template and the target, UnchangeChanges runs first and the object is
            // checked again. Only changes that survive this count. Because UnchangeChanges
            // modifies these objects, calling this method has side effects.
            if (ColormatchTemplate != null && ColormatchTemplate.HasChanges())
            {
                UpdatePreparation.UnchangeChanges(ColormatchTemplate);
                if (ColormatchTemplate.HasChanges())
                    return true;
            }

            if (Target != null && Target.HasChanges())
            {
                UpdatePreparation.UnchangeChanges(Target);
                if (Target.HasChanges())
                    return true;
            }

            if (IsResultCodeChanged())
                return true;

            // With no result, the recipe counts as changed only if a baseline had been stored.
            if (result == null)
                return UnchangedDataXml != null;

            // A present result with a null baseline always counts as changed, because Equals(null)
            // is false.
            return !result.GetXml().Equals(UnchangedDataXml);
        }

        /// <summary>
        /// Returns false when there is no selected row or no selection control. A null text box
        /// value is treated as empty. The ordinal comparison means a difference only in case still
        /// counts as a change.
        /// </summary>
        private bool IsResultCodeChanged()
        {
            ResultDS.ResultRow resultRow = SelectedResultRow;
            if (resultRow == null)
                return false;

            ColorantSetSelectionControl selectionControl = ColorantSetSelectionControl;
            if (selectionControl == null)
                return false;

            string currentCode = selectionControl.textEditIdentification.Text ?? string.Empty;
            string savedCode = resultRow.GetResultCodeOrDefault();
            return !string.Equals(currentCode, savedCode, StringComparison.Ordinal);
        }

        /// <summary>
        /// In NEW mode the first result row's name gets a " (1)" suffix. In MODIFY mode, if the
        /// first result row is named, the selected row's name and sequence are used; for example,
        /// "Blue" with sequence 3 gives "Blue (3)". An empty first name falls back to the
        /// standard's first sample name. Any exception in these steps also falls back to that name,
        /// and other modes give an empty string.
        /// </summary>
        private string RecipeName
        {
            get
            {
                string recipeName = "";
                try
                {
                    if (RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.NEW)
                    {
                        if (Result.Result[0].Name.Length > 0)
                            recipeName = Result.Result[0].Name + " (1)";
                        else
                            recipeName = Standard.Sample[0].Name;
                    }
                    if (RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.MODIFY)
                    {
                        if (Result.Result[0].Name.Length > 0)
                            recipeName = SelectedResultRow.Name + " (" + SelectedResultRow.Sequence.ToString() + ")";
                        else
                            recipeName = Standard.Sample[0].Name;
                    }
                }
                catch
                {
                    recipeName = Standard.Sample[0].Name;
                }
                return recipeName;
            }
        }


        private enum FORMULATION_DATA_CASE
        {
            NO_YES_NO,
            YES_NO_NO,
            YES_YES_NO,
            YES_YES_YES
        }

        /// <summary>
        /// Copies the default colormatch template into a new template. The default is used only
        /// when it loads as exactly one result row. Otherwise the steps below still run on whatever
        /// Result holds.
        /// </summary>
        public void InitNewTemplateBasedOnDefaultTemplate()
        {
            // Wir kopieren den Default-Workflow
            ResultDS resultDataSet = GetColibriPersistenceManager().GetResultDS(Constants.DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);

            if (resultDataSet != null && resultDataSet.Result.Count == 1)
            {
                // A fresh sequential OID keeps the copy apart from the default template's record.
                // The name is kept, and the folder is cleared.
                resultDataSet.Result[0].Result_OID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
                // Den Namen nicht resetten
                resultDataSet.Result[0].SetFolder_OIDNull();

                // LoadResult runs before Result.Set, and both receive the same modified data set.
                LoadResult(resultDataSet);
                Result.Set(resultDataSet);
            }
            RecipeWizardCanceled = false;
            WindowTitle = Literals.GetLiteral("NEW_TEMPLATE");
            InitTemplate();
        }

        #region prepare recipe calculation
        public delegate void VoidExceptionCallback(Exception exception);

        /// <summary>
        /// Checks whether any solid recipe row of the sample has a negative batch addition.
        /// </summary>
        private bool HasNegativeBatchAddition(SampleDS sample)
        {
            // Only FormulationConcentration_1 is checked. The method stops at the first negative
            // value, and an empty table gives false.
            foreach (SampleDS.SolidRecipeRow solidRecipeRow in sample.SolidRecipe)
            {
                if (solidRecipeRow.FormulationConcentration_1 < 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        public void CheckFormulationAmount()
        {
            // Passes the first formulation parameter row, or null when the parameters, their table
            // or the table's rows are absent.
            RecipeCalculationControllerService.CheckFormulationAmount(
                ColorantSet,
                PredictedRecipe,
                FormulationParameters?.FormulationParameter?.FirstOrDefault());
        }
    }
}
