/*
 * Saves recipe calculation results together with the samples they link to, and builds a key/value
 * summary of the current recipe. SaveColormatchTemplate turns the first result row into a
 * colormatch template. SaveFirstShotRecipeAs rebuilds Result as one new row and stores fresh
 * copies of the standard, target and predicted samples. SaveResultRow updates an existing row,
 * saves its samples and the result, then deletes garbage samples. All of these read shared
 * controller state (Result, Standard, Target, PredictedRecipe, ColorantSet, the parameter objects
 * and the comment and identification editors), and each calls SaveCustomProperties once the result
 * row carries its OID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Extensions;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Collections;
using Selratia.Biz.Interfaces.Windows;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Biz.LocalSettings;
using Selratia.Spectrometer.Abstractions;
using VisualDisplay = Selratia.Biz.Datasets.VisualDisplayDS.VisualDisplayRow;
using log4net;
using ExternalRecipe.JalvoLio;
using Microsoft.ApplicationBlocks.UIProcess;
using CombinatoricsParametersBO = Selratia.Biz.Temporary.CombinatoricsParametersBO;

namespace Selratia.RecipeCalculation
{
    public partial class RecipeCalculationController : Microsoft.ApplicationBlocks.UIProcess.WinForms.ControllerBase
    {
        /// <summary>
        /// Fills the first row of Result as a mix-type colormatch template, stores the parameter
        /// objects in it compressed, saves the target as a StandardTemplate sample and passes the
        /// whole Result dataset to Template.SaveTemplates.
        /// </summary>
        public void SaveColormatchTemplate()
        {
            ResultDS.ResultRow result = Result.Result[0];
            result.ResultType = (int) RESULT_TYPE.COLORMATCH_TEMPLATE;
            result.RecipeType = (int) RECIPE_TYPE.Mix;
            CollectDataForTemplate();
            result.ModificationDate = DateTime.UtcNow;

            // A template links to no physical or predicted sample, so both references are cleared.
            result.SetPhysical_Sample_OIDNull();
            result.SetPredicted_Sample_OIDNull();
            // A template row is always stored as sequence 1.
            result.Sequence = 1;
            result.ColibriUser = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
            var recipeComment = ColorantSetSelectionControl.memoEditRecipeComment.EditValue;
            // An empty comment editor (null EditValue) is stored as an empty string rather than
            // null.
            result.Memo = recipeComment != null ? recipeComment.ToString() : "";
            result.ResultCode = ColorantSetSelectionControl.textEditIdentification.Text;
            // The standard link is cleared first and is set again below only when a standard
            // sample exists.
            result.SetStandard_Sample_OIDNull();
            // The lifted comparison null > 0 is false, so standardOid is null both when Standard
            // is null and when it has no sample rows.
            Guid? standardOid = Standard?.Sample.Count > 0 ? Standard.Sample[0].Sample_OID : (Guid?) null;

            if (standardOid == null)
            {
                result.SetStandard_Sample_OIDNull();
            }

            else
            {
                // The standard sample is saved before its OID is written to the row, so the
                // template points at a stored sample.
                var standardBo = Standard.SelectSample_BySample_OID(standardOid.Value);
                SelratiaPersistenceManager.Instance.Save(standardBo);
                result.Standard_Sample_OID = standardOid.Value;
            }
                

            // Industry, sub-industry and colorant set are copied only when the set has
            // ingredients; otherwise the row keeps its earlier values.
            if ((ColorantSet != null) && (ColorantSet.Ingredient.Count > 0))
            {
                result.Industry_OID = ColorantSet.Industry_OID;
                result.SubIndustry_OID = ColorantSet.SubIndustry_OID;
                result.ColorantSet = ColorantSet.ColorantSet_OID;
            }

            if (Result != null)
            {
                if (CalculationParameters != null)
                {
                    // Each parameter object is written in compressed form; a null object leaves
                    // the column's previous value in place.
                    result.CalculationParameters = CalculationParameters.GetCompressedData();
                }  
                if (ExpertSystemParameters != null)
                {
                    result.ExpertSystemParameters = ExpertSystemParameters.GetCompressedData();
                } 

                if (FormulationParameters != null)
                {
                    result.FormulationParameters = FormulationParameters.GetCompressedData();
                }

                if (CombinatoricsParameters != null)
                {
                    result.CombinatoricsParameters = CombinatoricsParameters.GetCompressedData();
                }    

                // Target must have at least one sample row. Its type is changed to
                // StandardTemplate before it is saved.
                result.Target_Sample_OID = Target.Sample[0].Sample_OID;
                Target.Sample[0].SampleType = (int)SAMPLE_TYPE.StandardTemplate;          
                SelratiaPersistenceManager.Instance.Save(Target);
                var template = new BusinessLayer.Template();
                template.SaveTemplates(Result);
                // Custom properties are stored under the template row's Result_OID.
                SaveCustomProperties(result);
            }
        }

        /// <summary>
        /// Marks a sample as Standard unless it is UserDefined. For example, a UserDefined standard
        /// keeps its type, while any other type becomes Standard.
        /// </summary>
        private static void SetSampleTypeStandard(SampleDS.SampleRow sampleRow)
        {
            if (sampleRow.SampleType != (int)SAMPLE_TYPE.UserDefined)
                sampleRow.SampleType = (int)SAMPLE_TYPE.Standard;
        }

        /// <summary>
        /// Replaces Result with a single new row named after the caller, placed in folderOid. It
        /// saves standard, target and predicted samples under new OIDs, then saves the result and
        /// custom properties. Returns the Result dataset.
        /// </summary>
        public ResultBO SaveFirstShotRecipeAs(Guid folderOid, string name)
        {
            SelectedRecipeSummaryRow.Name = name;
            // The title gets the suffix " (1)", matching the sequence 1 given to the new row. For
            // example, "Blue" becomes "Blue (1)".
            WindowTitle = name + " (1)";
            // Earlier rows are discarded so the row added below becomes Result.Result[0].
            Result.Clear();
            var recipeComment = ColorantSetSelectionControl.memoEditRecipeComment.EditValue;
            // The row's L, a, b, C and h come from TargetCorrected, not from Target.
            SampleDS.SampleRow targetColorimetricValues = TargetCorrected.Sample[0];
            var resultOid = SequentialGuidCreator.NewGuid();
            // The illuminant comes from the first light's standard illuminant. It falls back to
            // ColorimetryGlobals.ILLUMINANT when there is no light or any link in that chain is
            // null. Sample links are left empty here and filled in further down.
            Result.Result.AddResultRow(resultOid, 1, 1, name,
                recipeComment == null ? "" : recipeComment.ToString(), folderOid,
                ColorantSet.Industry_OID, ColorantSet.SubIndustry_OID,
                ColorantSet.ColorantSet_OID, (CalculationParameters.GetLights().FirstOrDefault()?.GetStdIlluminantObserver()?.Illuminant?.Illuminant) ?? ColorimetryGlobals.ILLUMINANT, Guid.Empty,
                Guid.Empty, Guid.Empty, Guid.Empty, 0,
                "", "", "", "", "", "",
                DateTime.UtcNow, DateTime.UtcNow,
                ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(),
                targetColorimetricValues.L,
                targetColorimetricValues.a, targetColorimetricValues.b, targetColorimetricValues.C,
                targetColorimetricValues.h,
                0, targetColorimetricValues.ColorPreview, false, false, false, 0, 0, "",
                "", "", 0, 0, "", 0, Guid.Empty, 0, ColorantSet.ColorantSet[0].Name,
                ColorantSetSelectionControl.textEditIdentification.Text, 0, 0, 0, 0, 0, "", 0,
                true,
                (int) RECIPE_TYPE.Mix);

            // This runs after the row was created, so the row's ResultCode holds the
            // identification text as it was read before this call.
            ColorantSetSelectionControl.CreateResultCodeAndWriteToEditIdField();
            ResultDS.ResultRow result = Result.Result[0];
            // A first-shot recipe has no measured physical sample yet.
            result.SetPhysical_Sample_OIDNull();

            if (ColormatchTemplate != null)
            {
                result.TemplateData = ColormatchTemplate.GetCompressedData();
            }

            if (CalculationParameters != null)
            {
                result.CalculationParameters = CalculationParameters.GetCompressedData();
            }

            if (ExpertSystemParameters != null)
            {
                result.ExpertSystemParameters = ExpertSystemParameters.GetCompressedData();
            }

            if (FormulationParameters != null)
            {
                result.FormulationParameters = FormulationParameters.GetCompressedData();
            }

            // Combinatorics parameters are taken from the selected summary row's XML, not from the
            // CombinatoricsParameters property used by the other save paths.
            var combinatoricsParams =
                CombinatoricsParametersBO.CreateFromXMLString(
                    SelectedRecipeSummaryRow.CombinatoricsParametersXML);
            result.CombinatoricsParameters = combinatoricsParams.GetCompressedData();

            Log?.Debug("Saving Standard");
            // Each sample's OID is read only after CreateNewGuids, so the result row links to the
            // regenerated ids of the copies being saved.
            Standard.CreateNewGuids();
            result.Standard_Sample_OID = Standard.Sample[0].Sample_OID;
            SetSampleTypeStandard(Standard.Sample[0]);

            // The XML dump is built only when debug logging is on, so serialisation costs nothing
            // otherwise.
            if (Log?.IsDebugEnabled == true)
            {
                var memoryStream = new MemoryStream();
                Standard.WriteXml(memoryStream);
                Log?.Debug(Encoding.UTF8.GetString(memoryStream.ToArray()));
            }

            Log?.Debug("Saving Target");
            Target.CreateNewGuids();
            result.Target_Sample_OID = Target.Sample[0].Sample_OID;
            Target.Sample[0].SampleType = (int)SAMPLE_TYPE.StandardTemplate;

            if (Log?.IsDebugEnabled == true)
            {
                var memoryStream = new MemoryStream();
                Target.WriteXml(memoryStream);
                Log?.Debug(Encoding.UTF8.GetString(memoryStream.ToArray()));
            }

            Log?.Debug("Saving Predicted Sample");
            PredictedRecipe.CreateNewGuids();
            result.Predicted_Sample_OID = PredictedRecipe.Sample[0].Sample_OID;
            // Lab values and the colour preview are computed before the save, so the stored
            // predicted sample carries them.
            PredictedRecipe.CalculateLabAndColorPreview(true);

            // The three samples are saved in one call, before the result row that references them.
            SelratiaPersistenceManager.Instance.Save(new SampleBO[] { Standard, Target, PredictedRecipe });
            if (Log?.IsDebugEnabled == true)
            {
                var memoryStream = new MemoryStream();
                PredictedRecipe.WriteXml(memoryStream);
                Log?.Debug(Encoding.UTF8.GetString(memoryStream.ToArray()));
            }
            Log?.Debug("Saving Result");
            SelratiaPersistenceManager.Instance.Save(Result);
            if (Log?.IsDebugEnabled == true)
            {
                var memoryStream = new MemoryStream();
                Result.WriteXml(memoryStream);
                Log?.Debug(Encoding.UTF8.GetString(memoryStream.ToArray()));
            }
            // Custom properties are saved only after the result row itself has been stored.
            SaveCustomProperties(result);

            // The summary row records that it was saved and under which result OID. The correction
            // button is enabled because a stored recipe now exists.
            SelectedRecipeSummaryRow.Saved = true;
            SelectedRecipeSummaryRow.SavedRecipeResultOID = result.Result_OID;
            RecipeResultControl.buttonCorrectNewRecipe.Enabled = true;
            OpenFoldersKeeper.Instance.SetLastSelectedItem(result.Folder_OID, result.Result_OID);
            // For the inks industry the formulation is recalculated after the save.
            if (ColorantSet.Industry_OID == INDUSTRY_GUID.INKS)
            {
                CalculateFormulation();
            }
            return Result;
        }

        /// <summary>
        /// True in both template wizard modes, whether a template is being created or edited.
        /// </summary>
        public bool IsTemplate => RecipeWizardMode == RECIPE_WIZARD_MODE.EDIT_TEMPLATE ||
                                  RecipeWizardMode == RECIPE_WIZARD_MODE.NEW_TEMPLATE;

        /// <summary>
        /// Loads the "Result" custom properties of resultOid and adds any missing ones through
        /// CreateMissingProperties(Guid.Empty) before replacing CustomProperties.
        /// </summary>
        private void LoadCustomProperties(Guid resultOid)
        {
            PropertiesBO customProperties = PropertiesBO.LoadPropertiesFromDatabase("Result", resultOid);
            customProperties.CreateMissingProperties(Guid.Empty);
            CustomProperties = customProperties;
        }

        /// <summary>
        /// Generates a colour number when a colorant set row exists and collects the control's
        /// data. It then stores CustomProperties under resultRow's OID. Nothing is written when
        /// CustomProperties is null or has no property set rows.
        /// </summary>
        internal void SaveCustomProperties(ResultDS.ResultRow resultRow)
        {
            Guid resultOid = resultRow.Result_OID;
            if (ColorantSet != null && ColorantSet.ColorantSet.Count > 0)
            {
                ColorNumberGenerator.GenerateColorNumber(resultRow, CustomProperties, ColorantSet.ColorantSet[0]);
            }

            CustomPropertiesControl.CollectData();
            if (CustomProperties != null && CustomProperties.PropertySet.DataTable.Count > 0)
            {
                // When the properties belong to another record (for example, values loaded from a
                // different result), they are stored as a copy: new rows with new Property_OIDs,
                // so the source record's rows are left untouched.
                if (CustomProperties.PropertySet.ListOfInstances[0].DataRow.Record_OID != resultOid)
                {
                    PropertiesDS newDataSet = (PropertiesDS) CustomProperties.DataSet.Copy();
                    // DataRow.SetAdded only accepts rows in the Unchanged state, so the copy's
                    // pending changes are accepted first. Each row is then re-marked as Added to
                    // be inserted.
                    newDataSet.AcceptChanges();
                    foreach (PropertiesDS.PropertyRow row in newDataSet.Property.Rows)
                    {
                        row.SetAdded();
                        row.Property_OID = SequentialGuidCreator.NewGuid();
                        row.Record_OID = resultOid;
                        row.Record_Sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;
                    }

                    using (var ccc = new CustomPropertiesDO())
                    {
                        ccc.SaveProperty(newDataSet);
                    }
                }

                else
                {
                    // The properties already belong to this result, so the existing rows are
                    // re-pointed and saved in place.
                    foreach (PropertiesDS.PropertyRow row in CustomProperties.DataSet.Property.Rows)
                    {
                        row.Record_OID = resultOid;
                        row.Record_Sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;
                    }

                    using (var ccc = new CustomPropertiesDO())
                    {
                        ccc.SaveProperty(CustomProperties.DataSet);
                    }
                }
            }
        }

        /// <summary>
        /// Updates an existing result row from the editors, the colorant set and the corrected
        /// target. It then saves the samples, Result, custom properties and garbage deletions in
        /// that order, and marks the recipe as unchanged. A null row is only logged.
        /// </summary>
        public void SaveResultRow(ResultDS.ResultRow resultRow)
        {
            if (resultRow == null)
            {
                Log?.Info("SaveResultRow null!");
                return;
            }
            Log?.InfoFormat("SaveResultRow {0} {1} ", resultRow.Result_OID, 
                resultRow.Sequence);
            // Called before TargetCorrected is read below.
            CollectLabChOffsetAndCorrection(Target);
            var recipeComment = ColorantSetSelectionControl.memoEditRecipeComment.EditValue;
            resultRow.Memo = recipeComment == null ? "" : recipeComment.ToString();
            resultRow.ResultCode = ColorantSetSelectionControl.textEditIdentification.Text;
            resultRow.Industry_OID = ColorantSet.Industry_OID;
            resultRow.SubIndustry_OID = ColorantSet.SubIndustry_OID;
            resultRow.ColorantSet = ColorantSet.ColorantSet_OID;
            resultRow.ModificationDate = DateTime.UtcNow;
            resultRow.ColibriUser = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
            SampleDS.SampleRow targetColorimetricValues = TargetCorrected.Sample[0];
            resultRow.L = targetColorimetricValues.L;
            resultRow.a = targetColorimetricValues.a;
            resultRow.b = targetColorimetricValues.b;
            resultRow.C = targetColorimetricValues.C;
            resultRow.h = targetColorimetricValues.h;
            // The recipe type comes from the selection control, not a fixed Mix as in the other
            // save paths.
            resultRow.RecipeType = (int) CustomPropertiesControl.recipeTypeSelectionControl.RecipeType;

            if (ColormatchTemplate != null)
            {
                Log?.Debug("SaveResultRow add ColormatchTemplate");
                // Template data is written to the first row of Result rather than to resultRow;
                // the two coincide only when resultRow is that first row.
                Result.Result[0].TemplateData = ColormatchTemplate.GetCompressedData();
            }

            if (CalculationParameters != null)
            {
                Log?.Debug("SaveResultRow add CalculationParameters");
                resultRow.CalculationParameters = CalculationParameters.GetCompressedData();
            }

            if (ExpertSystemParameters != null)
            {
                Log?.Debug("SaveResultRow add ExpertSystemParameters");
                resultRow.ExpertSystemParameters = ExpertSystemParameters.GetCompressedData();
            }

            if (FormulationParameters != null)
            {
                Log?.Debug("SaveResultRow add FormulationParameters");
                resultRow.FormulationParameters = FormulationParameters.GetCompressedData();
            }

            if (CombinatoricsParameters != null)
            {
                Log?.Debug("SaveResultRow add CombinatoricsParameters");
                resultRow.CombinatoricsParameters = CombinatoricsParameters.GetCompressedData();
            }

            IList<SampleBO> samples = new List<SampleBO>();

            // A missing or deleted standard ends the method here. Fields already set on resultRow
            // stay changed, but no sample, result, custom property or garbage deletion is saved.
            if ((Standard.Sample.Count == 0) || (Standard.Sample[0].RowState == DataRowState.Deleted))
            {
                Log?.Warn("SaveResultRow Standard.Sample.Count == 0");
                return;
            }

            resultRow.Standard_Sample_OID = Standard.Sample[0].Sample_OID;
            Log?.Debug($"SaveResultRow Standard {resultRow.Standard_Sample_OID}");
            samples.Add(Standard);

            // When target and standard share an OID, the target gets new guids so that two
            // separate samples are saved.
            if (Standard.Sample[0].Sample_OID == Target.Sample[0].Sample_OID)
                Target.CreateNewGuids();

            resultRow.Target_Sample_OID = Target.Sample[0].Sample_OID;
            TargetOID = resultRow.Target_Sample_OID;
            Target.Sample[0].SampleType = (int)SAMPLE_TYPE.StandardTemplate;
            Log?.DebugFormat("SaveResultRow target {0}", resultRow.Target_Sample_OID);
            samples.Add(Target);

            if (PredictedRecipe.Sample.Count > 0 &&
                (PredictedRecipe.Sample[0].RowState != DataRowState.Deleted))
            {
                resultRow.Predicted_Sample_OID = PredictedRecipe.Sample[0].Sample_OID;
                PredictedRecipe.CalculateLabAndColorPreview(true);
                Log?.DebugFormat("SaveResultRow predicted {0}", resultRow.Predicted_Sample_OID);
                samples.Add(PredictedRecipe);
            }
            
            // A live physical sample overwrites the target's L, a, b, C and h written above, so
            // the row shows the measured colour.
            if (PhysicalSample.Sample.Count > 0 &&
                (PhysicalSample.Sample[0].RowState != DataRowState.Deleted))
            {
                SampleDS.SampleRow physicalSampleRow = PhysicalSample.Sample[0];
                resultRow.L = physicalSampleRow.L;
                resultRow.a = physicalSampleRow.a;
                resultRow.b = physicalSampleRow.b;
                resultRow.C = physicalSampleRow.C;
                resultRow.h = physicalSampleRow.h;
                resultRow.Physical_Sample_OID = physicalSampleRow.Sample_OID;
                Log?.DebugFormat("SaveResultRow Physical {0}", resultRow.Physical_Sample_OID);
                samples.Add(PhysicalSample);
            }

            else if (WorkingPhysicalSample.Sample.Count == 0)
            {
                resultRow.SetPhysical_Sample_OIDNull();
            }

            Log?.Debug("SaveResultRow Save all samples and delete garbage together");
            if (samples != null)
            {
                Log?.DebugFormat("SaveResultRow Save all samples and delete garbage together: {0}", samples.Count);
            }
            // Standard and target, plus the predicted and physical samples when present and not
            // deleted, are saved in one call.
            GetColibriPersistenceManager().Save(samples);

            // Fresh SampleBO copies of the saved samples are added to the sample cache, using the
            // same presence checks as above.
            if (PhysicalSample.Sample.Count > 0 &&
                (PhysicalSample.Sample[0].RowState != DataRowState.Deleted))
            {
                AddToSampleCache(new SampleBO(PhysicalSample));
            }

            if (PredictedRecipe.Sample.Count > 0 &&
                (PredictedRecipe.Sample[0].RowState != DataRowState.Deleted))
            {
                AddToSampleCache(new SampleBO(PredictedRecipe));
            }

            AddToSampleCache(new SampleBO(Standard));

            AddToSampleCache(new SampleBO(Target));

            if (Log?.IsDebugEnabled == true)
            {
                var memoryStream = new MemoryStream();
                Result.WriteXml(memoryStream);
                Log?.Debug(Encoding.UTF8.GetString(memoryStream.ToArray()));
            }
            if ((Result != null) && (Result.Result != null))
            {
                Log?.DebugFormat("SaveResultRow Results.SaveResults(Result) {0} {1}", Result.Result.Count, resultRow.Result_OID);
            }
            else
            {
                Log?.DebugFormat("?! SaveResultRow Results.SaveResults(Result) nulls?! {0}", resultRow.Result_OID);
            }
            // Result is saved after the samples its row references.
            GetColibriPersistenceManager().Save(Result);

            Log?.DebugFormat("SaveResultRow SaveCustomProperties {0}", resultRow.Result_OID);
            SaveCustomProperties(resultRow);

            // This try guards only the log output; the deletion below runs whether or not logging
            // throws.
            try
            {
                if ((GarbageSamples != null) && (GarbageSamples.Sample != null))
                {
                    Log?.DebugFormat("SaveResultRow GarbageSamples.Delete: {0}", GarbageSamples.Sample.Count);
                }
            }
            catch (Exception ex)
            {
                Log?.WarnFormat("SaveResultRow exception from log output: {0} - not that bad...", ex.Message);
            }

            // Delete marks the garbage samples, and the following Save stores the deletions. Ticks
            // are 100 ns each, so a 250,000-tick difference is logged as 25 ms.
            GarbageSamples.Delete();
            Log?.Debug("SaveResultRow Samples.SaveSamples(GarbageSamples)");
            var start = DateTime.UtcNow.Ticks;
            GetColibriPersistenceManager().Save(GarbageSamples);
            long end = DateTime.UtcNow.Ticks;
            TimeSpan timeSpanResult = new TimeSpan(end - start);
            Log?.DebugFormat("SaveResultRow Samples.SaveSamples(GarbageSamples) TimeFor Save/Delete: {0} ms", timeSpanResult.TotalMilliseconds);
            // Called only after every save above has completed.
            RememberRecipeAsUnchanged();

            // For inks the physical sample is updated from the row and the formulation is
            // recalculated.
            if (ColorantSet.Industry_OID == INDUSTRY_GUID.INKS)
            {
                Log?.Debug("SaveResultRow INKS -> UpdatePhysicalSample & CalculateFormulation");
                UpdatePhysicalSample(resultRow);
                CalculateFormulation();
            }

            Log?.Debug("SaveResultRow done -> Fire change event!");
            // Assigning PredictedRecipe to itself runs its setter again; the preceding log line
            // marks this as the change notification.
            PredictedRecipe = PredictedRecipe;
        }

        /// <summary>
        /// Builds a key, label and value list describing the current recipe. Any exception is
        /// logged, and the entries gathered up to that point are still returned.
        /// </summary>
        public KeyValuePairs RecipeInfo
        {
            get
            {
                var recipeInfo = new KeyValuePairs();
                try
                {
                    if (Standard.Sample.Count > 0)
                    {
                        recipeInfo.Put("STANDARD", CustomizedLiterals.Standard, Standard.Sample[0].Name);
                    }

                    if (Backing.Sample.Count > 0)
                    {
                        recipeInfo.Put("SUBSTRATE", Literals.GetLiteral("SUBSTRATE"), Backing.Sample[0].Name);
                    }

                    if (SelectedResultRow != null)
                    {
                        recipeInfo.Put("DATE", Literals.GetLiteral("DATE"), SelectedResultRow.ModificationDate.ToLocalTime());
                    }

                    // The first calculation parameters row supplies the volumetric flag and the
                    // digit counts used for formatting.
                    var calculationParameters = CalculationParameters.CalculationParameters[0];

                    // Cost entries appear only for users with the ShowCost permission and when a
                    // predicted sample exists.
                    if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal
                            .HasColibriPermission(Permission.ShowCost) &&
                        PredictedRecipe.Sample.Count > 0)
                    {
                        try
                        {
                            // The call with true gives the production cost and the call with false
                            // the price. The normalized cost is derived from the production cost.
                            double cost = Formulation.CalculateCost(ColorantSet, FormulationParameters,
                                PredictedRecipe, true, calculationParameters.Volumetric);
                            double price = Formulation.CalculateCost(ColorantSet, FormulationParameters,
                                PredictedRecipe, false, calculationParameters.Volumetric);
                            double normalizedCost =
                                Formulation.CalculateNormalizedFormulationCost(cost, FormulationParameters,
                                    PredictedRecipe);
                            // Price uses the concentration digit count and the costs use the
                            // formulation digit count. For example, with 2 digits the format "n2"
                            // renders 1234.5 as "1,234.50" in an English culture.
                            recipeInfo.Put("PRICE", Literals.GetLiteral("PRICE"),
                                price.ToString("n" + calculationParameters.NoDigitsConcentration));
                            recipeInfo.Put("PRODUCTION_COST", Literals.GetLiteral("PRODUCTION_COST"),
                                cost.ToString("n" + calculationParameters.NoDigitsFormulation));
                            recipeInfo.Put("PRODUCTION_COST_NORMALIZED", Literals.GetLiteral("PRODUCTION_COST_NORMALIZED"),
                                normalizedCost.ToString("n" + calculationParameters.NoDigitsFormulation));
                        }
                        catch (Exception ex)
                        {
                            // A cost failure is logged at debug level only and does not stop the
                            // remaining entries.
                            Log?.Debug(ex);
                        }
                    }

                    // Illuminant and observer are taken from the first Light row.
                    recipeInfo.Put("ILLUMINANT", Literals.GetLiteral("ILLUMINANT"),
                        CalculationParameters.Light[0].Illuminant);
                    recipeInfo.Put("OBSERVER", Literals.GetLiteral("OBSERVER"),
                        CalculationParameters.Light[0].Observer);

                    // Only the 6-flux and 16-flux models add a calculation model entry; any other
                    // model adds none.
                    if (calculationParameters.ScientificEngineModel == ScientificEngineModel.Flux6)
                    {
                        recipeInfo.Put("CALCULATION_MODEL", Literals.GetLiteral("CALCULATION_MODEL"), "6 Flux");
                    }
                    else if (calculationParameters.ScientificEngineModel == ScientificEngineModel.Flux16)
                    {
                        recipeInfo.Put("CALCULATION_MODEL", Literals.GetLiteral("CALCULATION_MODEL"), "16 Flux");
                    }

                    // Origin info is refreshed before it is read, and the localized literal serves
                    // as both key and label.
                    if (Target.SpectrumConditions.Count > 0)
                    {
                        Target.UpdateOriginInfo();
                        recipeInfo.Put(Literals["SPECTRUM_CONDITIONS"], Literals["SPECTRUM_CONDITIONS"],
                            Target.SpectrumConditions[0].OriginInfo);
                    }

                    // Entries from the predicted recipe's first sample are merged in last.
                    if (PredictedRecipe != null && PredictedRecipe.Sample.Count > 0)
                    {
                        KeyValuePairs recipeSampleInfo = SampleBO.GetFirstSampleRecipeInfo(PredictedRecipe);
                        recipeInfo.Merge(recipeSampleInfo);
                    }
                }
                catch (Exception ex)
                {
                    Log?.Error(ex.Message, ex);
                }
                return recipeInfo;
            }
        }

        /// <summary>
        /// Wraps CustomProperties in a container and returns its labels and display values, called
        /// with null and true.
        /// </summary>
        private KeyValuePairs GetRecipeCustomProperties()
        {
            var customPropertyContainer = new CustomPropertyContainerImpl(CustomProperties);
            return customPropertyContainer.GetLabelsAndDisplayValues(null, true);
        }
    }
}
