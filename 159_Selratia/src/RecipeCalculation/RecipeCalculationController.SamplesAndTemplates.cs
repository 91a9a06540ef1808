/*
 * Loads the samples, predicted recipe and parameter blobs stored on a result row into the
 * controller's shared business objects, and rebuilds the controller's state from a saved
 * colormatch template. Each Init method reads an OID or blob from the row, fetches the matching
 * sample through the controller's sample cache and passes it to Set on a shared object; the Update
 * variants call Init with isLastRow set to true. Instrument correction is enabled or disabled
 * depending on the render correction type, and target spectra are copied into TargetCorrected with
 * that correction applied. The remaining methods push results to other services, copy colorimetric
 * tables to the clipboard and save the template under a new identity.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using static Selratia.Framework.Architecture.SelratiaThreading;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Biz.Datasets;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Data.ColorantSet;
using Selratia.DataLayer;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.RecipeCalculation.RecipeWizardSteps;
using Selratia.Ui.Commands;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Message;
using Selratia.Ui.Toastr;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Ui.Message.MessageBoxEx;

namespace Selratia.RecipeCalculation;

public partial class RecipeCalculationController : ControllerBase
{
    #region Sample

    /// <summary>
    /// With a physical sample OID on the row, loads that sample, fills in a missing formulation
    /// type, builds the corrected copy, sets PhysicalSample and its backing, and enables
    /// sample-side correction. Without an OID, all three physical sample objects are cleared.
    /// Column visibility is refreshed in both cases.
    /// </summary>
    private void InitPhysicalSample(ResultDS.ResultRow resultRow, bool isLastRow)
    {
        RENDER_CORRECTION_TYPE renderType = GetRenderCorrectionType();

        if (!resultRow.IsPhysical_Sample_OIDNull())
        {
            if (Log?.IsDebugEnabled == true)
            {
                Log?.Debug("Enter InitPhysicalSample SampleOIDNotNull");

                DebugPrintOut("1. ", resultRow, PhysicalSample);
            }

            var phyicalSampleTemp = LoadSampleAsPhysicalSample(resultRow.Physical_Sample_OID);

            DebugPrintOut("2. ", resultRow, phyicalSampleTemp);

            // The formulation type is taken from the first FormulationParameter row, so that row
            // must exist. This runs before the corrected copy is built, so PhysicalSampleCorrected
            // also carries the type.
            if (phyicalSampleTemp.Sample.Count > 0 && phyicalSampleTemp.Sample[0].IsFormulationTypeNull())
            {
                phyicalSampleTemp.Sample[0].FormulationType =
                    this.FormulationParameters.FormulationParameter[0]!.FormulationType;
            }

            // The corrected copy is built from the freshly loaded sample before PhysicalSample
            // itself is replaced.
            CopyPhysicalSampleToCorrected(phyicalSampleTemp);

            DebugPrintOut("3. ", resultRow, phyicalSampleTemp);

            PhysicalSample.Set(phyicalSampleTemp, isLastRow, true);

            DebugPrintOut("4. ", resultRow, phyicalSampleTemp);

            DebugPrintOut("5. ", resultRow, PhysicalSample);

            if (PhysicalSample.Sample.Count > 0 && PhysicalSample.Sample[0].Sample_OID != resultRow.Physical_Sample_OID)
            {
                // this should never ever happen!!
                Log?.Debug("Setting the resultRow manually");
            }
            if (Log?.IsDebugEnabled == true)
            {
                Log?.Debug("Physical_Sample_OID = " + resultRow.Physical_Sample_OID);
                Log?.Debug(DebugHelper.DumpDataSet(PhysicalSample));
            }

            // The backing sample is reloaded only when the first sample row names one. Otherwise
            // PhysicalSampleBacking keeps whatever it held before.
            if (!PhysicalSample.Sample[0].IsBacking_Sample_OIDNull())
            {
                PhysicalSampleBacking.Set(GetCachedSample(PhysicalSample.Sample[0].Backing_Sample_OID), true, true);
            }

            // Only the SAMPLE and SAMPLE_ALL render types correct against the physical sample,
            // using that sample's own correction factor and offset. The TARGET types are handled
            // in InitTarget.
            if (renderType == RENDER_CORRECTION_TYPE.SAMPLE || renderType == RENDER_CORRECTION_TYPE.SAMPLE_ALL)
            {
                var correction = PhysicalSample.InstrumentCorrection;
                var offset = PhysicalSample.InstrumentOffset;

                this.EnableInstrumentCorrection(resultRow, SAMPLE_TYPE.PHYSICAL_SAMPLE, correction, offset);
            }

            Log?.Debug("Exit InitPhysicalSample SampleOIDNotNull");
        }
        else
        {
            // With no physical sample, correction is turned off only for the sample-based render
            // types, so a target-based correction stays active.
            if (renderType == RENDER_CORRECTION_TYPE.SAMPLE || renderType == RENDER_CORRECTION_TYPE.SAMPLE_ALL)
            {
                this.DisableInstrumentCorrection();
            }

            // Changed is raised once, after all three objects are cleared, so listeners see the
            // physical sample, backing and corrected copy already empty.
            PhysicalSample.Clear();
            PhysicalSampleBacking.Clear();
            PhysicalSampleCorrected.Clear();
            PhysicalSample.FireChangedEvent();
        }

        // Runs after either branch because visibility depends on whether PhysicalSample now has
        // rows.
        this.SetInstrumentVisibility();
    }

    /// <summary>
    /// Both correction columns are shown only when the stored render correction type is not NONE
    /// and PhysicalSample has at least one row. For example, a TARGET type with an empty physical
    /// sample hides them.
    /// </summary>
    private void SetInstrumentVisibility()
    {
        if (this.CalculationParameters.CalculationParameters[0]!.RenderCorrectionType != (int)RENDER_CORRECTION_TYPE.NONE &&
            this.PhysicalSample is not null && this.PhysicalSample.Sample.Count > 0)
        {
            this.RecipeResultControl.colInstrumentCorrection.Visible = true;
            this.RecipeResultControl.colInstrumentOffset.Visible = true;
        }
        else
        {
            this.RecipeResultControl.colInstrumentCorrection.Visible = false;
            this.RecipeResultControl.colInstrumentOffset.Visible = false;
        }
    }

    /// <summary>
    /// The destination is fixed to PhysicalSampleCorrected; the controller's calculation parameters
    /// are forwarded to the service copy.
    /// </summary>
    private void CopyPhysicalSampleToCorrected(SampleBO sampleDs)
    {
        this.CopySampleToCorrected(sampleDs, this.PhysicalSampleCorrected);
    }

    internal void CopySampleToCorrected(SampleBO sourceSampleBo, SampleBO destinationSample)
    {
        RecipeCalculationControllerService.CopySampleToCorrected(sourceSampleBo, destinationSample, this.CalculationParameters);
    }

    /// <summary>
    /// The three SetTarget overloads first rebuild TargetCorrected from the incoming sample and
    /// then forward to the matching Target.Set overload, so the corrected copy is never older than
    /// Target.
    /// </summary>
    internal void SetTarget(SampleBO targetSampleBo, bool fireChangedEvent, bool acceptChanges)
    {
        this.CopyTargetSampleToCorrected(targetSampleBo);
        Target.Set(targetSampleBo, fireChangedEvent, acceptChanges);
    }

    internal void SetTarget(SampleBO targetSampleBo, bool fireChangedEvent)
    {
        this.CopyTargetSampleToCorrected(targetSampleBo);
        Target.Set(targetSampleBo, fireChangedEvent);
    }

    internal void SetTarget(SampleBO targetSampleBo)
    {
        this.CopyTargetSampleToCorrected(targetSampleBo);
        Target.Set(targetSampleBo);
    }

    /// <summary>
    /// TargetCorrected is set from the sample first. Its spectra are then rewritten only when the
    /// render type is not NONE, the sample has rows, and the correction differs from the identity
    /// (factor 1, offset 0) by more than 1e-7. For example, factor 1.00000005 with offset 0 is
    /// skipped, while factor 1.02 rewrites every spectrum row.
    /// </summary>
    internal void CopyTargetSampleToCorrected(SampleBO sampleBo)
    {
        TargetCorrected.Set(sampleBo);

        RENDER_CORRECTION_TYPE renderType = GetRenderCorrectionType();

        if (renderType != RENDER_CORRECTION_TYPE.NONE && sampleBo.Sample.Count > 0)
        {
            double correction = sampleBo.InstrumentCorrection;
            double offset = sampleBo.InstrumentOffset;

            if (Math.Abs(correction - 1.0) > 0.0000001 || Math.Abs(offset) > 0.0000001)
            {
                foreach (SampleDS.SpectrumRow spectrumRow in TargetCorrected.Spectrum)
                {
                    double[] yData = SpectrumHelper.SpectrumStringToArray(spectrumRow.YData);

                    // The correction is applied only for TARGET and TARGET_ALL. For the SAMPLE
                    // types the loop still re-encodes each YData unchanged and the Lab values are
                    // still recalculated.
                    if (renderType == RENDER_CORRECTION_TYPE.TARGET || renderType == RENDER_CORRECTION_TYPE.TARGET_ALL)
                    {
                        RenderCorrection.Apply(correction, offset, yData);
                    }

                    spectrumRow.YData = SpectrumEncryptDecrypt.SpectrumArrayToString(yData, false);
                }

                // Lab and the color preview are recalculated once, after every spectrum row has
                // been rewritten.
                TargetCorrected.CalculateLabAndColorPreview(true);
            }
        }
    }

    internal void UpdatePhysicalSample(ResultDS.ResultRow resultRow)
    {
        this.InitPhysicalSample(resultRow, true);
    }

    /// <summary>
    /// Persists PhysicalSample, caches a separate SampleBO merged from it, and then reloads the
    /// physical sample for the selected result row, which refreshes the corrected copy and the
    /// columns.
    /// </summary>
    internal void SavePhysicalSampleAfterChange()
    {
        SelratiaPersistenceManager.Instance.Save(PhysicalSample);

        var newSample = new SampleBO();
        newSample.Merge(PhysicalSample);
        this.AddToSampleCache(newSample);

        this.UpdatePhysicalSample(this.SelectedResultRow);
    }

    /// <summary>
    /// Records TargetOID and sets the cached target. A target without limits is replaced by a new
    /// SampleBO that gets limits from the calculation parameters, or from the Standard when
    /// LimitsFromStandard is set and true. A null LimitsFromStandard counts as false.
    /// </summary>
    private void InitTarget(ResultDS.ResultRow resultRow, bool isLastRow)
    {
        RENDER_CORRECTION_TYPE renderType = GetRenderCorrectionType();

        if (!resultRow.IsTarget_Sample_OIDNull())
        {
            this.TargetOID = resultRow.Target_Sample_OID;

            var targetSample = this.GetCachedSample(this.TargetOID);

            if (targetSample.Sample_Limits.Count == 0)
            {
                // Target BO should always have a set of limits
                var tempSampleBo = new SampleBO(targetSample);

                if (this.CalculationParameters.CalculationParameters[0]!.IsLimitsFromStandardNull() ||
                    !this.CalculationParameters.CalculationParameters[0]!.LimitsFromStandard)
                {
                    tempSampleBo.AddLimitsFromCalculationParameters(this.CalculationParameters);
                }
                else
                {
                    tempSampleBo.AddLimitsFromStandard(this.Standard);
                }

                targetSample = tempSampleBo;
            }

            // isLastRow is passed as fireChangedEvent and changes are accepted. The target is set
            // through SetTarget so TargetCorrected is rebuilt as well.
            this.SetTarget(targetSample, isLastRow, true);

            if (!Target.Sample[0].IsBacking_Sample_OIDNull())
            {
                this.Backing.Set(this.GetCachedSample(Target.Sample[0].Backing_Sample_OID), true, true);
            }

            if (renderType == RENDER_CORRECTION_TYPE.TARGET || renderType == RENDER_CORRECTION_TYPE.TARGET_ALL)
            {
                var correction = this.Target.InstrumentCorrection;
                var offset = this.Target.InstrumentOffset;

                this.EnableInstrumentCorrection(resultRow, SAMPLE_TYPE.Target, correction, offset);
            }
        }
        else
        {
            // Without a target OID only TargetOID is reset. Target and Backing keep their
            // contents.
            this.TargetOID = Guid.Empty;

            if (renderType == RENDER_CORRECTION_TYPE.TARGET || renderType == RENDER_CORRECTION_TYPE.TARGET_ALL)
            {
                this.DisableInstrumentCorrection();
            }
        }
    }

    private void UpdateTarget(ResultDS.ResultRow resultRow)
    {
        this.InitTarget(resultRow, true);
    }

    /// <summary>
    /// The row's blobs are loaded first because FormulationParameters and CombinatoricsParameters
    /// are read from them. Each parameter set is applied only when its blob yields rows; otherwise
    /// the controller keeps its current values.
    /// </summary>
    private void InitFormulationParameters(ResultDS.ResultRow resultRow)
    {
        SelratiaPersistenceManager.Instance.InPlaceBlobberLoadBlobs(resultRow);

        FormulationParametersBO formulationParametersBo = new(resultRow.FormulationParameters);

        if (formulationParametersBo.FormulationParameter.Count > 0)
        {
            this.FormulationParameters.Set(formulationParametersBo);
        }

        // A standalone CombinatoricsParametersBO, built with a new State and an empty string,
        // parses the row's blob. Only ingredient constraints and pigment load limits are copied
        // into the controller's object.
        CombinatoricsParametersBO combinatoricsParameterBo1 = new CombinatoricsParametersBO(new State(), "");
        combinatoricsParameterBo1.Set(resultRow.CombinatoricsParameters);

        if (combinatoricsParameterBo1.Ingredient.Count > 0)
        {
            this.CombinatoricsParameters.SetIngredientContraints(combinatoricsParameterBo1, false);
            this.CombinatoricsParameters.SetPigmentLoadLimits(combinatoricsParameterBo1);
        }
    }

    private void UpdateFormulationParameters(ResultDS.ResultRow resultRow)
    {
        this.InitFormulationParameters(resultRow);
    }

    /// <summary>
    /// Builds a lookup of colorant set ingredients by OID and uses it to align ingredient names.
    /// The name is the TradeName, or Name when TradeName is null or empty; for example, TradeName
    /// "" yields Name. The predicted recipe is then loaded from the cache when needed, or cleared
    /// when the row has none.
    /// </summary>
    private void InitPredictedRecipe(ResultDS.ResultRow resultRow, bool isLastRow)
    {
        IDictionary ingredients = new Hashtable();

        foreach (ColorantSetDS.IngredientRow ingredientRow in ColorantSet.Ingredient)
        {
            // Hashtable.Add throws ArgumentException when two colorant rows share an
            // Ingredient_OID. Lookups of missing OIDs return null and are skipped below.
            ingredients.Add(ingredientRow.Ingredient_OID, ingredientRow);
        }

        foreach (CombinatoricsParametersDS.IngredientRow ingredient in this.CombinatoricsParameters.Ingredient)
        {
            var ingredientOid = ingredient.Ingredient_OID;

            ColorantSetDS.IngredientRow actualColorant = (ColorantSetDS.IngredientRow)ingredients[ingredientOid];

            if (actualColorant != null)
            {
                string colorantName = actualColorant.IsTradeNameNull() || actualColorant.TradeName.Length == 0 ? actualColorant.Name : actualColorant.TradeName;

                if (!ingredient.Name.Equals(colorantName))
                {
                    ingredient.Name = colorantName;
                    // AcceptChanges right after renaming keeps the name alignment from leaving the
                    // row marked as modified.
                    ingredient.AcceptChanges();
                }
            }
        }

        if (!resultRow.IsPredicted_Sample_OIDNull())
        {
            // The predicted sample is rebuilt only when none is loaded or the loaded one has a
            // different OID. CopySomeFieldsToSolidRecipe is reapplied in both cases.
            if (this.PredictedRecipe.Sample.Count == 0 || this.PredictedRecipe.Sample[0].Sample_OID != resultRow.Predicted_Sample_OID)
            {
                var predictedRecipeTemp = new SampleBO(this.GetCachedSample(resultRow.Predicted_Sample_OID));

                predictedRecipeTemp.CopySomeFieldsToSolidRecipe(this.ColorantSet);
                predictedRecipeTemp.AcceptChanges();

                if (Log?.IsDebugEnabled == true)
                {
                    Log?.Debug(DebugHelper.DumpDataSet(predictedRecipeTemp));
                }

                foreach (SampleDS.SolidRecipeRow solidRecipeRow in predictedRecipeTemp.SolidRecipe)
                {
                    var ingredientOid = solidRecipeRow.Ingredient_OID;

                    ColorantSetDS.IngredientRow actualColorant = (ColorantSetDS.IngredientRow)ingredients[ingredientOid];

                    if (actualColorant != null)
                    {
                        string colorantName = actualColorant.IsTradeNameNull() || actualColorant.TradeName.Length == 0 ? actualColorant.Name : actualColorant.TradeName;

                        if (!solidRecipeRow.IngredientName.Equals(colorantName))
                        {
                            solidRecipeRow.IngredientName = colorantName;
                            solidRecipeRow.AcceptChanges();
                        }

                        // InkPasteConc is filled only when the colorant has a value and the recipe
                        // row has none. Unlike the name change, this is not followed by
                        // AcceptChanges.
                        if (!actualColorant.IsInkPasteConcNull() && solidRecipeRow.IsInkPasteConcNull())
                        {
                            solidRecipeRow.InkPasteConc = actualColorant.InkPasteConc;
                        }
                    }
                }

                this.PredictedRecipe.Set(predictedRecipeTemp, isLastRow);
            }

            this.PredictedRecipe.CopySomeFieldsToSolidRecipe(this.ColorantSet);
        }
        else
        {
            PredictedRecipe.Clear();
            PredictedRecipe.FireChangedEvent();
        }
    }

    private void UpdatePredictedRecipe(ResultDS.ResultRow resultRow)
    {
        this.InitPredictedRecipe(resultRow, true);
    }

    #endregion

    #region Pack / Unpack

    /// <summary>
    /// Does nothing when ColorantSet is null. Otherwise it refetches the set with its current OID,
    /// industry and sub-industry and the user's folder access and ingredient visibility groups.
    /// Changes are accepted only when RemoveDoublets reports that it removed rows.
    /// </summary>
    internal void ReloadColorantSet()
    {
        if (ColorantSet != null)
        {

            IUserState userState = ObjectFactory.Create<IUserState>();
            var folderAccessDefaultGroupOid = userState.GetFolderAccessDefaultGroupOid(ObjectFactory.Create<IColibriLogger>());
            var ingredientVisibilityGroupOid = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);

            this.ColorantSet.Set(ColorantSets.GetColorantSetBo(
                this.ColorantSet.ColorantSet_OID,
                this.ColorantSet.Industry_OID,
                this.ColorantSet.SubIndustry_OID,
                Guid.Empty, 
                folderAccessDefaultGroupOid, 
                ingredientVisibilityGroupOid));

            if (this.ColorantSet.RemoveDoublets())
            {
                this.ColorantSet.AcceptChanges();
            }
        }
    }

    /// <summary>
    /// Reads the property type definitions for RESULT custom properties, disposes the data object,
    /// and stores a PropertiesBO filled with default values.
    /// </summary>
    internal void InitTemplate()
    {
        var properties = new PropertiesDS();
        properties.RetrieveCriteria.AddRetrieveCriteriaRow(1, CustomPropertiesType.RESULT.Name, Guid.Empty);

        using (CustomPropertiesDO customPropertiesDo = new CustomPropertiesDO())
        {
            customPropertiesDo.GetPropertyType(properties);
        }

        var customPropertiesBo = new PropertiesBO(properties);
        customPropertiesBo.InitWithDefaultValues(Guid.Empty);

        this.CustomProperties = customPropertiesBo;
    }

    private void LoadTemplate(ResultDS result)
    {
        this.InitDataFromTemplate(result.Result[0]!);
    }

    /// <summary>
    /// Clears the predicted and physical sample OIDs on the row and empties both objects, so a
    /// template carries no result samples. Then it loads the Standard, the colorant set and
    /// combinatorics, the target, the parameter blobs and the custom properties, and finally the
    /// step visibility and the window title.
    /// </summary>
    private void InitDataFromTemplate(ResultDS.ResultRow resultRow)
    {
        resultRow.SetPredicted_Sample_OIDNull();
        resultRow.SetPhysical_Sample_OIDNull();
        this.PhysicalSample.Clear();
        this.PredictedRecipe.Clear();

        // In VERIFICATION mode the Standard is not loaded here, though LoadTarget may still load
        // it.
        if (RecipeWizardMode != RECIPE_WIZARD_MODE.VERIFICATION && !resultRow.IsStandard_Sample_OIDNull())
        {
            this.Standard.Set(this.GetCachedSample(resultRow.Standard_Sample_OID));
            this.Standard.AcceptChanges();

            if (Log?.IsDebugEnabled == true)
            {
                Log?.Debug("Standard_OID = " + resultRow.Standard_Sample_OID);
                // The Standard's XML is written to a memory stream and decoded as UTF-8 for the
                // debug log.
                MemoryStream memoryStream = new MemoryStream();
                this.Standard.WriteXml(memoryStream);
                Log?.Debug(Encoding.UTF8.GetString(memoryStream.ToArray()));
            }
        }

        SelratiaPersistenceManager.Instance.InPlaceBlobberLoadBlobs(resultRow);

        // The colorant set is replaced only when industry, sub-industry and colorant set are all
        // non-null and non-empty. Otherwise the current set and combinatorics are left untouched.
        if (!resultRow.IsIndustry_OIDNull() && resultRow.Industry_OID != Guid.Empty &&
            !resultRow.IsSubIndustry_OIDNull() && resultRow.SubIndustry_OID != Guid.Empty &&
            !resultRow.IsColorantSetNull() && resultRow.ColorantSet != Guid.Empty)
        {
            IUserState userState = ObjectFactory.Create<IUserState>();
            var folderAccessDefaultGroupOid = userState.GetFolderAccessDefaultGroupOid(ObjectFactory.Create<IColibriLogger>());
            var ingredientVisibilityGroupOid = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);

            ColorantSet = ColorantSets.GetColorantSetBo(resultRow.ColorantSet, resultRow.Industry_OID, resultRow.SubIndustry_OID, Guid.Empty, folderAccessDefaultGroupOid, ingredientVisibilityGroupOid);

            if (ColorantSet.RemoveDoublets())
            {
                ColorantSet.AcceptChanges();
            }

            // Stored combinatorics are reconciled with the new colorant set, while missing ones
            // are initialized from it. Flag conflicts are resolved in either case.
            if (!resultRow.IsCombinatoricsParametersNull())
            {
                this.CombinatoricsParameters.Set(resultRow.CombinatoricsParameters);
                SolveCombinatoricsParametersColorantSetConflicts();
            }
            else
            {
                this.CombinatoricsParameters.SetColorantSet(ColorantSet);
            }

            this.CombinatoricsParameters.SolveFlagsConflicts();
        }

        this.LoadTarget(resultRow);

        // Blobs are loaded again after LoadTarget and before the four parameter sets are read from
        // the row.
        SelratiaPersistenceManager.Instance.InPlaceBlobberLoadBlobs(resultRow);

        this.CalculationParameters.Set(resultRow.CalculationParameters);
        this.ColormatchTemplate.Set(resultRow.TemplateData);
        this.ExpertSystemParameters.Set(resultRow.ExpertSystemParameters);
        this.FormulationParameters.Set(resultRow.FormulationParameters);

        LoadCustomProperties(resultRow.Result_OID);

        InitVisibilityWithTemplate();

        this.TemplateName = resultRow.Name;
        this.WindowTitle = resultRow.Name;
    }

    /// <summary>
    /// Requires a target OID that is non-null and not Guid.Empty. The Standard is loaded here only
    /// when a target is present. Each Set is followed by AcceptChanges, so the loaded objects start
    /// unmodified.
    /// </summary>
    internal void LoadTarget(ResultDS.ResultRow resultRow)
    {
        if (!resultRow.IsTarget_Sample_OIDNull() && resultRow.Target_Sample_OID != Guid.Empty)
        {
            this.TargetOID = resultRow.Target_Sample_OID;
            this.SetTarget(this.GetCachedSample(this.TargetOID));
            this.Target.AcceptChanges();

            if (!Target.Sample[0].IsBacking_Sample_OIDNull())
            {
                this.Backing.Set(this.GetCachedSample(Target.Sample[0].Backing_Sample_OID));
                this.Backing.AcceptChanges();
            }

            if (!resultRow.IsStandard_Sample_OIDNull())
            {
                this.Standard.Set(this.GetCachedSample(resultRow.Standard_Sample_OID));
                this.Standard.AcceptChanges();
            }
        }
        else
        {
            this.TargetOID = Guid.Empty;
        }
    }

    private void SolveCombinatoricsParametersColorantSetConflicts()
    {
        this.CombinatoricsParameters.SolveColorantSetConflicts(this.ColorantSet);
    }

    /// <summary>
    /// Only FORMULATION and ALL modes update the steps. Every State entry that implements
    /// IRecipeWizardStep is asked to adapt its visibility to the template.
    /// </summary>
    private void InitVisibilityWithTemplate()
    {
        if (this.RecipeWizardMode == RECIPE_WIZARD_MODE.FORMULATION || this.RecipeWizardMode == RECIPE_WIZARD_MODE.ALL)
        {
            foreach (DictionaryEntry entry in this.State)
            {
                if (entry.Value is IRecipeWizardStep recipeWizardStep)
                {
                    recipeWizardStep.InitVisibilityWithTemplate();
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Every wizard step in State is initialized for the current mode first; permissions are
    /// applied afterwards.
    /// </summary>
    public void InitWithWizardMode()
    {
        foreach (DictionaryEntry entry in this.State)
        {
            if (entry.Value is IRecipeWizardStep recipeWizardStep)
            {
                recipeWizardStep.InitWithWizardMode();
            }
        }

        InitStepsWithPermissions();
    }

    public async Task PushRecipeToColorManagerAsync()
    {
        // The callback receives a name and SKU and returns true only when the user answers Yes to
        // the replace question.
        var response = await pushRecipeToColorManagerCommand.PushRecipeItemAsyncFromClassic(
                SelectedResultRow.Result_OID,
                (name, sku) => messageBoxService
                    .YesNoQuestion(LiteralsResx.ReplaceRecipeQuestionWithName, name, sku)
                    .Button == MessageBoxExResult.ButtonEnum.Yes, CancellationToken.None)
            .ConfigureAwait(false);

        if (response.Success)
        {
            // On success an empty message falls back to the generic success text. On failure the
            // response message is shown as a warning.
            messageBoxService.Information(string.IsNullOrEmpty(response.Message) ? LiteralsResx.Success : response.Message);
        }
        else
        {
            messageBoxService.Warning(response.Message);
        }
    }

    public async Task PushAndForwardRecipeAndShadePhysicalAsync()
    {
        await pushRecipeAndForwardShadePhysicalCommand.SendToFastTrackFromClassicAsync
        (
            () => { throw new Exception("Shade collection not implemented"); },
            async () =>
            {
                // Opens the product template selection popup on the dispatcher, then polls
                // ProductTemplateOidForPush every 200 ms until it becomes non-empty and returns
                // that OID.
                var productTemplateOid = Guid.Empty;

                await CorrectDispatcher.BeginInvoke(ToProductTemplateSelectionForPushPopup).ConfigureAwait(true);

                while (productTemplateOid == Guid.Empty)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(200)).ConfigureAwait(true);
                    productTemplateOid = ProductTemplateOidForPush;
                }

                return productTemplateOid;
            },
            new ClassicToastrProvider(), SelectedResultRow.Result_OID, CancellationToken.None
        ).ConfigureAwait(true);
    }

    public async Task PushAndForwardRecipeAndShadeStandardAsync()
    {
        // Sends the selected result's OID with a toastr provider for progress feedback.
        await pushAndForwardRecipeAndShadeStandardCommand.SendToFastTrackFromClassicAsync(
            new ClassicToastrProvider(), SelectedResultRow.Result_OID, CancellationToken.None
        ).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds one table from the colorimetric captions and values plus the multi-delta grid's print
    /// tables, and hands them to the export provider, which copies them to the clipboard.
    /// </summary>
    public void CopyToClipboard()
    {
        var exportProvider = new ExportProvider();

        //Colorimetric Data
        var combiShadeView = RecipeResultControl.combiShadeView;
        var printTable = new PrintTable(combiShadeView.ColorimetricDataControl.ColorimetricDataCaptions, combiShadeView.ColorimetricDataControl.ColorimetricDataValues);
        exportProvider.ColorimetricDataTable = printTable;

        //Delta Data
        exportProvider.DeltaDataTables = combiShadeView.MultiDeltaGridControl.PrintTables;

        //Copy
        exportProvider.CopyToClipboard(this);
    }

    /// <summary>
    /// Rewrites the first result row with the target folder, the name, a new sequential GUID and a
    /// UTC creation date. The target gets new GUIDs and TargetOID follows it. Every Result row is
    /// marked Added, the DataRowState that ADO.NET inserts as a new row, before
    /// SaveColormatchTemplate runs.
    /// </summary>
    public void SaveColormatchTemplateAs(Guid folderOid, string name)
    {
        ResultDS.ResultRow resultRow = this.Result.Result[0]!;
        resultRow.Folder_OID = folderOid;
        resultRow.Name = name;
        this.TemplateName = name;
        resultRow.Result_OID = SequentialGuidCreator.NewGuid();
        resultRow.CreationDate = DateTime.UtcNow;
        this.Target.CreateNewGuids();
        this.TargetOID = this.Target.Sample[0].Sample_OID;
        DataSetHelper.SetAllRowsToAdded(this.Result);
        this.SaveColormatchTemplate();
    }
}
