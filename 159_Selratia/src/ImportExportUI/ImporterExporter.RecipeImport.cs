/*
 * Imports recipe rows from a stream into stored results. The stream is first read into an
 * ExportRecipeDS, either through the style-sheet transform or directly as XML. Each recipe row
 * then goes through the same steps. Its template, template target and colorant set are resolved,
 * each looked up once per import and cached. Its code is checked against existing results
 * according to the import option. Target, predicted, standard and physical samples are built from
 * its rows by the private helpers. Finally it becomes a new result, a further correction step, or
 * the rewritten last step of an existing result. Samples are always saved before the result that
 * points to them. A test import runs every step except creating folders and saving. A failing
 * recipe is recorded in the report and the loop moves on to the next one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data.ColorantSet;
using Selratia.Data.DataBrowser;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.XSLT;
using DevExpress.XtraEditors;
using IngredientKind = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;

namespace Selratia.ImportExportUI;

public partial class ImporterExporter
{
    /// <summary>
    /// Imports the recipes of an import stream - the reverse of the recipe export: the stream is
    /// transformed by the style sheet into an ExportRecipeDS (read as it is without one), and each
    /// Recipe row becomes a result in the folder (its Path below the folder) with a target, an optional
    /// standard, a predicted sample carrying the Ingredient rows and an optional physical sample carrying
    /// the Sample rows. Template (TemplateID = the template's result code), colorant set and parameter
    /// blobs come from the template; ingredients are found in its colorant set by IngredientID (the
    /// product code the export writes) or name. A recipe whose RecipeID exists is updated (Correct: added
    /// as the next correction step) unless its solid recipe is unchanged. A test import reads and checks
    /// only and saves nothing. Returns the report text.
    /// </summary>
    public string XmLtoRecipe(FolderDS.FolderRow folderRow, BackgroundWorker? worker, ProgressBarControl progressBar,
        bool isTestImport, XsltSettings xsltSettings, Stream importStream, Stream importStyleSheetStream,
        RecipeImportSettings importSettings, string debugFileName)
    {
        // Without a style sheet only the XML format can be read directly, so any other format
        // returns this literal key as the whole report before the stream is touched.
        if (importStyleSheetStream == null && xsltSettings.ImportFormat != IMPORT_FORMATS.XML)
            return "NO_IMPORT_STYLESHEET_DEFINED";

        ExportRecipeDS exportRecipeDs;
        // A stream that cannot be read or transformed ends the import at once, and the report is
        // then only the file name and the exception message.
        try
        {
            exportRecipeDs = ReadRecipeImportStream(xsltSettings, importStream, importStyleSheetStream);
        }
        catch (Exception ex)
        {
            Log?.Error("XmLtoRecipe: cannot read " + debugFileName, ex);
            return debugFileName + ": " + ex.Message;
        }

        // With Step 1 and Maximum equal to the recipe count, one PerformStep per recipe fills the
        // bar exactly at the last row; with 4 recipes it shows 25, 50, 75 and 100 percent.
        if (progressBar != null)
        {
            progressBar.Properties.Step = 1;
            progressBar.Properties.PercentView = true;
            progressBar.Properties.Maximum = exportRecipeDs.Recipe.Count;
            progressBar.Properties.Minimum = 0;
        }

        // Every recipe ends in exactly one of these lists: each early exit adds to one list and
        // then continues, a success adds to insert or update, and the catch adds to errors. The
        // report counts all four lists but prints only the error lines.
        var errorId = new List<string>();
        var insertId = new List<string>();
        var updateId = new List<string>();
        var skippedId = new List<string>();

        // One UTC timestamp serves every creation fallback, spectrum and modification date of this
        // run.
        var now = DateTime.UtcNow;
        // When no IUserState is created the user is null, and that null is passed on as the
        // spectrum's user.
        var user = ServiceLocator.ObjectFactory.Create<IUserState>()?.GetUserId();
        // Without a folder row there is no Folder, so recipe Paths are ignored and each result
        // gets a freshly generated folder OID.
        var importFolder = folderRow != null ? new Folder(null, folderRow) : null;
        // These caches are keyed by template code, template Result_OID and colorant-set id.
        // Recipes sharing a template therefore load its blobs, target and colorant set only once.
        // A template code that is not found is cached as null, so later recipes with that code
        // fail without another query.
        var templates = new Dictionary<string, ResultDS.ResultRow>();
        var templateTargets = new Dictionary<Guid, SampleBO>();
        var colorantSets = new Dictionary<Guid, ColorantSetBO>();

        var counter = 0;
        foreach (ExportRecipeDS.RecipeRow recipeRow in exportRecipeDs.Recipe)
        {
            // The counter is one-based so that the last recipe reports 100; the integer division
            // truncates, so with 3 recipes the worker sees 33, 66 and 100.
            counter++;
            if (progressBar != null)
            {
                progressBar.PerformStep();
                progressBar.Update();
            }
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress((100 * counter) / exportRecipeDs.Recipe.Count);

            // This prefix starts every report line for the recipe; success entries strip the
            // trailing " / " again.
            var recipeId = $"RecipeID: {recipeRow.RecipeID} / ";
            try
            {
                // The template: its colorant set, target (spectrum conditions, backing) and parameter blobs.
                var templateId = recipeRow.IsTemplateIDNull() ? "" : recipeRow.TemplateID;
                if (!templates.TryGetValue(templateId, out var templateRow))
                {
                    using (var template = new Template())
                    {
                        var templateDs = template.GetTemplateByTemplateID(templateId);
                        templateRow = templateDs.Result.Count > 0 ? templateDs.Result[0] : null;
                    }
                    if (templateRow != null)
                        InplaceBlobber.Instance.LoadAllBlobs(templateRow);
                    templates[templateId] = templateRow;
                }
                if (templateRow == null)
                {
                    errorId.Add(recipeId + $"Error: {Lit.GetLiteral("CANNOT_FIND_TEMPLATE")} {templateId}");
                    continue;
                }
                // A template without a target sample yields an empty SampleBO, so the samples
                // built from it get no spectrum conditions.
                if (!templateTargets.TryGetValue(templateRow.Result_OID, out var templateTarget))
                {
                    templateTarget = templateRow.IsTarget_Sample_OIDNull() ? new SampleBO() : new SampleBO(Selratia.BusinessLayer.Samples.GetSample(templateRow.Target_Sample_OID));
                    templateTargets[templateRow.Result_OID] = templateTarget;
                }
                if (!colorantSets.TryGetValue(templateRow.ColorantSet, out var colorantSetBo))
                {
                    colorantSetBo = ColorantSets.GetColorantSetBo(templateRow.ColorantSet, templateRow.Industry_OID, templateRow.SubIndustry_OID);
                    colorantSets[templateRow.ColorantSet] = colorantSetBo;
                }

                // Does the recipe exist (by its code)?
                var existingDs = importSettings.Options == IMPORT_OPTIONS.FORCE_IMPORT ? new ResultDS() : Results.GetResultsByResultCode(recipeRow.RecipeID);
                // The correction steps of one result share its Result_OID and differ only by
                // Sequence, so distinct OIDs count results; more than one means the code is
                // ambiguous.
                var existingOids = existingDs.Result.Select(r => r.Result_OID).Distinct().ToList();
                if (existingOids.Count > 1)
                {
                    errorId.Add(recipeId + $"Error: {Lit.GetLiteral("RECIPE_ID_NOT_UNIQUE")}");
                    continue;
                }
                // IMPORT_ONLY never touches an existing result, and UPDATE_ONLY below never
                // creates a new one; other options pass both cases through.
                if (existingOids.Count == 1 && importSettings.Options == IMPORT_OPTIONS.IMPORT_ONLY)
                {
                    skippedId.Add(recipeId + $"Skip Info: {string.Format(LiteralsResx.Z0AlreadyExists, recipeRow.RecipeID)}");
                    continue;
                }
                if (existingOids.Count == 0 && importSettings.Options == IMPORT_OPTIONS.UPDATE_ONLY)
                {
                    skippedId.Add(recipeId + $"Skip Info: {string.Format(LiteralsResx.Z0DoesNotExist, recipeRow.RecipeID)}");
                    continue;
                }

                // The ingredients (predicted sample) and the physical sample's rows, matched to the colorant set.
                var ingredientList = new List<IngredientRowSet>();
                var missing = new List<string>();
                var physicalRows = recipeRow.GetSampleRows();
                // Every Ingredient row must resolve in the template's colorant set. The Sample row
                // for the same ingredient is paired by equal non-null IngredientID or equal
                // non-null IngredientName.
                foreach (var ingredient in recipeRow.GetIngredientRows())
                {
                    if (FindImportIngredient(colorantSetBo, ingredient.IsIngredientIDNull() ? null : ingredient.IngredientID, ingredient.IsIngredientNameNull() ? null : ingredient.IngredientName) == null)
                    {
                        // The report names a missing ingredient by name where present, else by its
                        // IngredientID.
                        missing.Add(ingredient.IsIngredientNameNull() ? ingredient.IngredientID : ingredient.IngredientName);
                        continue;
                    }
                    ingredientList.Add(new IngredientRowSet
                    {
                        PredictedSampleIngredientRow = ingredient,
                        PhysicalSampleIngredientRow = physicalRows.FirstOrDefault(p =>
                            (!p.IsIngredientIDNull() && !ingredient.IsIngredientIDNull() && p.IngredientID == ingredient.IngredientID) ||
                            (!p.IsIngredientNameNull() && !ingredient.IsIngredientNameNull() && p.IngredientName == ingredient.IngredientName))
                    });
                }
                // A recipe with no Ingredient rows at all also fails here, with an empty list
                // after the message.
                if (missing.Count > 0 || ingredientList.Count == 0)
                {
                    errorId.Add(recipeId + $"Error: {Lit.GetLiteral("INGREDIENT_NOT_FOUND")} {string.Join(", ", missing)}");
                    continue;
                }

                // Both parameter objects are built from the template's loaded blobs and serve the
                // predicted sample, the physical sample and the result row.
                var formulationParameters = new FormulationParametersBO(templateRow.FormulationParameters);
                var combinatoricsParameters = new CombinatoricsParametersBO(templateRow.CombinatoricsParameters);

                // Target (required in the file), predicted sample with its recipe.
                var targetBo = NewRecipeImportSample(recipeRow, SAMPLE_TYPE.Target, null, recipeRow.IsNull("TargetSpectrum") ? null : recipeRow.TargetSpectrum, templateTarget, now, user);
                var predictedBo = NewRecipeImportSample(recipeRow, SAMPLE_TYPE.Predicted, null, null, templateTarget, now, user);
                // The returned flag becomes the Volume or Weight formulation type that ToSolids
                // applies to the predicted sample.
                var isVolumetric = ConcentrationIsVolumetric(false, ingredientList);
                foreach (var set in ingredientList)
                {
                    var row = set.PredictedSampleIngredientRow;
                    // A null IsFixed counts as not fixed; AddImportedSolidRecipeRow may still fix
                    // non-colorants.
                    AddImportedSolidRecipeRow(predictedBo, colorantSetBo, importSettings,
                        row.IsIngredientIDNull() ? null : row.IngredientID, row.IsIngredientNameNull() ? null : row.IngredientName,
                        row.IsAmountNull() ? null : row.Amount, row.IsAmountWeightNull() ? null : row.AmountWeight, row.IsAmountVolumeNull() ? null : row.AmountVolume,
                        !row.IsIsFixedNull() && row.IsFixed);
                }
                // ToSolids must follow the loop, because it works on the formulation
                // concentrations that the loop stored in the solid recipe rows.
                ToSolids(predictedBo, colorantSetBo, formulationParameters, importSettings, isVolumetric);

                // The predicted spectrum: the file's, or calculated from the optical data of the colorant set.
                var predictedSpectrum = recipeRow.IsPredictedSpectrumNull() ? "" : recipeRow.PredictedSpectrum;
                if (importSettings.ImportRecipeUseOpticalDataForPrediction || predictedSpectrum.Length == 0)
                {
                    // The predicted sample's first spectrum conditions are those copied from the
                    // template target, or null when the target had none.
                    var calculated = PredictRecipeSpectrum(templateId, predictedBo, predictedBo.SpectrumConditions.Count > 0 ? predictedBo.SpectrumConditions[0] : null);
                    if (calculated != null)
                        predictedSpectrum = calculated;
                    else if (predictedSpectrum.Length == 0)
                    {
                        errorId.Add(recipeId + $"Error: {Lit.GetLiteral("SAMPLE_SPECTRUM_CALCULATION_FAILED")}");
                        continue;
                    }
                }
                // The predicted sample was created without a spectrum, so this adds its only
                // spectrum row.
                AddImportedSpectrum(predictedBo, predictedSpectrum, now, user);

                // The standard per the standard mode.
                SampleDS standardDs = null;
                var standardIsNew = false;
                // NO_STANDARD leaves the recipe without a standard. CREATE_STANDARD_BY_PREDICTION
                // builds one from the predicted spectrum. TAKE_STANDARD_FROM_SOURCE reuses a
                // stored sample with code StandardID, else builds one from StandardSpectrum, else
                // reports an error. The ..._OR_CREATE_STANDARD_BY_PREDICTION mode does the same
                // but falls back to prediction instead of failing.
                var mode = importSettings.StandardMode;
                if (mode != IMPORT_STANDARD_MODE.NO_STANDARD && mode != IMPORT_STANDARD_MODE.CREATE_STANDARD_BY_PREDICTION)
                {
                    if (!recipeRow.IsStandardIDNull() && recipeRow.StandardID.Length > 0)
                    {
                        // A standard found by sample code is reused as stored; it is not
                        // recalculated or saved again, and only its first row's OID is referenced.
                        var found = Selratia.BusinessLayer.Samples.GetSamplesBySampleCode(recipeRow.StandardID);
                        if (found.Sample.Count > 0)
                            standardDs = found;
                    }
                    if (standardDs == null && !recipeRow.IsStandardSpectrumNull() && recipeRow.StandardSpectrum.Length > 0)
                    {
                        var standardBo = NewRecipeImportSample(recipeRow, SAMPLE_TYPE.Standard, recipeRow.IsStandardNameNull() ? null : recipeRow.StandardName, recipeRow.StandardSpectrum, templateTarget, now, user);
                        if (!recipeRow.IsStandardIDNull())
                            standardBo.Sample[0].SampleCode = recipeRow.StandardID;
                        standardDs = standardBo;
                        standardIsNew = true;
                    }
                    if (standardDs == null && mode == IMPORT_STANDARD_MODE.TAKE_STANDARD_FROM_SOURCE)
                    {
                        errorId.Add(recipeId + $"Error: {Lit.GetLiteral("STANDARD_NOT_FOUND")}");
                        continue;
                    }
                }
                if (standardDs == null && (mode == IMPORT_STANDARD_MODE.CREATE_STANDARD_BY_PREDICTION || mode == IMPORT_STANDARD_MODE.TAKE_STANDARD_FROM_SOURCE_OR_CREATE_STANDARD_BY_PREDICTION))
                {
                    // A predicted standard shares the predicted spectrum string but is a separate
                    // new sample with its own OIDs.
                    var standardBo = NewRecipeImportSample(recipeRow, SAMPLE_TYPE.Standard, recipeRow.IsStandardNameNull() ? null : recipeRow.StandardName, predictedSpectrum, templateTarget, now, user);
                    if (!recipeRow.IsStandardIDNull())
                        standardBo.Sample[0].SampleCode = recipeRow.StandardID;
                    standardDs = standardBo;
                    standardIsNew = true;
                }

                // The physical sample when the file has one (its ingredient rows and its spectrum).
                SampleBO physicalBo = null;
                var sampleSpectrum = recipeRow.IsSampleSpectrumNull() ? "" : recipeRow.SampleSpectrum;
                // A physical sample needs both Sample rows and a SampleSpectrum; when either is
                // missing, the other is dropped without a report line.
                if (physicalRows.Length > 0 && sampleSpectrum.Length > 0)
                {
                    physicalBo = NewRecipeImportSample(recipeRow, SAMPLE_TYPE.Real, recipeRow.IsSampleNameNull() ? null : recipeRow.SampleName, sampleSpectrum, templateTarget, now, user);
                    // The file's SampleID is written to the row's ID column, whereas StandardID
                    // above is written to SampleCode.
                    if (!recipeRow.IsSampleIDNull())
                        physicalBo.Sample[0].ID = recipeRow.SampleID;
                    // Physical rows are not checked against the colorant set as the Ingredient
                    // rows were, so AddImportedSolidRecipeRow drops unmatched ones without an
                    // error.
                    var physicalSets = physicalRows.Select(p => new IngredientRowSet { PhysicalSampleIngredientRow = p }).ToList();
                    var physicalIsVolumetric = ConcentrationIsVolumetric(true, physicalSets);
                    foreach (var p in physicalRows)
                    {
                        AddImportedSolidRecipeRow(physicalBo, colorantSetBo, importSettings,
                            p.IsIngredientIDNull() ? null : p.IngredientID, p.IsIngredientNameNull() ? null : p.IngredientName,
                            p.IsAmountNull() ? null : p.Amount, p.IsAmountWeightNull() ? null : p.AmountWeight, p.IsAmountVolumeNull() ? null : p.AmountVolume,
                            false);
                    }
                    ToSolids(physicalBo, colorantSetBo, formulationParameters, importSettings, physicalIsVolumetric);
                    physicalBo.Sample[0].FormulationType = (int)(physicalIsVolumetric ? FORMULATION_TYPE.Volume : FORMULATION_TYPE.Weight);
                }

                // The Lab values and color previews must exist before the result row is filled,
                // since the overwrite branch copies L, a, b, C, h and both previews from these
                // sample rows.
                targetBo.CalculateLabAndColorPreview(true);
                predictedBo.CalculateLabAndColorPreview(true);
                physicalBo?.CalculateLabAndColorPreview(true);
                // Only a newly built standard is recalculated; a stored one keeps its values.
                if (standardIsNew)
                    ((SampleBO)standardDs).CalculateLabAndColorPreview(true);

                // Update: an unchanged solid recipe is skipped.
                var isUpdate = existingOids.Count == 1;
                // In FORCE_IMPORT the empty existingDs makes isUpdate false. When the predicted
                // recipe equals the stored one, nothing is built or saved, including the new
                // target and standard, and the recipe counts as skipped.
                if (isUpdate && AreTheSolidRecipesTheSame(predictedBo, existingDs))
                {
                    skippedId.Add(recipeId + $"Skip Info: {Lit.GetLiteral("SKIPPED")}");
                    continue;
                }

                // The folder: the recipe's Path below the import folder (created in a real import only).
                var folderOid = folderRow != null ? folderRow.Folder_OID : SequentialGuidCreator.NewGuid();
                if (importFolder != null && !isTestImport && !recipeRow.IsPathNull() && recipeRow.Path.Length > 0)
                    folderOid = importFolder.CreateFolderPath(recipeRow.Path).FolderRow.Folder_OID;

                var resultDs = new ResultDS();
                if (isUpdate)
                {
                    // The highest Sequence is the current step. With Correct, the new step keeps
                    // the Result_OID and the last step's folder and takes Sequence + 1, so a
                    // result whose last step is 2 gains step 3.
                    var lastRow = existingDs.Result.OrderBy(r => r.Sequence).Last();
                    if (importSettings.Correct)
                    {
                        // The imported recipe becomes the next correction step of the existing result.
                        AddResultRow(lastRow.IsFolder_OIDNull() ? folderOid : lastRow.Folder_OID, lastRow.Result_OID, predictedBo, recipeRow, resultDs, standardDs, targetBo,
                            templateRow, combinatoricsParameters, formulationParameters, physicalBo, lastRow.Sequence + 1);
                    }
                    else
                    {
                        // The last step of the existing result takes the imported samples.
                        resultDs = existingDs;
                        var row = lastRow;
                        // A missing RecipeName keeps the stored name, but a missing Memo clears
                        // the stored memo, and the standard and physical links are cleared when
                        // none was imported.
                        row.Name = recipeRow.IsRecipeNameNull() ? row.Name : recipeRow.RecipeName;
                        row.Memo = recipeRow.IsMemoNull() ? "" : recipeRow.Memo;
                        row.Target_Sample_OID = targetBo.Sample[0].Sample_OID;
                        row.Predicted_Sample_OID = predictedBo.Sample[0].Sample_OID;
                        if (standardDs != null) row.Standard_Sample_OID = standardDs.Sample[0].Sample_OID;
                        else row.SetStandard_Sample_OIDNull();
                        if (physicalBo != null) row.Physical_Sample_OID = physicalBo.Sample[0].Sample_OID;
                        else row.SetPhysical_Sample_OIDNull();
                        var predictedRow = predictedBo.Sample[0];
                        row.L = predictedRow.L; row.a = predictedRow.a; row.b = predictedRow.b; row.C = predictedRow.C; row.h = predictedRow.h;
                        row.PredictedColor = predictedRow.ColorPreview;
                        row.TargetColor = targetBo.Sample[0].ColorPreview;
                        row.ModificationDate = now;
                    }
                }
                else
                {
                    // A new result gets a fresh OID and the file's CorrectionSequence, but never
                    // below 1: 0 or -2 become 1, while 3 stays 3.
                    AddResultRow(folderOid, SequentialGuidCreator.NewGuid(), predictedBo, recipeRow, resultDs, standardDs, targetBo,
                        templateRow, combinatoricsParameters, formulationParameters, physicalBo,
                        recipeRow.IsCorrectionSequenceNull() ? 1 : Math.Max(1, recipeRow.CorrectionSequence));
                }

                // A test import still counts the recipe as inserted or updated below, so the
                // report previews what a real import would do.
                if (!isTestImport)
                {
                    // The samples first, so that the result's sample OIDs point to saved rows.
                    if (standardIsNew) Selratia.BusinessLayer.Samples.SaveSamples(new[] { (SampleBO)standardDs });
                    // The target and predicted samples are always new and always saved; the
                    // standard is saved only when it was built in this import.
                    Selratia.BusinessLayer.Samples.SaveSamples(new[] { targetBo });
                    Selratia.BusinessLayer.Samples.SaveSamples(new[] { predictedBo });
                    if (physicalBo != null) Selratia.BusinessLayer.Samples.SaveSamples(new[] { physicalBo });
                    Results.SaveResults(resultDs);

                    var propertiesRows = recipeRow.GetPropertiesRows();
                    if (propertiesRows.Length > 0)
                    {
                        using var customPropertiesDo = new CustomPropertiesDO();
                        // Result[0] is the right owner in every branch: a new step or result is
                        // the only row, and in the overwrite case every row of existingDs shares
                        // the one Result_OID.
                        customPropertiesDo.SaveProperty(CreatePropertiesDs(resultDs.Result[0].Result_OID, propertiesRows));
                    }
                }

                (isUpdate ? updateId : insertId).Add(recipeId.TrimEnd(' ', '/'));
            }
            catch (Exception ex)
            {
                // Any exception in one recipe is logged and reported under its prefix, and the
                // loop carries on with the next row.
                Log?.Error(ex.Message, ex);
                errorId.Add(recipeId + "Error: " + ex.Message);
            }
        }

        // "Not imported" adds errors and skipped: with 10 recipes, 6 inserted, 2 updated, 1
        // skipped and 1 error, the report shows 6, 2 and 2 (1 / 1). The imported and updated
        // literals are followed directly by their counts.
        var resultMessage = (string.IsNullOrEmpty(debugFileName) ? "" : debugFileName + Environment.NewLine) +
                            Lit.GetLiteral("Recipes") + ": " + exportRecipeDs.Recipe.Count +
                            Environment.NewLine + Lit.GetLiteral("SUCCESSFULLY_IMPORTED") + insertId.Count +
                            Environment.NewLine + Lit.GetLiteral("SUCCESSFULLY_UPDATED") + updateId.Count +
                            Environment.NewLine + Lit.GetLiteral("NOT_IMPORTED") + (errorId.Count + skippedId.Count) + " (" +
                            Lit.GetLiteral("SKIPPED") + ": " + skippedId.Count + " / " + Lit.GetLiteral("ERRORS") + ": " +
                            errorId.Count + ")";
        resultMessage += Environment.NewLine + Environment.NewLine;
        resultMessage += errorId.Aggregate("", (current, t) => current + (t + Environment.NewLine));

        // Both progress displays are reset to zero once the import is finished.
        if (worker != null && worker.WorkerReportsProgress)
            worker.ReportProgress(0);
        if (progressBar != null)
            progressBar.EditValue = 0;
        return resultMessage;
    }

    /// <summary>
    /// The import stream as ExportRecipeDS: transformed by the style sheet (the transformer reads its
    /// source by file name, text formats line by line, so the stream goes through a temporary file), or
    /// read as it is without one - as the plain export writes it, without a namespace.
    /// </summary>
    private static ExportRecipeDS ReadRecipeImportStream(XsltSettings xsltSettings, Stream importStream, Stream importStyleSheetStream)
    {
        if (importStyleSheetStream == null)
        {
            var exportRecipeDs = new ExportRecipeDS();
            exportRecipeDs.Namespace = null;
            // ReadXml reads from the stream's current position, and the caller's stream is left
            // open.
            exportRecipeDs.ReadXml(importStream);
            return exportRecipeDs;
        }

        // The text-format settings (separators, main elements, ignored lines, first-line use, line
        // count) are handed to the transformer unchanged.
        var transformer = new TypedDataSetXSLTransformer<ExportRecipeDS>
        {
            ImportFormat = xsltSettings.ImportFormat,
            LineSeparator = xsltSettings.LineSeparator,
            ElementSeparator = xsltSettings.ElementSeparator,
            MainElements = xsltSettings.MainElements,
            IgnoreLines = xsltSettings.IgnoreLines,
            UseFirstLine = xsltSettings.UseFirstLine,
            NumberOfLines = xsltSettings.NumberOfLines
        };
        transformer.Load(importStyleSheetStream);

        // GetTempFileName creates an empty file, which File.Create truncates and fills. The using
        // closes it before TransformFile opens it by name. The finally deletes it even when the
        // transform throws, and XmLtoRecipe's catch then reports that exception.
        var tempFile = Path.GetTempFileName();
        try
        {
            using (var file = File.Create(tempFile))
            {
                importStream.CopyTo(file);
            }
            return transformer.TransformFile(tempFile);
        }
        finally
        {
            File.Delete(tempFile);
        }
    }

    /// <summary>The colorant set's ingredient by product code (what the export writes as IngredientID), else by name.</summary>
    private static ColorantSetDS.IngredientRow FindImportIngredient(ColorantSetBO colorantSetBo, string ingredientId, string ingredientName)
    {
        // Two passes mean a product-code match anywhere in the set wins over an earlier name
        // match. Both passes trim and ignore case, so " ab-1 " matches "AB-1". Among duplicates
        // the first row wins, and an empty id and name give null.
        foreach (ColorantSetDS.IngredientRow row in colorantSetBo.Ingredient)
        {
            if (!string.IsNullOrEmpty(ingredientId) && !row.IsProductCodeNull() && string.Equals(row.ProductCode.Trim(), ingredientId.Trim(), StringComparison.OrdinalIgnoreCase))
                return row;
        }
        foreach (ColorantSetDS.IngredientRow row in colorantSetBo.Ingredient)
        {
            if (!string.IsNullOrEmpty(ingredientName) && !string.IsNullOrEmpty(row.Name) && string.Equals(row.Name.Trim(), ingredientName.Trim(), StringComparison.OrdinalIgnoreCase))
                return row;
        }
        return null;
    }

    /// <summary>An amount of the file (invariant culture); missing or unreadable gives null.</summary>
    private static double? ParseImportAmount(string amount)
    {
        // The Float style with invariant culture accepts "1.5" and "1e-3" but not "1,5" or
        // "1,000.5", which give null just as an empty amount does.
        return !string.IsNullOrEmpty(amount) && double.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : null;
    }

    /// <summary>
    /// Adds one ingredient line. The solid amount (Amount) is the concentration; else the weight or volume
    /// amount (AmountWeight/AmountVolume, the export's f1/f2 formulation amounts) is the formulation
    /// concentration, turned into solids by <see cref="ToSolids"/> - or taken as the concentration when
    /// the formulation parameters are ignored. Non-colorants are fixed when the settings say so.
    /// </summary>
    private static void AddImportedSolidRecipeRow(SampleBO sampleBo, ColorantSetBO colorantSetBo, RecipeImportSettings importSettings,
        string ingredientId, string ingredientName, string amount, string amountWeight, string amountVolume, bool isFixed)
    {
        // An ingredient that is not in the colorant set adds no line and raises no error.
        var ingredientRow = FindImportIngredient(colorantSetBo, ingredientId, ingredientName);
        if (ingredientRow == null)
            return;

        // Amount wins over the formulated amounts, and AmountWeight over AmountVolume. With Amount
        // empty, AmountWeight "2.5" and AmountVolume "3", formulated is 2.5: ignore mode stores
        // concentration 2.5, otherwise concentration 0 and formulation concentration 2.5 for
        // ToSolids. All three empty still add a line at concentration 0.
        var solid = ParseImportAmount(amount);
        var formulated = ParseImportAmount(amountWeight) ?? ParseImportAmount(amountVolume);
        double concentration;
        double formulationConcentration = 0d;
        if (solid.HasValue)
            concentration = solid.Value;
        else if (importSettings.AmountMode == IMPORT_AMOUNT_MODE.IGNORE_FORMULARION_PARAMETERS)
            concentration = formulated ?? 0d;
        else
        {
            concentration = 0d;
            formulationConcentration = formulated ?? 0d;
        }

        // Any ingredient type other than Colorant or Effectpigment counts as a non-colorant here,
        // overriding the file's IsFixed.
        if (importSettings.ImportNonColorantsAsFixed && ingredientRow.IngredientType != (int)IngredientKind.Colorant && ingredientRow.IngredientType != (int)IngredientKind.Effectpigment)
            isFixed = true;

        sampleBo.SolidRecipe.AddSolidRecipeRow(
            sampleBo.Sample[0],
            sampleBo.SolidRecipe.Count, // the line's place in the recipe
            ingredientRow.Ingredient_OID,
            ingredientRow.IngredientType,
            ingredientRow.Name,
            concentration,
            formulationConcentration,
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
            0d,
            0d,
            isFixed,
            ingredientRow.IsPriceNull() ? 0.0M : ingredientRow.Price,
            ingredientRow.IsColorIndexNull() ? "" : ingredientRow.ColorIndex,
            ingredientRow.DisplayColorOverWhiteBlack,
            ingredientRow.IsColorGroupNull() ? 0 : ingredientRow.ColorGroup,
            1d,
            ingredientRow.IsProductCodeNull() ? "" : ingredientRow.ProductCode,
            0d, 100d, 0d, "", "");
    }

    /// <summary>
    /// With the formulation parameters considered, the formulation concentrations read from the file
    /// become solid concentrations (weight or volume formulation, as the amounts say).
    /// </summary>
    private static void ToSolids(SampleBO sampleBo, ColorantSetBO colorantSetBo, FormulationParametersBO formulationParameters,
        RecipeImportSettings importSettings, bool isVolumetric)
    {
        // Nothing changes when the mode ignores the parameters, the template has no formulation
        // parameter rows, or no line has a positive formulation concentration, for example when
        // every line had a solid Amount.
        if (importSettings.AmountMode == IMPORT_AMOUNT_MODE.IGNORE_FORMULARION_PARAMETERS || formulationParameters.FormulationParameter.Count == 0
            || sampleBo.SolidRecipe.All(r => r.IsFormulationConcentrationNull() || r.FormulationConcentration <= 0d))
            return;

        var parameters = new FormulationParametersBO(formulationParameters);
        // Only the first formulation parameter row gets the weight or volume type before the
        // solids are calculated.
        parameters.FormulationParameter[0].FormulationType = (int)(isVolumetric ? FORMULATION_TYPE.Volume : FORMULATION_TYPE.Weight);
        new Formulation(colorantSetBo).CalculateSolids(sampleBo, parameters, isVolumetric);
    }

    /// <summary>The predicted spectrum of the recipe from the optical data (the template's recipe calculator), null when it fails.</summary>
    private string PredictRecipeSpectrum(string templateId, SampleBO recipeBo, SampleDS.SpectrumConditionsRow conditions)
    {
        try
        {
            // One calculator field serves every recipe of the import, so Clear runs before each
            // recipe's ingredients are added.
            recipeCalculator ??= new RecipeCalculator();
            recipeCalculator.Clear();
            recipeCalculator.TemplateId = templateId;
            if (conditions != null)
                recipeCalculator.SpectrumConditions = conditions;
            foreach (var solidRecipeRow in recipeBo.SolidRecipe)
            {
                // The calculator receives each line by product code, or by ingredient name when
                // the code is empty, and a null concentration is sent as 0.
                recipeCalculator.AddIngredient(solidRecipeRow.IsProductCodeNull() || solidRecipeRow.ProductCode.Length == 0 ? solidRecipeRow.IngredientName : solidRecipeRow.ProductCode,
                    solidRecipeRow.IsConcentrationNull() ? 0d : solidRecipeRow.Concentration);
            }
            recipeCalculator.Calculate();
            var predicted = recipeCalculator.PredictedSampleDs;
            // The first predicted spectrum's YData is decrypted into the plain string form that
            // AddImportedSpectrum parses; no spectrum or any exception gives null, which the
            // caller treats as a failed calculation.
            return predicted != null && predicted.Spectrum.Count > 0
                ? SpectrumEncryptDecrypt.DecryptSpectrumString(predicted.Spectrum[0].YData)
                : null;
        }
        catch (Exception ex)
        {
            Log?.Error(ex.Message, ex);
            return null;
        }
    }

    /// <summary>
    /// A new sample of the recipe (<see cref="AddSampleRow"/>: named after the recipe, backing, contrast
    /// and thickness of the template's target) with the template target's spectrum conditions and, when
    /// given, the spectrum.
    /// </summary>
    private static SampleBO NewRecipeImportSample(ExportRecipeDS.RecipeRow recipeRow, SAMPLE_TYPE sampleType, string name, string spectrum,
        SampleBO templateTarget, DateTime now, string user)
    {
        var sampleBo = new SampleBO();
        var sampleRow = AddSampleRow(recipeRow, sampleBo, templateTarget);
        sampleRow.SampleType = (int)sampleType;
        // Target and predicted samples pass no name and keep the one set by AddSampleRow.
        if (!string.IsNullOrEmpty(name))
            sampleRow.Name = name;
        if (!recipeRow.IsThicknessNull())
            sampleRow.Thickness = recipeRow.Thickness;
        // A null or DateTime.MinValue CreationDate falls back to the import time; the column is
        // tested by name because it may hold DBNull.
        sampleRow.CreationDate = recipeRow.IsNull("CreationDate") || recipeRow.CreationDate == DateTime.MinValue ? now : recipeRow.CreationDate;

        if (templateTarget.SpectrumConditions.Count > 0)
        {
            // ImportRow copies the template target's first conditions row into this sample, and a
            // new OID keeps the copy from sharing the template's key.
            sampleBo.SpectrumConditions.ImportRow(templateTarget.SpectrumConditions[0]);
            sampleBo.SpectrumConditions[0].SpectrumConditions_OID = SequentialGuidCreator.NewGuid();
        }

        // The spectrum is added after the conditions, so AddImportedSpectrum can attach the
        // spectrum row to them.
        if (!string.IsNullOrEmpty(spectrum))
            AddImportedSpectrum(sampleBo, spectrum, now, user);
        return sampleBo;
    }

    /// <summary>The file's spectrum (plain, as the export writes it) as the sample's white spectrum.</summary>
    private static void AddImportedSpectrum(SampleBO sampleBo, string spectrum, DateTime now, string user)
    {
        // The plain string is parsed into an array and run through MakeNonNaN before it is stored
        // again.
        var spectrumArray = SpectrumEncryptDecrypt.SpectrumStringToArray(spectrum);
        SpectrumEncryptDecrypt.MakeNonNaN(spectrumArray, 0);
        var sampleRow = sampleBo.Sample[0];
        // The link row is dated with the sample's CreationDate rather than the import time. Its
        // Spectrum_OID is cleared, and it is passed to the spectrum row added below.
        var sampleSpectrumRow = sampleBo.Sample_Spectrum.AddSample_SpectrumRow(SequentialGuidCreator.NewGuid(),
            sampleRow, Guid.Empty, (int)SPECTRUM_SEQUENCE.SAMPLE, "", 0, sampleRow.CreationDate, user, 0, 0, 0);
        sampleSpectrumRow.SetSpectrum_OIDNull();
        // The spectrum row uses the sample's first spectrum conditions, or null when it has none,
        // and stores the array written back through SpectrumArrayToString.
        sampleBo.Spectrum.AddSpectrumRow(SequentialGuidCreator.NewGuid(),
            sampleBo.SpectrumConditions.Count > 0 ? sampleBo.SpectrumConditions[0] : null,
            1, "", "", "",
            SpectrumEncryptDecrypt.SpectrumArrayToString(spectrumArray, true), "", "",
            0,
            sampleSpectrumRow, null);
    }
}
