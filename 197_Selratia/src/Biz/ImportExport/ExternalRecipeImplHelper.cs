/*
 * Turns an imported ExportRecipeDS into RecipeImpl objects in a result folder, one per Recipe row
 * and in row order. Before the loop, ingredient rows are paired with lot rows by position so that
 * ingredients carrying several lots can later find their lot number. For each recipe, existing
 * results with the same code are de-duplicated and must resolve to at most one result. A predicted
 * recipe is then created from the template and standard. Its predicted sample comes either from
 * the recipe's physical Sample rows or from its Ingredient rows, sorted by colorant set type and
 * color group; custom properties are copied last. The other public helpers validate product codes
 * and lot numbers against a colorant set, sort ingredients, resolve a folder path and pad strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data.ColorantSet;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using log4net;

namespace Selratia.Biz.ImportExport;

/// <summary>
/// Stateless helper class; the only static state is the logger shared by all methods.
/// </summary>
public static class ExternalRecipeImplHelper
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(ExternalRecipeImplHelper));

    /// <summary>
    /// Throws, aborting the whole import, on a recipe code that matches more than one distinct
    /// result, an unknown or ambiguous product code, an ingredient with no amount, or an unparsable
    /// sample spectrum. targetRecipeFolder is a '/'-separated path. When
    /// exceptionWhenPropertyTypeMissing is false, properties with no matching custom property are
    /// skipped instead of being applied.
    /// </summary>
    public static IList<RecipeImpl> GetRecipesFromExportRecipeDs(
        ExportRecipeDS exportRecipeDs,
        string targetRecipeFolder,
        bool resetSampleIdOfTarget,
        bool exceptionWhenPropertyTypeMissing = true)
    {
        Log.Info($"Start GetRecipesFromExportRecipeDs: {exportRecipeDs?.Recipe?.Count}");
        // The folder is resolved once and shared by every recipe created in this call.
        var midForFolder = GetFolderOidFromFoldername(targetRecipeFolder);
        IList<RecipeImpl> recipeImpls = new List<RecipeImpl>();
        Literals literals = Literals.Instance;

        // Collects the existing result rows found for the current recipe; it is cleared at the
        // start of each recipe iteration.
        ResultBO isResultBoExist = new ResultBO();
        // One timestamp is taken for the whole call, so every spectrum measurement row created
        // below carries the same time.
        var dateTimeNow = DateTime.UtcNow;

        // this adds the possibility to give different lot number to ingredient in production
        MDictionary<string, ExportRecipeDS.LotRow> recipeKey_lotRowDictionary = new MDictionary<string, ExportRecipeDS.LotRow>();
        // The property pattern matches only when exportRecipeDs and its Ingredient table are
        // non-null, and it captures the row count.
        if (exportRecipeDs is { Ingredient.Count: var ingrCount })
        {
            // Lot rows are paired with ingredient rows by index, and only when both tables have
            // the same number of rows; otherwise the dictionary stays empty and multi-lot
            // ingredients fall back to lot comments.
            if (ingrCount == exportRecipeDs.Lot.Count)
            {
                for (var ingrI = 0; ingrI < ingrCount; ingrI++)
                {
                    ExportRecipeDS.IngredientRow ingredientRow = exportRecipeDs.Ingredient[ingrI];
                    ExportRecipeDS.LotRow lotRow = exportRecipeDs.Lot[ingrI];
                    // An index pair is used only if both rows name the same ingredient; mismatched
                    // pairs are skipped, not reported.
                    if (ingredientRow.IngredientID == lotRow.IngredientID)
                    {
                        // The key is a plain concatenation with no separators. For example,
                        // IngredientID "P100", name "Red", Amount "2.5", no AmountWeight and Cost
                        // "1" gives "P100Red2.51". The key built in the ingredient loop further
                        // down must use exactly the same fields in the same order, or lookups
                        // miss.
                        var ingKey = ingredientRow.IngredientID
                                     + // first key has to be productcode, so that rrules can find it easily
                                     (ingredientRow.IsIngredientNameNull() ? "" : ingredientRow.IngredientName)
                                     + (ingredientRow.IsAmountNull() ? "" : ingredientRow.Amount)
                                     + (ingredientRow.IsAmountWeightNull() ? "" : ingredientRow.AmountWeight)
                                     + (ingredientRow.IsCostNull() ? "" : ingredientRow.Cost);
                        recipeKey_lotRowDictionary.Add(ingKey, lotRow);
                    }
                }
            }
        }

        foreach (ExportRecipeDS.RecipeRow recipeRow in exportRecipeDs.Recipe)
        {
            isResultBoExist.Clear();
            // Finds results whose code equals this RecipeID, so an import can detect a recipe
            // already present in the database.
            ResultDS existingResults = Results.GetResultsByResultCode(recipeRow.RecipeID);
            if (existingResults.Result.Count > 0)
            {
                Log.Info($"Results.GetResultsByResultCode {recipeRow.RecipeID} -> {existingResults.Result.Count}");
                ISet<Guid> oidGuids = new HashSet<Guid>();
                // Walks backwards so rows removed by Delete do not shift the indexes still to be
                // visited. The first row met for each Result_OID (the highest index) is kept.
                // Example: OIDs [A, B, A] keeps index 2 (A) and index 1 (B) and deletes index 0.
                for (int i = existingResults.Result.Count - 1; i >= 0; i--)
                {
                    var row = existingResults.Result[i];
                    if (oidGuids.Contains(row.Result_OID))
                    {
                        row.Delete();
                    }
                    else
                    {
                        oidGuids.Add(row.Result_OID);
                    }
                }

                // Commits the deletions so that Result.Count below counts only distinct OIDs.
                existingResults.AcceptChanges();

                // Several distinct results sharing the recipe code make the code ambiguous. The
                // error message names the second remaining result. In the [A, B, A] example, two
                // rows remain, so this throws.
                if (existingResults.Result.Count > 1)
                {
                    Log.Error($"Now we should have exactly one remaining recipe! But we have: {existingResults.Result.Count}");

                    string message = string.Format(LiteralsResx.RECIPE_ID_NOT_UNIQUE, recipeRow.RecipeID, existingResults.Result[1].Name);
                    Log.Warn("GetRecipesFromExportRecipeDs: " + message);
                    throw new ApplicationException(message);
                }

                RecipeImpl.Load(existingResults.Result[0].Result_OID);
                isResultBoExist.Merge(existingResults);
            }

            Log.Info("Get template: " + recipeRow?.TemplateID);
            // Every imported recipe is created as a new predicted recipe in the target folder,
            // with the RecipeID as its code.
            var recipeImpl
                = RecipeImpl.CreateNew(
                    recipeRow.TemplateID,
                    midForFolder,
                    recipeRow.RecipeName,
                    recipeRow.RecipeID,
                    RECIPE_TYPE.PREDICTED_RECIPE);

            Log.Info("STANDARD -- MUST HAVE: " + recipeRow?.StandardID);
            // A standard is required; the target and standard samples used below come from the
            // recipe's last sequence after this call.
            recipeImpl.AddStandard(recipeRow.StandardID);
            // When requested, the target sample's ID and code are blanked so the imported recipe
            // does not carry over the standard's identifiers.
            if (resetSampleIdOfTarget)
            {
                recipeImpl.LastRecipeSequence.TargetSample.ID = "";
                recipeImpl.LastRecipeSequence.TargetSample.SampleCode = "";
            }

            // The presence of any Sample child row selects the physical-sample path; otherwise the
            // predicted sample is built from the Ingredient rows.
            var hasPhysicalSample = recipeRow.GetSampleRows().Length > 0;
            Log.Info($"PHYSICAL SAMPLE -- OPTIONAL: {hasPhysicalSample}");

            // Holds the physical sample. In the ingredient path it is replaced by a re-keyed copy
            // of the predicted sample before use.
            var exportedBO = new SampleBO();
            // Sum of the AmountWeight or AmountVolume values of the current recipe. It stays 0
            // when every row gives Amount.
            double lastBatchAmount = 0;

            // The recipe's target sample supplies the backing sample OID, contrast and thickness
            // for each new sample row. Note the similar name targetBO declared further down for
            // the predicted sample.
            SampleDS targetBo = recipeImpl.LastRecipeSequence.TargetSample.SingleSampleDS;
            Temporary.FormulationParametersBO formulationParametersBo = recipeImpl.LastRecipeSequence.FormulationParametersBO;
            if (hasPhysicalSample)
            {
                Log.Info("hasPhysicalSample -> AddSampleRow targetBo: " + targetBo?.Sample.FirstOrDefault()?.Sample_OID);
                var sampleRowMid = AddSampleRow(recipeRow, exportedBO, targetBo);

                // Each ingredient row overwrites this flag, so after the loop it reflects only the
                // last row, and that last row decides whether solids are calculated.
                bool massNotVolumetricFormulation = true;

                // Positions are 1-based and follow the order of the Sample rows.
                int usagePosition = 1;
                foreach (ExportRecipeDS.SampleRow pRow in recipeRow.GetSampleRows())
                {
                    // Product codes are looked up across all colorant sets, not only the recipe's
                    // own set.
                    var msBo = ColorantSets.GetIngredientByProductCode(pRow.IngredientID);
                    var msIngredientI = 0;
                    // No match aborts. A single match is taken at index 0. Several matches are
                    // narrowed to the one whose first colorant set link points at the recipe's
                    // colorant set.
                    if (msBo.Ingredient.Count == 0)
                    {
                        throw new Exception(literals.GetLiteral("CANNOT_FIND_PRODUCT_CODE_INGREDIENT") + (pRow.IsIngredientNameNull() ? pRow.IngredientID : pRow.IngredientName));
                    }
                    else if (msBo.Ingredient.Count > 1)
                    {
                        msIngredientI = -1;
                        for (var msIngredientJ = 0; msIngredientJ < msBo.Ingredient.Count; msIngredientJ++)
                        {
                            // Only the first ColorantSet_Ingredient row of each candidate is
                            // compared, so an ingredient linked to several sets matches only
                            // through its first link.
                            if (msBo.Ingredient[msIngredientJ].GetColorantSet_IngredientRows()[0].ColorantSetRow.ColorantSet_OID == recipeImpl.ColorantSetBO.ColorantSet_OID)
                            {
                                msIngredientI = msIngredientJ;
                                break;
                            }
                        }

                        // -1 means none of the several candidates belonged to the recipe's
                        // colorant set.
                        if (msIngredientI == -1)
                        {
                            throw new Exception(literals.GetLiteral("PRODUCT_CODE_INGREDIENT_NOT_UNIQUE") + (pRow.IsIngredientNameNull() ? pRow.IngredientID : pRow.IngredientName));
                        }
                    }

                    ColorantSetDS.IngredientRow msIngredientRow = msBo.Ingredient[msIngredientI];
                    Guid ingredientOid = msIngredientRow.Ingredient_OID;

                    // if value is missing and inforce_rules == false, try to calculate missing value!
                    double concentration = 0;
                    double formulationConcentration = 0;
                    // we have already a value missing exceptions, 
                    // if not inForceRules == false concentration need to be calculated!
                    massNotVolumetricFormulation = !pRow.IsAmountNull();
                    // Amount takes precedence and is stored as the concentration with formulation
                    // type Solid. Otherwise AmountWeight, then AmountVolume, is stored as the
                    // formulation concentration and added to the batch amount. Each row overwrites
                    // the shared FormulationType, so the last row sets it.
                    if (massNotVolumetricFormulation)
                    {
                        // Invariant culture means "2.5" always parses with a dot as the decimal
                        // separator, whatever the machine's locale. A malformed value throws a
                        // FormatException, which propagates.
                        concentration = double.Parse(pRow.Amount, CultureInfo.InvariantCulture);
                        formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Solid;
                    }
                    else
                    {
                        if (!pRow.IsAmountWeightNull())
                        {
                            formulationConcentration = double.Parse(pRow.AmountWeight, CultureInfo.InvariantCulture);
                            formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Weight;
                        }
                        else if (!pRow.IsAmountVolumeNull())
                        {
                            formulationConcentration = double.Parse(pRow.AmountVolume, CultureInfo.InvariantCulture);
                            formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Volume;
                        }
                        else
                        {
                            throw new Exception(literals.GetLiteral("CONC_MISSING_FOR_INGREDIENT") + (pRow.IsIngredientNameNull() ? pRow.IngredientID : pRow.IngredientName));
                        }

                        // Example: two rows with AmountWeight "10" and "5.5" give lastBatchAmount
                        // 15.5 and formulation type Weight.
                        lastBatchAmount += formulationConcentration;

                        // we need to calculate concentration below
                    }

                    // Binds the row to the physical sample row. Type, bind concentration,
                    // concentration and density come from the matched colorant set ingredient.
                    // Display color, product code and batch description are passed as empty
                    // strings here, unlike in AddSolidRecipeRow.
                    exportedBO.SolidRecipe.AddSolidRecipeRow(
                        sampleRowMid,
                        usagePosition,
                        ingredientOid,
                        msIngredientRow.IngredientType,
                        pRow.IsIngredientNameNull() ? pRow.IngredientID : pRow.IngredientName,
                        concentration,
                        formulationConcentration,
                        0,
                        "",
                        -1,
                        msIngredientRow.BindConc,
                        msIngredientRow.Conc,
                        msIngredientRow.Density,
                        "",
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        false,
                        0,
                        "",
                        "",
                        0,
                        1,
                        "",
                        0,
                        100,
                        0,
                        "", "");

                    usagePosition++;
                }

                // The summed batch amount is written to both Weight and Volume, whichever
                // formulation type applies.
                formulationParametersBo.FormulationParameter[0].Weight = lastBatchAmount;
                formulationParametersBo.FormulationParameter[0].Volume = lastBatchAmount;
                exportedBO.Sample[0].BatchAmount = lastBatchAmount;
                exportedBO.Sample[0].FormulationType = formulationParametersBo.FormulationParameter[0].FormulationType;
                // The physical sample is typed Batch; the predicted sample built later is typed
                // BatchPredicted.
                exportedBO.Sample[0].SampleType = (int)SAMPLE_TYPE.Batch;

                // Spectrum conditions are taken from the standard sample's first conditions row.
                // Its value count fixes the format the imported spectrum is converted to.
                SampleDS.SpectrumConditionsRow conditionsRow = recipeImpl.LastRecipeSequence.StandardSample.SingleSampleDS.SpectrumConditions[0];
                var sampleSpectrumFormat = Computation.SpectrumCalc.SpectrumHelper.GetSpectrumFormat(conditionsRow.ValuesCount);
                string spectrumString;
                // The imported spectrum string is parsed, its own format is detected from the
                // values, it is converted to the standard's format and serialized again.
                try
                {
                    var specArray = Computation.SpectrumCalc.SpectrumHelper.SpectrumStringToArray(recipeRow.SampleSpectrum);
                    var specTypeByValue = Computation.SpectrumCalc.SpectrumHelper.GetSpectrumFormat(specArray);
                    Computation.SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(specArray, specTypeByValue, sampleSpectrumFormat);
                    spectrumString = Computation.SpectrumCalc.SpectrumHelper.SpectrumArrayToString(specArray);
                }
                catch
                {
                    // Any failure in parsing or conversion is replaced by a single message naming
                    // the StandardID, and the original exception is not kept.
                    throw new Exception(literals.GetLiteral("WRONG_SPECTRUM_FOR_PHYSICALSAMPLE") + recipeRow.StandardID);
                }

                // Copies the standard's measurement conditions into the physical sample under a
                // new key, so the imported spectrum is interpreted with the same geometry and
                // range.
                SampleDS.SpectrumConditionsRow newSpecCondition = exportedBO.SpectrumConditions.AddSpectrumConditionsRow(
                    SequentialGuidCreator.NewGuid(),
                    conditionsRow.Mode,
                    conditionsRow.Geometry,
                    conditionsRow.Specular,
                    conditionsRow.FirstValue,
                    conditionsRow.Step,
                    conditionsRow.ValuesCount,
                    conditionsRow.XUnit,
                    conditionsRow.YUnit,
                    conditionsRow.Origin,
                    conditionsRow.InstrumentSupplier,
                    conditionsRow.InstrumentType,
                    conditionsRow.InstrumentSerialNumber,
                    conditionsRow.OriginInfo,
                    conditionsRow.Aperture,
                    conditionsRow.CutOff,
                    (int)conditionsRow.GetBandpassCorrectedState());


                // The current user's id is recorded on the measurement row.
                IUserState selratiaPrincipalUserState = ServiceLocator.ObjectFactory.Create<IUserState>();
                // Measurement record for the imported spectrum, taken over white and stamped with
                // the shared timestamp.
                var spectrumsample = exportedBO.Sample_Spectrum.AddSample_SpectrumRow(
                    SequentialGuidCreator.NewGuid(),
                    sampleRowMid,
                    Guid.Empty,
                    (int)SPECTRUM_SEQUENCE.SPECTRUM_OVER_WHITE,
                    "",
                    0,
                    dateTimeNow,
                    selratiaPrincipalUserState.GetUserId(),
                    0,
                    0,
                    0);
                // Temperature, humidity and spectrum link are not known for an imported spectrum,
                // so they are explicitly set to null.
                spectrumsample.SetSurfaceTemperatureNull();
                spectrumsample.SetUnitTemperatureNull();
                spectrumsample.SetHumidityNull();
                spectrumsample.SetSpectrum_OIDNull();

                // The first spectrum row is attached to the measurement row created above.
                var calculatedSpectrum
                    = exportedBO.Spectrum.AddSpectrumRow(
                        SequentialGuidCreator.NewGuid(),
                        newSpecCondition,
                        1,
                        "",
                        "",
                        "",
                        spectrumString,
                        "",
                        "",
                        1,
                        spectrumsample,
                        null);
                // The second row repeats the same spectrum string. It has no measurement row and
                // instead references the first spectrum row through the last argument.
                exportedBO.Spectrum.AddSpectrumRow(
                    SequentialGuidCreator.NewGuid(),
                    newSpecCondition,
                    1,
                    "",
                    "",
                    "",
                    spectrumString,
                    "",
                    "",
                    1,
                    null,
                    calculatedSpectrum);

                // Lab values and the color preview are computed only after the spectra and
                // ingredient rows exist.
                exportedBO.CalculateLabAndColorPreview();
                // Solids are derived only when the last ingredient row had no Amount, that is, a
                // weight- or volume-based formulation.
                if (!massNotVolumetricFormulation)
                {
                    Formulation formulation = new Formulation(recipeImpl.ColorantSetBO);
                    formulation.CalculateSolids(exportedBO, formulationParametersBo, recipeImpl.LastRecipeSequence.CalculationParameters.CalculationParametersRow.Volumetric);
                }

                // Copy cost from colorant set to recipe impl
                SolidRecipeImpl.CopyValuesFromColorantSet(recipeImpl, exportedBO);
            }

            SampleBO targetBO;
            SampleDS.SampleRow tsRow;
            // In both branches targetBO ends up as the predicted sample. In the physical branch it
            // is a copy of exportedBO. In the ingredient branch it is built first, and exportedBO
            // becomes its copy.
            if (hasPhysicalSample)
            {
                // The copy is given new identifiers, so the predicted and physical samples can
                // both be added to the recipe without sharing row keys.
                targetBO = new SampleBO(exportedBO);
                targetBO.CreateNewGuids();
            }
            else
            {
                targetBO = new SampleBO();
                bool massNotVolumetricFormulation = true;
                int msUsagePostion = 1;

                // tsRow is null if AddSampleRow found no target sample row, and every ingredient
                // row below is attached to it.
                tsRow = AddSampleRow(recipeRow, targetBO, targetBo);
                // All ingredients are checked up front, so a single exception lists every unknown
                // and every ambiguous product code instead of stopping at the first.
                string productCodeIngredientNotFound = GetNotFoundOrNotUniqueIngredientsByProductCode(recipeRow.GetIngredientRows(), recipeImpl.ColorantSetBO);
                if (!string.IsNullOrEmpty(productCodeIngredientNotFound)) throw new Exception(productCodeIngredientNotFound);


                if (Log.IsDebugEnabled)
                {
                    Log.Debug("original ingredients order:");
                    foreach (ExportRecipeDS.IngredientRow ingr in recipeRow.GetIngredientRows())
                    {
                        Log.Info("    ingr: " + ingr.IngredientName);
                    }
                }

                // Ingredients are added in order of ingredient type and color group rather than
                // import order, which also sets their usage positions.
                ExportRecipeDS.IngredientRow[] sorteIngredientRows = SortedIngredientsDependingOnTypeAndColorGroup(recipeRow.GetIngredientRows(), recipeImpl.ColorantSetBO);

                if (Log.IsDebugEnabled)
                {
                    Log.Info("fast ingredients order:");
                    foreach (ExportRecipeDS.IngredientRow sorteIngredientRow in sorteIngredientRows)
                    {
                        Log.Info("    ingr: " + sorteIngredientRow.IngredientName);
                    }
                }

                foreach (var predictedRecipeIngredientRow in sorteIngredientRows)
                {
                    var batchDescription = "";
                    // Batch description rules: a single lot row with a comment gives that comment.
                    // Several lot rows give the lot number from the positional pairing. If there
                    // is no pairing, the first lot's comment is used. Otherwise it stays empty
                    // with a warning. No lot rows, or a single lot without a comment, leave it
                    // empty.
                    ExportRecipeDS.LotRow[] LotRowEnumerable = predictedRecipeIngredientRow.GetLotRows();
                    if (LotRowEnumerable != null && LotRowEnumerable.Length == 1 && !LotRowEnumerable[0].IsCommentNull())
                    {
                        batchDescription = LotRowEnumerable[0].Comment;
                    }
                    else if (LotRowEnumerable != null && LotRowEnumerable.Length > 1)
                    {
                        // this adds the possibility to give different lot number to a ingredient in production
                        var recipeKey = predictedRecipeIngredientRow.IngredientID
                                        + // first key has to be productcode, so that rrules can find it easily
                                        (predictedRecipeIngredientRow.IsIngredientNameNull() ? "" : predictedRecipeIngredientRow.IngredientName)
                                        + (predictedRecipeIngredientRow.IsAmountNull() ? "" : predictedRecipeIngredientRow.Amount)
                                        + (predictedRecipeIngredientRow.IsAmountWeightNull() ? "" : predictedRecipeIngredientRow.AmountWeight)
                                        + (predictedRecipeIngredientRow.IsCostNull() ? "" : predictedRecipeIngredientRow.Cost);
                        // Built exactly like the key in the pairing loop at the top of the method.
                        // A null result is treated as no pairing for this ingredient.
                        var lotRow = recipeKey_lotRowDictionary.Get(recipeKey);
                        if (lotRow != null)
                        {
                            batchDescription = lotRow.LotNumber;
                        }
                        else if (!LotRowEnumerable[0].IsCommentNull())
                        {
                            batchDescription = LotRowEnumerable[0].Comment;
                        }
                        else
                        {
                            Log.Warn("GetRecipesFromExportRecipeDs " + predictedRecipeIngredientRow?.IngredientID + " lotRows[0].IsCommentNull()");
                        }
                    }

                    // The product code must match exactly one ingredient of the recipe's colorant
                    // set. Unlike the physical branch, only this colorant set is searched.
                    var csIngredients = recipeImpl.ColorantSetBO.Ingredient.Where(i => !i.IsProductCodeNull() && predictedRecipeIngredientRow.IngredientID == i.ProductCode).ToArray();
                    if (csIngredients.Length == 0)
                    {
                        throw new Exception(
                            LiteralsResx.CANNOT_FIND_PRODUCT_CODE_INGREDIENT +
                            (predictedRecipeIngredientRow.IsIngredientNameNull() ? predictedRecipeIngredientRow.IngredientID : predictedRecipeIngredientRow.IngredientName));
                    }

                    if (csIngredients.Length > 1)
                    {
                        throw new Exception(
                            LiteralsResx.PRODUCT_CODE_INGREDIENT_NOT_UNIQUE +
                            (predictedRecipeIngredientRow.IsIngredientNameNull() ? predictedRecipeIngredientRow.IngredientID : predictedRecipeIngredientRow.IngredientName));
                    }

                    // Single cannot fail here because both zero and several matches have already
                    // thrown.
                    var csIngredient = csIngredients.Single();

                    Guid ingredientOid = csIngredient.Ingredient_OID;

                    // if value is missing and inforce_rules == false, try to calculate missing value!
                    double concentration = 0;
                    double formulationConcentration = 0;
                    // we have already a value missing exceptions, 
                    // if not inForceRules == false concentration need to be calculated!
                    massNotVolumetricFormulation = !predictedRecipeIngredientRow.IsAmountNull();
                    if (massNotVolumetricFormulation)
                    {
                        concentration = double.Parse(predictedRecipeIngredientRow.Amount, CultureInfo.InvariantCulture);
                        formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Solid;
                    }
                    else
                    {
                        if (!predictedRecipeIngredientRow.IsAmountWeightNull())
                        {
                            formulationConcentration = double.Parse(predictedRecipeIngredientRow.AmountWeight, CultureInfo.InvariantCulture);
                            formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Weight;
                        }
                        else if (!predictedRecipeIngredientRow.IsAmountVolumeNull())
                        {
                            formulationConcentration = double.Parse(predictedRecipeIngredientRow.AmountVolume, CultureInfo.InvariantCulture);
                            formulationParametersBo.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Volume;
                        }
                        else
                        {
                            throw new Exception(literals.GetLiteral("CONC_MISSING_FOR_INGREDIENT") + (predictedRecipeIngredientRow.IsIngredientNameNull() ? predictedRecipeIngredientRow.IngredientID : predictedRecipeIngredientRow.IngredientName));
                        }

                        lastBatchAmount += formulationConcentration;

                        // we need to calculate concentration below
                    }


                    // The sorted order becomes the usage position, starting at 1, and the resolved
                    // lot text is stored as the batch description.
                    AddSolidRecipeRow(concentration, formulationConcentration, ingredientOid, predictedRecipeIngredientRow, csIngredient, msUsagePostion, targetBO, tsRow, batchDescription);

                    msUsagePostion++;
                }

                // Initialises the combinatorics parameters for the colorant set's industry from
                // the predicted sample row.
                recipeImpl.LastRecipeSequence.CombinatoricsParametersBO.InitWithRecipe(IndustryTypeSafe.FromGuid(recipeImpl.ColorantSetBO.Industry_OID), tsRow);

                targetBO.CalculateLabAndColorPreview();
                // As in the physical branch, solids are computed only when the last ingredient had
                // no Amount.
                if (!massNotVolumetricFormulation)
                {
                    Formulation formulation = new Formulation(recipeImpl.ColorantSetBO);
                    formulation.CalculateSolids(targetBO, formulationParametersBo, recipeImpl.LastRecipeSequence.CalculationParameters.CalculationParametersRow.Volumetric);
                }

                SolidRecipeImpl.CopyValuesFromColorantSet(recipeImpl, targetBO);

                // Re-keyed copy of the predicted sample. It is added to the recipe only on the
                // physical path, so in this branch it is not attached.
                exportedBO = new SampleBO(targetBO);
                exportedBO.CreateNewGuids();
            }

            // Applies to both branches: the recipe's formulation weight and volume both receive
            // the batch amount summed above.
            recipeImpl.LastRecipeSequence.FormulationParameters.FormulationParameterRow.Weight = lastBatchAmount;
            recipeImpl.LastRecipeSequence.FormulationParameters.FormulationParameterRow.Volume = lastBatchAmount;
            // The predicted sample is typed BatchPredicted and its Lab values are recalculated
            // after these changes.
            targetBO.Sample[0].BatchAmount = lastBatchAmount;
            targetBO.Sample[0].FormulationType = formulationParametersBo.FormulationParameter[0].FormulationType;
            targetBO.Sample[0].SampleType = (int)SAMPLE_TYPE.BatchPredicted;
            targetBO.CalculateLabAndColorPreview();
            // ALLWAYS a predicted recipe!
            recipeImpl.AddPredicted(new SampleImpl(targetBO));
            // Note: Only the predicted sample has a spectrum and a spectrumMeasurement ->
            // and must be copied to the target sample
            // And Note: The target sample IS the standard sample of the recipe!
            recipeImpl.LastRecipeSequence.PredictedSample.CopySpectrumFrom(recipeImpl.LastRecipeSequence.TargetSample, overrideExisting: true);

            // The physical sample becomes a further sequence after the predicted one, and the
            // LastRecipeSequence access below happens after this step.
            if (hasPhysicalSample)
            {
                // ALLWAYS a physical recipe!
                recipeImpl.AddNewSequence(new SampleImpl(exportedBO));
            }

            // Wraps the formulation parameters row filled during ingredient processing.
            recipeImpl.LastRecipeSequence.Sample.FormulationParameters = new FormulationParametersImpl(formulationParametersBo.FormulationParameter[0]);

            // Each imported property is matched by name to a custom property of the recipe.
            foreach (ExportRecipeDS.PropertiesRow property in recipeRow.GetPropertiesRows())
            {
                var customPropertyValue = recipeImpl.GetCustomProperty(property.Name);
                if (property != null && !property.IsNameNull())
                {
                    Log.Debug("GetRecipesFromExportRecipeDs => " + property.Name);
                }

                // With the flag false, names with no custom property are only logged. A null value
                // throws when the flag is true; otherwise it clears the typed value.
                if (customPropertyValue is not null || exceptionWhenPropertyTypeMissing)
                {
                    if (property.IsValueNull())
                    {
                        Log.Warn("!property.IsValueNull() property.Name:" + property.Name);
                        if (exceptionWhenPropertyTypeMissing) throw new ApplicationException("property.IsValueNull() property.Name:" + property.Name);

                        customPropertyValue.TypedValue = null;
                    }
                    else
                    {
                        customPropertyValue.TypedValue = property.Value;
                    }
                }
                else
                {
                    Log.Info("missing property type in DB! " + property.Name);
                }
            }

            // Only recipes that passed every check are collected; an exception leaves no partial
            // list for the caller.
            recipeImpls.Add(recipeImpl);
        }

        Log.Info($"Done GetRecipesFromExportRecipeDs => {recipeImpls?.Count}");
        return recipeImpls;
    }

    /// <summary>
    /// Adds one sample row to sampleBo with a new sequential key, type BatchPredicted, the name
    /// from RecipeName, and the backing sample, contrast and thickness (0 when null) from the
    /// target's first sample row. It returns the new row to be used as parent for solid recipe
    /// rows, or null when the target row or recipeRow is null.
    /// </summary>
    private static SampleDS.SampleRow AddSampleRow(ExportRecipeDS.RecipeRow recipeRow, SampleDS sampleBo, SampleDS targetBo)
    {
        DateTime now = DateTime.UtcNow;
        var sampleRowMid = SequentialGuidCreator.NewGuid();

        SampleDS.SampleRow targetSampleRow = targetBo.Sample[0];
        Log.Info($"AddSampleRow: {recipeRow?.RecipeName}: {sampleRowMid}: targetSampleRow.Backing_Sample_OID null? {targetSampleRow?.IsBacking_Sample_OIDNull()}");
        // The error is only logged; processing continues and the add below still reads
        // Backing_Sample_OID from that row.
        if (targetSampleRow is null || targetSampleRow.IsBacking_Sample_OIDNull())
        {
            Log.Error($"DS-Null exception comming! AddSampleRow: {recipeRow?.RecipeName}: {sampleRowMid}: targetSampleRow.Backing_Sample_OID null? {targetSampleRow is not null && targetSampleRow.IsBacking_Sample_OIDNull()}");
        }


        if (targetSampleRow is not null && recipeRow is not null)
        {
            SampleDS.SampleRow sampleRowTemp = sampleBo.Sample.AddSampleRow(
                sampleRowMid,
                (int)SAMPLE_TYPE.BatchPredicted,
                targetSampleRow.Backing_Sample_OID,
                Guid.Empty,
                recipeRow.RecipeName,
                "",
                targetSampleRow.IsContrastNull() ? 0 : targetSampleRow.Contrast,
                targetSampleRow.IsThicknessNull() ? 0 : targetSampleRow.Thickness,
                0,
                0,
                0,
                1,
                0,
                0,
                0,
                0,
                0,
                0,
                now,
                now,
                0,
                0,
                false,
                100,
                false,
                100,
                "",
                0,
                now,
                0,
                0,
                0,
                "",
                0,
                0,
                false,
                "");
            // Marks these optional reference columns and the expiration date as null on the new
            // row.
            sampleRowTemp.SetWhitebase_SampleOIDNull();
            sampleRowTemp.SetFulltone_Sample_OIDNull();
            sampleRowTemp.SetGrouping_Sample_OIDNull();
            sampleRowTemp.SetIDNull();
            sampleRowTemp.SetMaster_Sample_OIDNull();
            sampleRowTemp.SetExpirationDateNull();

            Log.Info("done AddSampleRow -> return");
            return sampleRowTemp;
        }

        return null;
    }

    /// <summary>
    /// Adds one solid recipe row under sampleRow at position j. Type, bind concentration,
    /// concentration and density come from the colorant set ingredient, and display color and
    /// product code become "" when null. The batch description goes in the last argument.
    /// </summary>
    private static void AddSolidRecipeRow(double concentration, double formulationConcentration, Guid ingredientOid, ExportRecipeDS.IngredientRow ingredientRow, ColorantSetDS.IngredientRow ingrRow, int j, SampleDS sampleBo, SampleDS.SampleRow sampleRow, string batchDesc)
    {
        sampleBo.SolidRecipe.AddSolidRecipeRow(
            sampleRow,
            j,
            ingredientOid,
            ingrRow.IngredientType,
            ingredientRow.IsIngredientNameNull() ? ingredientRow.IngredientID : ingredientRow.IngredientName,
            concentration,
            formulationConcentration,
            0,
            "",
            -1,
            ingrRow.BindConc,
            ingrRow.Conc,
            ingrRow.Density,
            "",
            0,
            0,
            0,
            0,
            0,
            0,
            0,
            0,
            false,
            0,
            "",
            ingrRow.IsDisplayColorOverWhiteBlackNull() ? "" : ingrRow.DisplayColorOverWhiteBlack,
            0,
            1,
            ingrRow.IsProductCodeNull() ? "" : ingrRow.ProductCode,
            0,
            100,
            0,
            "",
            batchDesc);
    }

    /// <summary>
    /// Returns null when no colorant set is given, "" when every product code matches exactly one
    /// ingredient, and otherwise a message with a not-found section and then a not-unique section,
    /// one ingredient per line.
    /// </summary>
    public static string GetNotFoundOrNotUniqueIngredientsByProductCode(ExportRecipeDS.IngredientRow[] ingredientRows, ColorantSetBO currentColorantSetBo)
    {
        if (currentColorantSetBo is null) return null;
        var ingredientsNotFound = "";
        var ingredientsNotUnique = "";
        foreach (var ingredientRow in ingredientRows)
        {
            // Counts colorant set ingredients whose non-null ProductCode equals the IngredientID,
            // so 0 means unknown and more than 1 means ambiguous; exactly 1 adds nothing.
            int resultsCount = currentColorantSetBo.Ingredient.Count(i => !i.IsProductCodeNull() && i.ProductCode == ingredientRow.IngredientID);
            switch (resultsCount)
            {
                case 0:
                    // The conditional binds before the concatenation: a named row gives "Name ID"
                    // and an unnamed row gives just the ID. Example: name "Blue", ID "B7" gives
                    // "Blue B7" followed by a newline.
                    ingredientsNotFound += ingredientRow.IsIngredientNameNull() ? ingredientRow.IngredientID : ingredientRow.IngredientName + " " + ingredientRow.IngredientID;
                    ingredientsNotFound += System.Environment.NewLine;
                    break;
                case > 1:
                    ingredientsNotUnique += ingredientRow.IsIngredientNameNull() ? ingredientRow.IngredientID : ingredientRow.IngredientName + " " + ingredientRow.IngredientID;
                    ingredientsNotUnique += System.Environment.NewLine;
                    break;
            }
        }

        var message = "";
        if (!string.IsNullOrEmpty(ingredientsNotFound))
        {
            // Each section is a localized header line, the collected entries, then a blank line.
            message = message + Literals.Instance.GetLiteral("CANNOT_FIND_PRODUCT_CODE_INGREDIENT") + Environment.NewLine + ingredientsNotFound + Environment.NewLine;
        }

        if (!string.IsNullOrEmpty(ingredientsNotUnique))
        {
            message = message + Literals.Instance.GetLiteral("PRODUCT_CODE_INGREDIENT_NOT_UNIQUE") + Environment.NewLine + ingredientsNotUnique + Environment.NewLine;
        }

        return message;
    }

    /// <summary>
    /// Checks each position i as a pair: some ingredient must have ProductCode productCodes[i] and
    /// LotNo lotNumbers[i]. Ingredients missing either value never match.
    /// </summary>
    public static string GetNotFoundIngredientsByProductCodeAndLotNumber(IList<string> productCodes, IList<string> lotNumbers, ColorantSetDS colorantSetDs)
    {
        // Lists of different lengths return "", the same result as when every pair is found.
        if (productCodes.Count != lotNumbers.Count)
        {
            return "";
        }
        string mes = "";
        for (int i = 0; i < productCodes.Count; i++)
        {
            bool found = false;
            foreach (ColorantSetDS.IngredientRow cs in colorantSetDs.Ingredient)
            {
                if (!cs.IsProductCodeNull() && !cs.IsLotNoNull())
                {
                    if (cs.ProductCode == productCodes[i])
                    {
                        if (cs.LotNo == lotNumbers[i])
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }

            if (!found)
            {
                // Example: code "M1" with lot "L9" not found adds "-   MatNr: M1" and "    LotNr:
                // L9" as two lines.
                mes += "-   MatNr: " + productCodes[i] + Environment.NewLine + "    LotNr: " + lotNumbers[i] + Environment.NewLine;
            }
        }

        if (string.IsNullOrEmpty(mes))
        {
            return "";
        }

        // A non-empty result always starts with the localized not-found header.
        return Literals.Instance.GetLiteral("INGREDIENT_NOT_FOUND_EXCEPTION") + Environment.NewLine + mes;
    }

    /// <summary>
    /// Returns the ingredient rows ordered by the first colorant set ingredient with the same
    /// product code. Throws when any product code has no match. The input array is left unchanged.
    /// </summary>
    public static ExportRecipeDS.IngredientRow[] SortedIngredientsDependingOnTypeAndColorGroup(ExportRecipeDS.IngredientRow[] unsortedIngredientRows, ColorantSetDS colorantSetDs)
    {
        SortedList<int, ExportRecipeDS.IngredientRow> sortedList = new SortedList<int, ExportRecipeDS.IngredientRow>(unsortedIngredientRows.Length);
        Log.Info("SortedIngredientsDependingOnTypeAndColorGroup: original unsortedIngredientRows order:");
        foreach (ExportRecipeDS.IngredientRow ingr in unsortedIngredientRows)
        {
            Log.Info("    ingr: " + ingr.IngredientName);
        }

        var colorantSetIngredients = colorantSetDs.Ingredient;
        var j = 0;

        foreach (ExportRecipeDS.IngredientRow ingredientExp in unsortedIngredientRows)
        {
            var csIngredient = colorantSetIngredients.FirstOrDefault(csI => !csI.IsProductCodeNull() && csI.ProductCode == ingredientExp.IngredientID);
            if (csIngredient is not null)
            {
                // Key = type×10000 − colorGroup×100 + index. Ascending order puts lower types
                // first, higher color groups first within a type, and the original order last.
                // Example: type 1, group 2, index 0 gives 9800; type 1, group 3, index 1 gives
                // 9701, which sorts first.
                var typeValue = csIngredient.IsIngredientTypeNull() ? 0 : csIngredient.IngredientType * 10000;
                var colorGroupValue = csIngredient.IsColorGroupNull() ? 0 : csIngredient.ColorGroup * -100;
                var key = typeValue + colorGroupValue + j;
                // The index term separates rows with the same type and group. SortedList.Add
                // throws ArgumentException if two rows still produce the same key.
                sortedList.Add(key, ingredientExp);
                Log.Info("    SortedIngredientsDependingOnTypeAndColorGroup: Added csIngredient: " + (csIngredient.IsNameNull() ? "nullName!" : csIngredient.Name) + "; " + csIngredient.ProductCode + "-> key: " + key + " ingredientExp: " + ingredientExp.IngredientName + "; typeVal: " + typeValue + " colorGroupValue (negative normal): " + colorGroupValue);
            }
            else
            {
                Log.Warn("SortedIngredientsDependingOnTypeAndColorGroup: CANNOT_FIND_PRODUCT_CODE_INGREDIENT" + ingredientExp.IngredientID);
                throw new Exception(Literals.Instance.GetLiteral("CANNOT_FIND_PRODUCT_CODE_INGREDIENT") + ingredientExp.IngredientID);
            }

            j++;
        }
        
        Log.Info("SortedIngredientsDependingOnTypeAndColorGroup: sortedList order:");
        foreach (ExportRecipeDS.IngredientRow ingr in sortedList.Values)
        {
            Log.Debug("    ingr: " + ingr.IngredientName + "; " + ingr.IngredientID);
        }

        // Values come out in ascending key order.
        return sortedList.Values.ToArray();
    }



    /// <summary>
    /// Sorts the given array in place and returns the same array: ascending ingredient type, and
    /// descending color group within a type. Each product code is resolved across all colorant
    /// sets, and the first match is used.
    /// </summary>
    public static ExportRecipeDS.IngredientRow[] BubbleSortIngredientsDependingOnTypeAndColorGroup(ExportRecipeDS.IngredientRow[] unsortedIngredientRows)
    {
        int n = unsortedIngredientRows.Length;
        bool swapped;
        do
        {
            swapped = false;
            // Each pass compares neighbours and looks up both product codes again; passes repeat
            // until one makes no swap. Rows equal in type and group are never swapped, so their
            // order is kept.
            for (int i = 1; i < n; i++)
            {
                var msBo = ColorantSets.GetIngredientByProductCode(unsortedIngredientRows[i].IngredientID);
                if (msBo.Ingredient.Count == 0)
                {
                    throw new Exception(Literals.Instance.GetLiteral("CANNOT_FIND_PRODUCT_CODE_INGREDIENT") + (unsortedIngredientRows[i].IsIngredientNameNull() ? unsortedIngredientRows[i].IngredientID : unsortedIngredientRows[i].IngredientName));
                }

                var msBo2 = ColorantSets.GetIngredientByProductCode(unsortedIngredientRows[i - 1].IngredientID);
                if (msBo2.Ingredient.Count == 0)
                {
                    throw new Exception(Literals.Instance.GetLiteral("CANNOT_FIND_PRODUCT_CODE_INGREDIENT") + (unsortedIngredientRows[i - 1].IsIngredientNameNull() ? unsortedIngredientRows[i - 1].IngredientID : unsortedIngredientRows[i - 1].IngredientName));
                }

                // Lower type moves forward. At equal type, the row with the higher color group
                // moves forward.
                if (msBo2.Ingredient[0].IngredientType > msBo.Ingredient[0].IngredientType)
                {
                    ExportRecipeDS.IngredientRow temp = unsortedIngredientRows[i];
                    unsortedIngredientRows[i] = unsortedIngredientRows[i - 1];
                    unsortedIngredientRows[i - 1] = temp;
                    swapped = true;
                }
                else if (msBo2.Ingredient[0].IngredientType == msBo.Ingredient[0].IngredientType)
                {
                    if (msBo2.Ingredient[0].ColorGroup < msBo.Ingredient[0].ColorGroup)
                    {
                        ExportRecipeDS.IngredientRow temp = unsortedIngredientRows[i];
                        unsortedIngredientRows[i] = unsortedIngredientRows[i - 1];
                        unsortedIngredientRows[i - 1] = temp;
                        swapped = true;
                    }
                }
            }
        }
        //repeat while something is sorted
        while (swapped);
        return unsortedIngredientRows;
    }

    public static Guid GetFolderOidFromFoldername(string targetFolderName)
    {
        // Splits the path into segments, for example "Imports/2" into ["Imports", "2"]. A leading
        // or doubled '/' produces empty segments, and a null name throws.
        var arr = targetFolderName.Split('/');
        var p = new List<string>();
        foreach (var t in arr)
        {
            p.Add(t);
        }

        // The segment list is resolved as a path of the Result folder type, and its OID is
        // returned.
        return ColibriBusinessObjectFactory.CreatePath(FolderType.Result, p).OID;
    }

    /// <summary>
    /// Left-pads text with the character up to length; for example ("42", '0', 5) gives "00042".
    /// Text already at least length long is returned unchanged.
    /// </summary>
    public static string FillUpStringWithCharacter(string text, char character, int length)
    {
        while (text.Length < length)
        {
            text = character + text;
        }

        return text;
    }
}
