/*
 * Imports recipes read by IfrxRecipeReader from SourceFile and stores each one as a result linked
 * to three new samples: a standard, a target and a predicted sample. Import_DoWork drives the run.
 * GetSample supplies a blank sample dataset with one row in each table, which the loop fills from
 * the reader. GetColorantSet loads the template's colorant set and indexes its ingredients by
 * product code for the recipe lines. The first template result row supplies the target backing,
 * the colorant set and the parameter and report settings copied into every new result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Data.Sample;
using Selratia.Data.ColorantSet;
using Selratia.BusinessLayer;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.IfrxConverter
{
    public class IfrxRecipeImport : ImportBase
    {
        /// <summary>
        /// Captured once, when the importer is constructed, so every blank sample, spectrum and
        /// result written by one instance starts with the same creation, update, prediction and
        /// measurement time.
        /// </summary>
        private readonly DateTime now = DateTime.UtcNow;
        private string sourceFile;
        /// <summary>
        /// Path handed to IfrxRecipeReader. The attribute keeps the Windows Forms designer from
        /// serializing it, so it has to be set in code before the background work runs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SourceFile
        {
            get { return sourceFile; }
            set { sourceFile = value; }
        }

        private string targetFolderName;
        /// <summary>
        /// Slash-separated folder path for the results, for example "Imports/Paint", which becomes
        /// the segments "Imports" and "Paint". A null value fails at the Split call, after the
        /// reader has already been constructed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TargetFolderName
        {
            get { return targetFolderName; }
            set { targetFolderName = value; }
        }

        /// <summary>
        /// Folder resolved from TargetFolderName; its OID becomes the folder of every result row.
        /// </summary>
        private IFolder rootFolder;
        /// <summary>
        /// Target sample of the template result. Only its Backing_Sample_OID is used, and it is
        /// copied to each new target and predicted sample.
        /// </summary>
        private SampleBO templateTarget;
        private ColorantSetBO colorantSetBo;
        /// <summary>
        /// Product code to IngredientRow lookup filled by GetColorantSet. Ingredients without a
        /// product code are left out, so they can never be matched.
        /// </summary>
        private Hashtable ingredients;

        /// <summary>
        /// Runs the whole import as the worker's DoWork handler. The folder path, template sample
        /// and colorant set are loaded before any recipe, because every saved sample and result
        /// uses them. Each recipe is saved on its own, so a failure while saving recipe N leaves
        /// the recipes before N stored.
        /// </summary>
        protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
        {
            ProgressInfo(literals.GetLiteral("READING_SOURCE_FILE") + "…", true, false);

            IfrxRecipeReader reader = new IfrxRecipeReader(sourceFile);

            ProgressInfo("", true, false);
            ProgressInfo(literals.GetLiteral("FOLDER_CREATE_ALLOWED") + "…", true, false);

            List<string> path = new List<string>();
            // Empty segments are kept, so a leading, trailing or doubled slash puts an empty name
            // into the path passed to CreatePath.
            foreach (string s in this.TargetFolderName.Split("/".ToCharArray()))
                path.Add(s);

            rootFolder = ColibriBusinessObjectFactory.CreatePath(FolderType.Result, path);

            ProgressInfo(literals.GetLiteral("DONE"), true, false);
            ProgressInfo("", true, false);
            ProgressInfo(literals.GetLiteral("SAVE_RECIPE"), true, false);

            // Only the first template row is used; an empty Result table makes this indexer throw
            // IndexOutOfRangeException before anything is saved.
            ResultDS.ResultRow newResultRow = TemplateDS.Result[0];

            templateTarget = new SampleBO(Selratia.BusinessLayer.Samples.GetSample(newResultRow.Target_Sample_OID));

            // Must run before the loops: it fills the ingredient lookup they check, and it sets
            // ColorantSetOID and ColorantSetName, which every result row stores.
            GetColorantSet(newResultRow.ColorantSet);

            // Every ingredient name is checked before any recipe is saved, so an unknown name
            // stops the import without leaving earlier recipes behind.
            for (int nRecipeIndex = 0; nRecipeIndex < reader.RecipeCount; nRecipeIndex++)
            {
                // RecipeIndex selects the recipe whose IngredientCount and ingredient names the
                // inner loop reads, so it is set before that recipe's names are checked.
                reader.RecipeIndex = nRecipeIndex;
                for (int nIngredientIndex = 0; nIngredientIndex < reader.IngredientCount; nIngredientIndex++)
                    if (!(ingredients[reader.GetIngredientName(nIngredientIndex)] is ColorantSetDS.IngredientRow))
                        throw new KeyNotFoundException("Unknown ingredient: " + reader.GetIngredientName(nIngredientIndex));
            }

            for (int nRecipeIndex = 0; nRecipeIndex < reader.RecipeCount; nRecipeIndex++)
            {
                // Selecting the recipe first makes the Standard_, PredictedSample_ and Recipe_
                // properties read below refer to this recipe.
                reader.RecipeIndex = nRecipeIndex;

                // GetSample adds exactly one row to each table, and the [0] indexing below relies
                // on that. FirstValue, Step and ValuesCount start null until these assignments
                // fill them.
                SampleBO sampleBoStandard = new SampleBO(GetSample(SAMPLE_TYPE.Standard));

                sampleBoStandard.Sample[0].Name = reader.Standard_Name;
                sampleBoStandard.Sample[0].Memo = reader.Standard_Memo;
                sampleBoStandard.Sample[0].CreationDate = reader.Standard_CreationDate;

                sampleBoStandard.SpectrumConditions[0].Geometry = reader.Standard_Geometry;
                sampleBoStandard.SpectrumConditions[0].FirstValue = reader.Standard_FirstValue;
                sampleBoStandard.SpectrumConditions[0].Step = reader.Standard_Step;
                sampleBoStandard.SpectrumConditions[0].ValuesCount = reader.Standard_ValueCount;
                // Replaces the current user that GetSample stored in Sample_Spectrum. The
                // predicted sample keeps that current user.
                sampleBoStandard.Sample_Spectrum[0].ColibriUser = reader.Standard_Owner;

                sampleBoStandard.Spectrum[0].YData = reader.Standard_Spectrum;

                

                // Only the type, thickness and backing of the target are set here. Everything else
                // it holds comes from constructing it over sampleBoStandard, after which
                // CreateNewGuids is called.
                SampleBO sampleBoTarget = new SampleBO(sampleBoStandard);

                sampleBoTarget.CreateNewGuids();

                sampleBoTarget.Sample[0].SampleType = (int)SAMPLE_TYPE.Target;
                sampleBoTarget.Sample[0].Thickness = reader.Thickness;
                sampleBoTarget.Sample[0].Backing_Sample_OID = templateTarget.Sample[0].Backing_Sample_OID;

                // The predicted sample starts from a fresh blank dataset rather than the standard,
                // so its conditions and spectra come only from the PredictedSample_ values set
                // below.
                SampleBO sampleBoPredicted = new SampleBO(GetSample(SAMPLE_TYPE.PredictedTarget));

                sampleBoPredicted.Sample[0].Name = reader.PredictedSample_Name;
                sampleBoPredicted.Sample[0].Memo = reader.PredictedSample_Memo;
                sampleBoPredicted.Sample[0].CreationDate = reader.PredictedSample_CreationDate;
                sampleBoPredicted.Sample[0].Backing_Sample_OID = templateTarget.Sample[0].Backing_Sample_OID;

                sampleBoPredicted.SpectrumConditions[0].Geometry = reader.PredictedSample_Geometry;
                sampleBoPredicted.SpectrumConditions[0].FirstValue = reader.PredictedSample_FirstValue;
                sampleBoPredicted.SpectrumConditions[0].Step = reader.PredictedSample_Step;
                sampleBoPredicted.SpectrumConditions[0].ValuesCount = reader.PredictedSample_ValueCount;

                // Both spectra of the prediction go on the one spectrum row: the over-white values
                // in YData and the over-black values in XData.
                sampleBoPredicted.Spectrum[0].YData = reader.PredictedSample_SpectrumOverWhite;
                sampleBoPredicted.Spectrum[0].XData = reader.PredictedSample_SpectrumOverBlack;

                // Ingredients are matched by product code against the colorant set. Unknown
                // names were rejected before the first recipe was saved.
                for (int nIngredientIndex = 0; nIngredientIndex < reader.IngredientCount; nIngredientIndex++)
                {
                    ColorantSetDS.IngredientRow ingredientRow = null;
                    object obj = ingredients[reader.GetIngredientName(nIngredientIndex)];

                    if (obj is ColorantSetDS.IngredientRow)
                        ingredientRow = (ColorantSetDS.IngredientRow)obj;

                    // Each recipe line takes its amount and its two ink concentrations from the
                    // reader. Its OID, type, name, BindConc, Conc, Density, price, colour index,
                    // display colour, group and product code come from the colorant set row. A
                    // null price, colour index, group or product code becomes 0, "", 0 or "".
                    // Lines are added to the predicted sample only.
                    sampleBoPredicted.SolidRecipe.AddSolidRecipeRow(
                        sampleBoPredicted.Sample[0],
                        (int)SOLIDRECIPE_TYPE.Ingredients,
                        ingredientRow.Ingredient_OID,
                        ingredientRow.IngredientType,
                        ingredientRow.Name,
                        reader.GetIngredientConcentration(nIngredientIndex), 
                        0d, 
                        0d, 
                        "", 
                        -1,
                        ingredientRow.BindConc, 
                        ingredientRow.Conc, 
                        ingredientRow.Density, 
                        "", 
                        0d, 
                        0d, 
                        0d, 
                        0, 
                        0d, 
                        0d,
                        reader.GetIngredientHeavyInkConcentration(nIngredientIndex), 
                        reader.GetIngredientPastInkConcentration(nIngredientIndex), 
                        false, 
                        ingredientRow.IsPriceNull() ? 0.0M : ingredientRow.Price,
                        ingredientRow.IsColorIndexNull() ? "" : ingredientRow.ColorIndex, 
                        ingredientRow.DisplayColorOverWhiteBlack,
                        ingredientRow.IsColorGroupNull() ? 0 : ingredientRow.ColorGroup, 
                        1d,
                        ingredientRow.IsProductCodeNull() ? "" : ingredientRow.ProductCode, 
                        0d, 100d, 0d, "", "");
                }

                // Lab values and colour previews must be computed before the result row is built,
                // because that row copies the predicted sample's L, a, b, C, h and both previews.
                sampleBoStandard.CalculateLabAndColorPreview(true);
                sampleBoTarget.CalculateLabAndColorPreview(true);
                sampleBoPredicted.CalculateLabAndColorPreview(true);

                // The three samples are saved with one call each, all before the result whose row
                // refers to their Sample_OIDs. If a later save throws, the samples already saved
                // for this recipe stay stored.
                Selratia.BusinessLayer.Samples.SaveSamples(new[] { sampleBoStandard });
                Selratia.BusinessLayer.Samples.SaveSamples(new[] { sampleBoTarget });
                Selratia.BusinessLayer.Samples.SaveSamples(new[] { sampleBoPredicted });

                // A fresh ResultDS per recipe holds only the row added next, which is why
                // Result[0] below addresses that row.
                ResultDS resultDs = new ResultDS();
                    
                // The result links the folder, the colorant set and the three sample OIDs, and
                // uses fixed industry and sub-industry constants. It copies the template's
                // parameter and report settings, takes name, memo, creation date and owner from
                // the recipe, and uses now as the update time.
                resultDs.Result.AddResultRow(SequentialGuidCreator.NewGuid(), // ResultRow.Result_OID
                                             1, // ResultRow.Version
                                             1, // ResultRow.Type
                                             reader.Recipe_Name, 
                                             reader.Recipe_Memo, 
                                             rootFolder.OID,
                                             INDUSTRY_GUID.PAINTS_COATINGS, 
                                             SUB_INDUSTRY_GUID.DECORATIVE_TRADE_SALES,
                                             ColorantSetOID, 
                                             ColorimetryGlobals.ILLUMINANT, 
                                             sampleBoStandard.Sample[0].Sample_OID,
                                             sampleBoTarget.Sample[0].Sample_OID, 
                                             sampleBoPredicted.Sample[0].Sample_OID, 
                                             System.Guid.Empty, //ResultRow.Industry_OID,
                                             (int)SampleLifeCycleStatusEnum.Approved, //ResultRow.ResultRecordType
                    newResultRow.TemplateData,
                    newResultRow.CombinatoricsParameters, 
                    newResultRow.FormulationParameters, 
                    newResultRow.CalculationParameters, 
                    newResultRow.ExpertSystemParameters, 
                    newResultRow.ReportSettings, 
                    reader.Recipe_CreationDate, now, 
                    reader.Recipe_Owner, //ResultRow.ColibriUser
                    sampleBoPredicted.Sample[0].L, 
                    sampleBoPredicted.Sample[0].a, 
                    sampleBoPredicted.Sample[0].b, 
                    sampleBoPredicted.Sample[0].C, 
                    sampleBoPredicted.Sample[0].h, 0d,
                    sampleBoPredicted.Sample[0].ColorPreview, 
                    true, true, false, 0d, 0d, 
                    sampleBoTarget.Sample[0].ColorPreview, "",
                    sampleBoPredicted.Sample[0].ColorPreview, 0d, 0d, "", 0, Guid.Empty, 0d, ColorantSetName, "", 0d, 0d, 0d, 0d, 0d, "", 0, true, (int)COLORIMETRIC_MATCH_TYPE.PredictColor);
                // The result has no physical sample, so that reference is cleared to null.
                resultDs.Result[0].SetPhysical_Sample_OIDNull();
                Selratia.BusinessLayer.Results.SaveResults(resultDs);
            }
        }

        /// <summary>
        /// Builds a one-sample dataset as a linked chain of rows, each with its own sequential
        /// GUID. A Sample_Spectrum row points at the sample row, and a spectrum row points at both
        /// the conditions row and the Sample_Spectrum row. Names, spectra and the spectral range
        /// start empty or null for the caller to fill.
        /// </summary>
        private SampleDS GetSample(SAMPLE_TYPE sampleType)
        {
            SampleDS sampleDs = new SampleDS();

            SampleDS.SampleRow sampleRow = sampleDs.Sample.AddSampleRow(
                SequentialGuidCreator.NewGuid(), // SampleRow.Sample_OID
                (int) sampleType, // SampleRow.SampleType
                System.Guid.Empty, // SampleRow.Whitebase_SampleOID
                System.Guid.Empty, // SampleRow.Fulltone_Sample_OID
                "", // SampleRow.Name
                "", // SampleRow.Memo
                0d, 0d, 0d, 0d, 0d, // SampleRow.L, a, b, C, h
                (int) COLORANT_TYPE.PasteInk, //SampleRow.ColorantType
                0, // SampleRow.TinctoStrength
                0d, // SampleRow.Thickness
                0d, // SampleRow.Reflectance
                0d, // SampleRow.Haze
                0d, // SampleRow.ExtinctionCoefficient
                0d,
                now, // SampleRow.CreationDate
                now, // SampleRow.UpdateDate
                (int) PERCEPTIBILITY_OR_ACCEPTABILITY_SPLIT.Other, // SampleRow.Acceptability_Or_Perceptibility_split
                decimal.Zero, // SampleRow.EquivalentDose
                false, //SampleRow.DoseRestrictions
                100d, //SampleRow.MaxJNDorDE
                false, //SampleRow.IsMaxJNDorDEOverruled
                100d, //SampleRow.MaxJNDorDEOverruled
                "", // SampleRow.MaxLightness
                (int) UNIT_SOURCE_TEMPERATURE.Unknown, // SampleRow.SurfaceTemperature_Unit
                now, // SampleRow.PredictionDate
                0d, // SampleRow.RelativeRisk
                0d, // SampleRow.ReuseIndication
                0d, // SampleRow.Lifetime
                "", // SampleRow.Exception
                0, // SampleRow.CorrectionType
                0, // SampleRow.CorrectionVersion
                false, // SampleRow.IsModelNotified
                "" // SampleRow.ModelVersion
                );

            // The optional links are set to null. Whitebase and Fulltone were given Guid.Empty in
            // AddSampleRow and are cleared as well, so none of them points at a sample.
            sampleRow.SetBacking_Sample_OIDNull();
            sampleRow.SetWhitebase_SampleOIDNull();
            sampleRow.SetFulltone_Sample_OIDNull();
            sampleRow.SetGrouping_Sample_OIDNull();
            sampleRow.SetMaster_Sample_OIDNull();

            SampleDS.SpectrumConditionsRow row = sampleDs.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                "",
                "",
                "",
                0,
                0,
                0,
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                0, 
                0);
            // With the instrument fields left empty, the row may yield no instrument type; the
            // fallback to UNKNOWN still gives a bandpass state to store.
            BandpassCorrectedState bandpassState = (row.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
            row.BandpassCorrectedState =  (int)bandpassState;
                
            // The range stays null here; callers set FirstValue, Step and ValuesCount from the
            // reader.
            row.SetFirstValueNull();
            row.SetStepNull();
            row.SetValuesCountNull();

            SampleDS.Sample_SpectrumRow sampleSpectrumRow = sampleDs.Sample_Spectrum.AddSample_SpectrumRow(SequentialGuidCreator.NewGuid(), // Sample_SpectrumRow.Sample_Spectrum_OID
                sampleRow,
                System.Guid.Empty, // Sample_SpectrumRow.ColorantSet_OID
                1, // Sample_SpectrumRow.MeasurementSequence
                "", // Sample_SpectrumRow.Situation
                0,// Sample_SpectrumRow.MeasurementMode
                now, // Sample_SpectrumRow.MeasuredAt
                ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(),//Sample_SpectrumRow.ColibriUser
                0d, // Sample_SpectrumRow.KASensorEs
                0d, // Sample_SpectrumRow.KASensorE45x
                0d // Sample_SpectrumRow.KASensorE45y
                );
            sampleSpectrumRow.SetSurfaceTemperatureNull();
            sampleSpectrumRow.SetUnitTemperatureNull();
            sampleSpectrumRow.SetHumidityNull();
            sampleSpectrumRow.SetSpectrum_OIDNull();

            sampleDs.Spectrum.AddSpectrumRow(SequentialGuidCreator.NewGuid(),// SpectrumRow.Spectrum_OID
                row, // SpectrumRow.SpectrumConditions_OID
                1, // SpectrumRow.AlgorithmUin
                "", // SpectrumRow.XData
                "", // SpectrumRow.YData
                "", // SpectrumRow.Tf
                "", // SpectrumRow.Tw
                "", // SpectrumRow.Rz
                "", // SpectrumRow.Qf
                1d, // SpectrumRow.EffectiveBandResolution
                sampleSpectrumRow, // SpectrumRow.Sample_Spectrum_OID
                null); // SpectrumRow.ParentRelationTestRow

            return sampleDs;
        }

        /// <summary>
        /// Loads the colorant set by OID and records that OID and the first row's name for the
        /// result rows. Ingredients are indexed by product code. Hashtable.Add throws on a repeated
        /// key, so two ingredients sharing a product code stop the import here.
        /// </summary>
        private void GetColorantSet(Guid colorantSetOid)
        {
            colorantSetBo = ColorantSets.GetColorantSetBo(colorantSetOid);
            this.ColorantSetOID = colorantSetOid;
            ColorantSetName = colorantSetBo.ColorantSet[0].Name;

            ingredients = new Hashtable();

            foreach (ColorantSetDS.IngredientRow ingredientRow in colorantSetBo.Ingredient)
                if (GetIngredientName(ingredientRow) != "")
                    ingredients.Add(GetIngredientName(ingredientRow), ingredientRow);
        }

        /// <summary>
        /// Maps a null product code to "", which is the value GetColorantSet uses to leave an
        /// ingredient out of the lookup.
        /// </summary>
        private static string GetIngredientName(ColorantSetDS.IngredientRow ingredientRow)
        {
            if (!ingredientRow.IsProductCodeNull()) return ingredientRow.ProductCode;
            else return "";
        }
    }
}
