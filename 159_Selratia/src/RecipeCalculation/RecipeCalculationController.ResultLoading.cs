/*
 * Saves the current first-shot recipe, loads a stored result into the recipe wizard, and keeps a
 * per-controller cache of samples keyed by sample OID. Saving takes its folder and name from the
 * colormatch template's save path when one is set, and otherwise from a save dialog; an existing
 * recipe with the same name can be replaced after a prompt. Loading reads every result row,
 * fetches all referenced samples into the cache in one batch, and takes the standard, colorant set
 * and stored parameters from the first row. It then initialises each row, locks them, and selects
 * the row with the highest sequence. The remaining members feed that flow: cache lookups,
 * colorimetry refresh and instrument-correction columns on the result grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data;
using Selratia.Data.DataBrowser;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataLayer;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Ui.Message.Windows;
using CombinatoricsParametersBO = Selratia.Biz.Temporary.CombinatoricsParametersBO;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Client;
using Selratia.Data.ColorantSet;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using BizColormatchTemplateBo = Selratia.Biz.Temporary.ColormatchTemplateBO;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.Extensions;
using Selratia.RecipeCalculation.VisibilityPopups;
using Selratia.Ui.Message;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using ColorantSetDS = Selratia.Biz.Datasets.ColorantSetDS;
using CalculationParametersBO = Selratia.Biz.Temporary.CalculationParametersBO;
using ExpertSystemParametersBO = Selratia.Biz.Temporary.ExpertSystemParametersBO;
using FormulationParametersBO = Selratia.Biz.Temporary.FormulationParametersBO;
using PropertiesBO = Selratia.BusinessObject.PropertiesBO;
using RecipeSummaryBO = Selratia.BusinessObject.RecipeSummaryBO;
using TargetBO = Selratia.BusinessObject.TargetBO;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.RecipeCalculation
{
    public partial class RecipeCalculationController : ControllerBase
    {
        /// <summary>
        /// Returns null when the controller is invalid or no recipe summary row is selected. The
        /// default name is the first standard sample's name. When the template has a save path, the
        /// folder and name come from that path and are saved directly after a duplicate check;
        /// otherwise the save dialog is shown.
        /// </summary>
        public ResultBO ToSaveFirstShotRecipeAs()
        {
            if (!IsValid() || SelectedRecipeSummaryRow == null) return null;

            // Runs before the template rows are read below, so the save-path check sees whatever
            // this call writes into ColormatchTemplate.
            this.CollectTemplateData();

            string recipeName = Standard.Sample[0].Name;
            Guid folderOID = Guid.Empty;

            // try to use Folder from Template
            if (ColormatchTemplate.TemplateData.Count > 0
                && !ColormatchTemplate.TemplateData[0].IsRecipeSavePathNull()
                && ColormatchTemplate.TemplateData[0].RecipeSavePath.Length > 0)
            {
                RecipePathBuilder builder = new RecipePathBuilder();
                // The next number is the count of already saved summary rows plus one; for
                // example, two saved rows give builder.Number = 3.
                int lastNumber = ((RecipeSummaryDS)RecipeSummary).RecipeSummary
                    .Count(recipeSummaryRow => recipeSummaryRow.Saved);
                builder.Number = lastNumber + 1;

                var template = new BatchRecipeCalculator.Template(ColormatchTemplate.TemplateData[0].Template_OID);
                template.LoadTemplate(ColorantSet);
                // Builds a calculation result from the current predicted recipe, standard, summary
                // and loaded template, passing zero for the last two arguments. It is used here
                // only as input to the path builder.
                var savedRecipe = new BatchRecipeCalculator.CalculationResult(
                    PredictedRecipe,
                    Standard,
                    RecipeSummary,
                    template,
                    0, 0
                );

                string name;
                string path;
                // The builder returns one combined string, which is split into the folder path and
                // the recipe name.
                RecipePathBuilder.SplitPathAndName(builder.GetRecipePathAndName(ColormatchTemplate.TemplateData[0].RecipeSavePath, Standard, savedRecipe, CustomProperties), out path, out name);

                // Builds the result folder tree from all result folders and resolves the sub-path
                // inside it. The destination is remembered as the last selected result folder, and
                // its OID is used for saving.
                Folder destinationFolder = Folder.CreateFolderTree(Folders.GetFolders(FolderType.Result, true), FolderType.Result).CreateFolderPath(path);
                OpenFoldersKeeper.Instance.SetLastSelectedFolder(FolderType.Result, destinationFolder.FolderRow.Folder_OID);
                folderOID = destinationFolder.FolderRow.Folder_OID;

                recipeName = name;
            }

            ResultBO ret = null;
            // Without a template save path, folderOID stays Guid.Empty, so the dialog branch runs.
            // When the duplicate check returns false, ret stays null and nothing is saved to the
            // template folder.
            if (folderOID != Guid.Empty && recipeName != string.Empty)
            {
                if (RecipeCanBeSaved(folderOID, recipeName))
                {
                    ret = SaveFirstShotRecipeAs(folderOID, recipeName);
                }
            }
            else
            {
                ret = DisplayFolderSelectionForm(recipeName);
            }

            return ret;
        }

        /// <summary>
        /// The dialog is preloaded with the proposed name and the custom properties, with the
        /// copy-adjustments option hidden. Only an OK result saves, using the folder and name
        /// chosen in the dialog; any other result returns null.
        /// </summary>
        private ResultBO DisplayFolderSelectionForm(string recipeName)
        {
            ResultBO ret = null;
            SaveRecipeForm saveRecipeForm = new SaveRecipeForm();
            saveRecipeForm.CustomProperties = this.CustomProperties;
            saveRecipeForm.RecipeName = recipeName;
            saveRecipeForm.RecipeCopyAdjustmentsVisible = false;

            if (saveRecipeForm.ShowDialog(this.RecipeCalculationForm) == DialogResult.OK)
            {
                ret = SaveFirstShotRecipeAs(saveRecipeForm.FolderOID, saveRecipeForm.RecipeName);
            }

            return ret;
        }

        /// <summary>
        /// Compares names case-insensitively under the current culture against every result in the
        /// folder; if several match, the last matching row is the one used. With no match it
        /// returns true. On Yes it deletes that row and returns true; on No it opens the save
        /// dialog and returns false.
        /// </summary>
        private bool RecipeCanBeSaved(Guid FolderOID, string recipeName)
        {
            ResultDS resultDsInFolder = SelratiaPersistenceManager.Instance.GetResultDSByFolder(FolderOID);
            bool bsubFolderHasRecipeWithThisName = false;
            ResultDS.ResultRow blubRow = null;
            foreach (ResultDS.ResultRow rsdt in resultDsInFolder.Result)
            {
                if (!rsdt.IsNameNull() && string.Equals(rsdt.Name, recipeName, StringComparison.CurrentCultureIgnoreCase))
                {
                    bsubFolderHasRecipeWithThisName = true;
                    blubRow = rsdt;
                }
            }

            if (bsubFolderHasRecipeWithThisName)
            {
                if (MessageBoxHelper.Instance.YesNoQuestion("REPLACE_RECIPE_QUESTION") == DialogResult.Yes)
                {
                    var cd = new CommandResultDelete("CmdDeleteRecipe");
                    // The row is copied into a fresh dataset so the delete command receives only
                    // that single result.
                    ResultDS resultDsToDelete = new ResultDS();
                    resultDsToDelete.Result.ImportRow(blubRow);
                    // The callback answers any confirmation prompt from the command with Yes,
                    // because the user has already agreed to the replacement.
                    cd.Execute(resultDsToDelete, s => DialogResult.Yes);
                    return true;
                }
                else
                {
                    this.DisplayFolderSelectionForm(recipeName);
                    return false;
                }
            }

            return true;
        }

        public void ToColorantSelectionPopup()
        {
            Navigate("ColorantSelectionPopup");  // implicit as a shortcut step from many points in the application
        }

        public void ToAttachIngredientForm(Guid parentOid)
        {
            // Stored before navigating so the attach form can read which ingredient is the parent.
            ParentIngredient = parentOid;
            Navigate("AttachIngredientForm");  //implicit as a shortcut step from many points in the application
        }

        /// <summary>
        /// After OK, step visibility is re-applied from the form and the template. If the step now
        /// on screen has become hidden, the wizard jumps back to standard selection. The save
        /// button is refreshed in both cases.
        /// </summary>
        public void ToVisibilityStepPopup()
        {
            Form vsc = new VisibilityStepPopup(this, SelectedView);
            if (vsc.ShowDialog(ColibriMainForm.Instance) == DialogResult.OK)
            {
                RecipeCalculationForm.InitVisibilityOfSteps();
                InitVisibilityWithTemplate();
                // State may hold entries that are not wizard steps; only IRecipeWizardStep values
                // are checked, and the loop stops at the first hidden match.
                foreach (DictionaryEntry de in this.State)
                {
                    if (de.Value is IRecipeWizardStep rws)
                    {
                        if ((rws.GetNavigationValue().Equals(SelectedView)) && (!rws.IsVisible()))
                        {
                            ToStandardSelection();
                            break;
                        }
                    }
                }

                RecipeCalculationForm.UpdateSaveButton();
            }
        }

        /// <summary>
        /// Only OIDs not already cached are requested, in a single batch call into one SampleBO.
        /// Each requested OID is then cut out as a single-sample dataset and cached through the
        /// overload below.
        /// </summary>
        internal void AddToSampleCache(ICollection<Guid> sampleOiDs)
        {
            ICollection<Guid> missingSamples = new List<Guid>(sampleOiDs.Count);
            foreach (Guid sampleOid in sampleOiDs)
            {
                if (!this.SampleCache.ContainsKey(sampleOid))
                {
                    missingSamples.Add(sampleOid);
                }
            }

            SampleDO sampleDO = new SampleDO();
            var sampleBo = new SampleBO();
            sampleDO.GetSamplesByListOfSampleOIDs(sampleBo, missingSamples, null);
            foreach (Guid sampleOid in missingSamples)
            {
                this.AddToSampleCache(sampleBo.GetSingleSampleDS(sampleOid));
            }
        }

        /// <summary>
        /// An empty business object is ignored. Otherwise the entry is keyed by the first sample
        /// row's OID and replaces any entry already stored under that key.
        /// </summary>
        internal void AddToSampleCache(SampleBO sampleBo)
        {
            if (sampleBo.Sample.Count > 0)
            {
                this.SampleCache[sampleBo.Sample[0].Sample_OID] = sampleBo;
            }
        }

        /// <summary>
        /// Delegates the lookup to the service, handing it the cache and the current colorant set.
        /// </summary>
        internal SampleBO GetCachedSample(Guid sampleOid)
        {
            return RecipeCalculationControllerService.GetCachedSample(sampleOid, SampleCache, ColorantSet);
        }

        internal void RemoveFromSampleCache(Guid sampleOid)
        {
            this.SampleCache.Remove(sampleOid);
        }

        /// <summary>
        /// The null-conditional makes an ingredient missing from the combinatorics table a no-op
        /// there. The ingredient is still removed from the colorant set, and the colorant set is
        /// saved at once.
        /// </summary>
        internal void DeleteIngredient(Guid ingredientOid)
        {
            CombinatoricsParameters.Ingredient.FindByIngredient_OID(ingredientOid)?.Delete();

            ColorantSet.RemoveIngredient_ByIngredient_OID(ingredientOid);
            ColorantSetDO colorantSetDo = new ColorantSetDO();
            colorantSetDo.SaveColorantSet(ColorantSet);
        }

        /// <summary>
        /// An empty result loads nothing. In edit mode the controller's own Result is loaded
        /// through LoadRecipe and the argument is used only for the empty check. The copy and
        /// AR-colour modes pass the argument to LoadTemplate. Any other mode loads nothing, but
        /// BeginInit and EndInit still run around the switch.
        /// </summary>
        internal void LoadResult(ResultDS result)
        {
            if (result.Result.Count <= 0)
            {
                return;
            }
            RememberRecipeAsUnchanged();
            var rcf = this.RecipeCalculationForm;
            rcf.BeginInit();
            switch (this.RecipeWizardMode)
            {
                case RECIPE_WIZARD_MODE.EDIT_RECIPE:
                    LoadRecipe();
                    break;
                case RECIPE_WIZARD_MODE.COPY_RECIPE:
                case RECIPE_WIZARD_MODE.COPY_TEMPLATE:
                    LoadTemplate(result);
                    break;
                case RECIPE_WIZARD_MODE.EDIT_AR_COLORS:
                    LoadTemplate(result);
                    break;
            }
            rcf.EndInit();
        }

        /// <summary>
        /// Takes the standard from the sample cache, loading it through the service when needed,
        /// and copies it into Standard.
        /// </summary>
        internal void LoadStandard(Guid standardOid)
        {
            SampleDS cachedSample = GetCachedSample(standardOid);
            this.Standard.Set(cachedSample);
        }

        /// <summary>
        /// Order matters: the samples must be cached and the blobs preloaded before the first row's
        /// standard and parameters are read. The per-row initialisation after that relies on the
        /// colorant set and parameters already being in place.
        /// </summary>
        private void LoadRecipe()
        {
            if (Result.Result.Count <= 0)
            {
                return;
            }
            // A set, so an OID shared by several rows is requested only once.
            ISet<Guid> missingSamples = new HashSet<Guid>();
            foreach (ResultDS.ResultRow resultRow in this.Result.Result)
            {
                if (!resultRow.IsTarget_Sample_OIDNull())
                {
                    missingSamples.Add(resultRow.Target_Sample_OID);
                }

                if (!resultRow.IsStandard_Sample_OIDNull())
                {
                    missingSamples.Add(resultRow.Standard_Sample_OID);
                }

                if (!resultRow.IsPhysical_Sample_OIDNull())
                {
                    missingSamples.Add(resultRow.Physical_Sample_OID);
                }

                if (!resultRow.IsPredicted_Sample_OIDNull())
                {
                    missingSamples.Add(resultRow.Predicted_Sample_OID);
                }

                // A null flag defaults to true, but the next check forces false whenever the row
                // has no physical sample. For example, a row with a null flag and no physical
                // sample ends up false.
                if (resultRow.IsUsePhysSampleInCorrectionNull())
                {
                    resultRow.UsePhysSampleInCorrection = true;
                }

                if (resultRow.IsPhysical_Sample_OIDNull())
                {
                    resultRow.UsePhysSampleInCorrection = false;
                }
            }

            this.AddToSampleCache(missingSamples);
            foreach (ResultDS.ResultRow resultRow in this.Result.Result)
            {
                SelratiaPersistenceManager.Instance.InPlaceBlobberPreLoadBlobs(resultRow);
            }

            // The first row serves as the source for the first-shot recipe, the standard, the
            // colorant set and the stored parameters.
            ResultDS.ResultRow templateResultRow = Result.Result[0];

            if (!templateResultRow.IsPredicted_Sample_OIDNull())
            {
                SampleBO firstShotRecipe = GetCachedSample(templateResultRow.Predicted_Sample_OID);
                FirstshotPredictedRecipe.Set(firstShotRecipe);
                // Accepting changes marks the freshly loaded values as unchanged rather than as
                // user edits.
                FirstshotPredictedRecipe.AcceptChanges();
            }

            if (!templateResultRow.IsStandard_Sample_OIDNull())
            {
                SampleDS standard = GetCachedSample(templateResultRow.Standard_Sample_OID);
                // A standard without a spectrum can be replaced by the target: after
                // CreateNewGuids, the new Sample_OID is written into every row and both the sample
                // and the result are saved. If the user declines, or the target has no spectrum
                // either, a warning is shown, the wizard is flagged as cancelled and loading
                // stops.
                if (standard.Spectrum.Count == 0)
                {
                    if (MessageBoxHelper.Instance.YesNoQuestion("NO_SPECTRUM_IN_STANDARD_USE_TARGET") == DialogResult.Yes)
                    {
                        standard = GetCachedSample(templateResultRow.Target_Sample_OID);
                        standard.CreateNewGuids();
                        foreach (ResultDS.ResultRow resultRow in this.Result.Result)
                        {
                            resultRow.Standard_Sample_OID = standard.Sample[0].Sample_OID;
                        }

                        SelratiaPersistenceManager.Instance.Save(standard);
                        SelratiaPersistenceManager.Instance.Save(this.Result);
                    }

                    if (standard.Spectrum.Count == 0)
                    {
                        MessageBoxHelper.Instance.Warning("NO_SPECTRUM_IN_STANDARD");
                        this.RecipeWizardCanceled = true;
                        return;
                    }
                }

                this.Standard.Set(standard);
                this.Standard.AcceptChanges();
            }

            IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            ClaimsPrincipal claimsPrincipal = userState.Principal;
            // Loads the first row's blob fields, such as combinatorics, calculation, template and
            // expert-system parameters, before they are read below.
            SelratiaPersistenceManager.Instance.InPlaceBlobberLoadBlobs(templateResultRow);
            // The colorant set is fetched again only when industry, sub-industry and colorant set
            // are all present and a principal is available. Otherwise the current ColorantSet is
            // kept, but it is still deduplicated and used below.
            if (!templateResultRow.IsIndustry_OIDNull() &&
                !templateResultRow.IsSubIndustry_OIDNull() &&
                !templateResultRow.IsColorantSetNull())
            {
                if (claimsPrincipal.GetClaimsPrincipal() != null)
                {
                    var defaultGroupOid = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                    var equalIngredientVisibilityGroupOid =
                        userState.GetIngredientVisibilityGroupOid(CancellationToken.None);
                    this.ColorantSet = ColorantSets.GetColorantSetBo(templateResultRow.ColorantSet, templateResultRow.Industry_OID, templateResultRow.SubIndustry_OID, Guid.Empty, defaultGroupOid, equalIngredientVisibilityGroupOid);
                }

                // Changes are accepted only when doublets were actually removed, so the cleanup is
                // not seen as a pending edit.
                if (this.ColorantSet.RemoveDoublets())
                {
                    this.ColorantSet.AcceptChanges();
                }

                // Stored combinatorics are merged onto the parameters for this colorant set
                // instead of replacing them. The exclude list is copied, and attached ingredients
                // are kept only when their parent exists in the current ingredient table; a
                // missing parent percentage becomes 100.0.
                CombinatoricsParameters.SetColorantSet(ColorantSet);
                var cp = new CombinatoricsParametersBO(templateResultRow.CombinatoricsParameters);
                CombinatoricsParameters.IngredientCombiList.ExcludeListOid = cp.IngredientCombiList.ExcludeListOid;
                foreach (CombinatoricsParametersDS.AttachedIngredientRow cpAttachedIngredient in cp.AttachedIngredient.Rows)
                {
                    var newParent = CombinatoricsParameters.Ingredient.FindByIngredient_OID(cpAttachedIngredient.ParentIngredient_OID);
                    if (newParent is not null)
                    {
                        CombinatoricsParameters.AttachedIngredient.AddAttachedIngredientRow(
                            cpAttachedIngredient.Ingredient_OID,
                            newParent,
                            cpAttachedIngredient.IngredientType,
                            cpAttachedIngredient.Name,
                            cpAttachedIngredient.ColorGroup,
                            cpAttachedIngredient.DisplayColor,
                            cpAttachedIngredient.Ratio,
                            cpAttachedIngredient.IsParentPercentageNull() ? 100.0 : cpAttachedIngredient.ParentPercentage
                        );
                    }
                }

                // Per-ingredient settings are copied only for ingredients that still exist, and
                // only for fields that are not null. Mandatory is always copied.
                foreach (CombinatoricsParametersDS.IngredientRow cpIngredient in cp.Ingredient)
                {
                    CombinatoricsParametersDS.IngredientRow newIngredient = CombinatoricsParameters.Ingredient.FindByIngredient_OID(cpIngredient.Ingredient_OID);
                    if (newIngredient is not null)
                    {
                        if (!cpIngredient.IsfixNull())
                        {
                            newIngredient.fix = cpIngredient.fix;
                        }

                        if (!cpIngredient.IsFixFormulationConcentrationNull())
                        {
                            newIngredient.FixFormulationConcentration = cpIngredient.FixFormulationConcentration;
                        }

                        if (!cpIngredient.IsfixConcNull())
                        {
                            newIngredient.fixConc = cpIngredient.fixConc;
                        }

                        if (!cpIngredient.IsLowConcLimitNull())
                        {
                            newIngredient.LowConcLimit = cpIngredient.LowConcLimit;
                        }

                        newIngredient.Mandatory = cpIngredient.Mandatory;
                        if (!cpIngredient.IsPot1Null())
                        {
                            newIngredient.Pot1 = cpIngredient.Pot1;
                        }

                        if (!cpIngredient.IsPot2Null())
                        {
                            newIngredient.Pot2 = cpIngredient.Pot2;
                        }

                        if (!cpIngredient.IsPot3Null())
                        {
                            newIngredient.Pot3 = cpIngredient.Pot3;
                        }

                        if (!cpIngredient.IsUpperConcLimitNull())
                        {
                            newIngredient.UpperConcLimit = cpIngredient.UpperConcLimit;
                        }
                    }
                }
            }

            FirstshotPredictedRecipe.CopySomeFieldsToSolidRecipe(ColorantSet);

            // Parameters come from the first row's blobs. InitVisibilityWithTemplate runs after
            // ColormatchTemplate.Set so the template's step visibility is applied.
            CalculationParameters.Set(templateResultRow.CalculationParameters);
            ColormatchTemplate.Set(templateResultRow.TemplateData);
            ExpertSystemParameters.Set(templateResultRow.ExpertSystemParameters);

            this.InitVisibilityWithTemplate();

            this.TemplateName = templateResultRow.Name;

            // Every row is initialised and locked. Only the last row in table order loads its
            // blobs, calculation parameters and formulation parameters, overriding those taken
            // from the first row. The strict comparison selects the first row with the highest
            // Sequence when there are ties.
            int maxSequence = -1;
            int indexOfResultRowWithMaxSequence = -1;
            for (int i = 0; i < this.Result.Result.Count; i++)
            {
                templateResultRow = this.Result.Result[i];
                this.InitDataFromResultRow(templateResultRow, i == this.Result.Result.Count - 1);
                templateResultRow.IsLocked = true;
                if (maxSequence < templateResultRow.Sequence)
                {
                    maxSequence = templateResultRow.Sequence;
                    indexOfResultRowWithMaxSequence = i;
                }
            }

            // The selected row is unlocked only when it has no predicted sample yet. For example,
            // with sequences 1, 2 and 3 where row 3 has no prediction, row 3 is selected and
            // editable.
            if (indexOfResultRowWithMaxSequence >= 0)
            {
                if (this.Result.Result[indexOfResultRowWithMaxSequence].IsPredicted_Sample_OIDNull())
                {
                    this.Result.Result[indexOfResultRowWithMaxSequence].IsLocked = false;
                }

                this.SelectedResultRow = this.Result.Result[indexOfResultRowWithMaxSequence];
            }

            // The predicted recipe comes from the selected row; without one, it comes from the row
            // just before it in table order. For example, a selected row at index 2 with no
            // prediction falls back to index 1.
            templateResultRow = this.Result.Result[indexOfResultRowWithMaxSequence];
            SampleDS predictedRecipe = null;
            if (!templateResultRow.IsPredicted_Sample_OIDNull())
            {
                predictedRecipe = GetCachedSample(templateResultRow.Predicted_Sample_OID);
            }

            if (predictedRecipe == null && indexOfResultRowWithMaxSequence > 0)
            {
                templateResultRow = this.Result.Result[indexOfResultRowWithMaxSequence - 1];
                predictedRecipe = GetCachedSample(templateResultRow.Predicted_Sample_OID);
            }

            // Ingredients of the predicted recipe are checked from last to first. One missing from
            // the combinatorics but present in the colorant set is reported and added back. One
            // missing from both only triggers a removal message, except for solvent and technical
            // binder, which are passed over silently.
            if (this.ColorantSet != null && predictedRecipe != null)
            {
                CombinatoricsParametersDS.IngredientRow ingredient;
                ColorantSetDS.IngredientRow ingredientFromFile;
                SampleDS.SolidRecipeRow[] recipeIngredients = predictedRecipe.Sample[0].GetSolidRecipeRows();

                for (int inx = recipeIngredients.Length - 1; inx >= 0; inx--)
                {
                    SampleDS.SolidRecipeRow recipeIngredient = recipeIngredients[inx];
                    ingredient = CombinatoricsParameters.Ingredient.FindByIngredient_OID(recipeIngredient.Ingredient_OID);
                    ingredientFromFile = this.ColorantSet.Ingredient.FindByIngredient_OID(recipeIngredient.Ingredient_OID);

                    if (ingredient == null)
                    {
                        if (ingredientFromFile == null)
                        {
                            // ingredient not available anymore => delete it
                            if ((recipeIngredient.Ingredient_OID != INGREDIENT_GUID.SOLVENT_OID) &&
                                (recipeIngredient.Ingredient_OID != INGREDIENT_GUID.TECHNICAL_BINDER_OID))
                            {
                                MessageBoxHelper.Instance.Information("INGREDIENT_REMOVED_INFO", recipeIngredient.IngredientName);
                            }
                        }
                        else
                        {
                            MessageBoxHelper.Instance.Information("IngredientNotAvailableInfo", recipeIngredient.IngredientName);
                            CombinatoricsParameters.AddIngredient(ingredientFromFile);
                        }
                    }
                }
            }

            // Accepting changes afterwards keeps the locks and flag normalisations made during
            // loading from showing up as pending edits.
            this.CheckFormulationAmount();

            this.Result.AcceptChanges();
            this.RememberRecipeAsUnchanged();
        }

        /// <summary>
        /// Recomputes the row's colorimetry from the corrected target, the predicted recipe, the
        /// physical sample, the corrected physical sample and the current calculation parameters.
        /// </summary>
        internal void UpdateResultRowColorimetry(ResultDS.ResultRow resultRow)
        {
            RecipeHelper.UpdateResultRowColorimetry(resultRow,
                this.TargetCorrected,
                this.PredictedRecipe,
                this.PhysicalSample,
                this.PhysicalSampleCorrected,
                this.CalculationParameters);
        }

        /// <summary>
        /// The Init calls for physical sample, target and predicted recipe run for every row and
        /// set the controller samples that the colorimetry update at the end reads. Blobs,
        /// parameters, the summary reset and the custom properties are handled only for the last
        /// row.
        /// </summary>
        private void InitDataFromResultRow(ResultDS.ResultRow resultRow, bool isLastRow)
        {
            if (resultRow == null)
            {
                return;
            }

            if (isLastRow)
            {
                SelratiaPersistenceManager.Instance.InPlaceBlobberLoadBlobs(resultRow);
                CalculationParameters.Set(resultRow.CalculationParameters);
                this.InitFormulationParameters(resultRow);
            }

            this.InitPhysicalSample(resultRow, isLastRow);
            this.InitTarget(resultRow, isLastRow);
            this.InitPredictedRecipe(resultRow, isLastRow);

            if (isLastRow)
            {
                this.RecipeSummary.RecipeSummary.Clear();
                this.SelectedRecipeSummaryRow = null;
                this.LoadCustomProperties(resultRow.Result_OID);
            }

            this.UpdateResultRowColorimetry(resultRow);
        }

        /// <summary>
        /// Follows the same sequence as the init path, but formulation parameters are updated for
        /// every call. No blobs or custom properties are loaded here.
        /// </summary>
        internal void UpdateDataFromResultRow(ResultDS.ResultRow resultRow)
        {
            if (resultRow == null)
            {
                return;
            }

            this.UpdatePhysicalSample(resultRow);
            this.UpdateTarget(resultRow);
            this.UpdateFormulationParameters(resultRow);
            this.UpdatePredictedRecipe(resultRow);
            RecipeSummary.RecipeSummary.Clear();
            this.SelectedRecipeSummaryRow = null;

            this.UpdateResultRowColorimetry(resultRow);
        }

        internal RENDER_CORRECTION_TYPE GetRenderCorrectionType()
        {
            return RecipeCalculationControllerService.GetRenderCorrectionType(this.CalculationParameters);
        }

        /// <summary>
        /// Both double columns are added together on first use, so checking only one of them is
        /// enough. The columns are read-only when no row is selected or the selected row is locked.
        /// Their header colour follows the target column, or the physical sample column for
        /// REAL_SAMPLE_MEASURE_COLOR.
        /// </summary>
        internal void EnableInstrumentCorrection(ResultDS.ResultRow resultRow, SAMPLE_TYPE sampleType, Double instrumentCorrection, Double instrumentOffset)
        {
            if (resultRow.Table.Columns.Contains("InstrumentCorrection") == false)
            {
                resultRow.Table.Columns.Add("InstrumentCorrection", typeof(Double));
                resultRow.Table.Columns.Add("InstrumentOffset", typeof(Double));
            }

            resultRow["InstrumentCorrection"] = instrumentCorrection;
            resultRow["InstrumentOffset"] = instrumentOffset;

            // Setzt aufgrund des aktuell ausgewählten ResultRows die Spaltenschreibbarkeit
            this.RecipeResultControl.SetColumnEditability(SelectedResultRow == null || SelectedResultRow.IsLocked);

            var correctionBackGroundColour = this.RecipeResultControl.colTargetColor.AppearanceHeader.BackColor;  // working with target measurement
            if (sampleType == SAMPLE_TYPE.REAL_SAMPLE_MEASURE_COLOR) // working with physical sample measurement
            {
                correctionBackGroundColour = this.RecipeResultControl.colPhysicalSampleColor.AppearanceHeader.BackColor;
            }

            this.RecipeResultControl.colInstrumentCorrection.AppearanceHeader.BackColor = correctionBackGroundColour;
            this.RecipeResultControl.colInstrumentOffset.AppearanceHeader.BackColor = correctionBackGroundColour;
        }

        /// <summary>
        /// Turns off editing for both correction columns; headers and stored values stay as they
        /// are.
        /// </summary>
        private void DisableInstrumentCorrection()
        {
            this.RecipeResultControl.colInstrumentCorrection.OptionsColumn.AllowEdit = false;
            this.RecipeResultControl.colInstrumentOffset.OptionsColumn.AllowEdit = false;
        }

        /// <summary>
        /// Delegates to the service together with the colorant set, formulation parameters,
        /// calculation parameters and sample cache.
        /// </summary>
        private SampleBO LoadSampleAsPhysicalSample(Guid sampleOid)
        {
            return RecipeCalculationControllerService.LoadSampleAsPhysicalSample(sampleOid, ColorantSet, FormulationParameters, CalculationParameters, SampleCache);
        }

        /// <summary>
        /// Runs only when debug logging is on. It logs the physical sample OID stored on the row
        /// and the OID of the physical sample passed in, and writes an error entry when their
        /// lower-cased string forms differ.
        /// </summary>
        private void DebugPrintOut(string prefix, ResultDS.ResultRow resultRow, Selratia.BusinessObject.SampleBO physicalSample)
        {
            if (Log?.IsDebugEnabled == true)
            {
                if (resultRow != null)
                {
                    Log?.Debug($"{prefix} {nameof(resultRow)}.{nameof(ResultDS.ResultRow.Physical_Sample_OID)} = {resultRow.Physical_Sample_OID.ToString()}");
                    if (physicalSample != null && physicalSample.Sample.Count > 0)
                    {
                        Log?.Debug($"{prefix} {nameof(physicalSample)}.{nameof(physicalSample.Sample)}[0].{nameof(SampleDS.SampleRow.Sample_OID)} = {physicalSample.Sample[0].Sample_OID.ToString()}");
                        if (!resultRow.Physical_Sample_OID.ToString().ToLower().Equals(physicalSample.Sample[0].Sample_OID.ToString().ToLower()))
                        {
                            Log?.Error($"{prefix} {nameof(resultRow)}.{nameof(ResultDS.ResultRow.Physical_Sample_OID)} != {nameof(physicalSample)}.{nameof(physicalSample.Sample)}[0].{nameof(SampleDS.SampleRow.Sample_OID)}");
                        }
                    }
                    else
                    {
                        Log?.Debug($"{prefix} {nameof(physicalSample)} doesn't contain a sample");
                    }
                }
            }
        }
    }
}
