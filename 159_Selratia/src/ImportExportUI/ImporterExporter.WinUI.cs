/*
 * Turns a set of stored recipe results into an ExportRecipeDS. Each usable result gets a recipe
 * row, its ingredient rows, the ingredient rows of its physical sample, its custom properties and,
 * on request, its production data. Folders, samples, production data and custom properties are
 * read in bulk before the loop, and colorant sets and templates are cached for the call, so each
 * result mostly works from in-memory lookups. Per result, the spectra of standard, sample,
 * physical sample and target are decrypted and turned into color coordinates, opacities and
 * metamerism indices, and costs and three concentration variants are computed before the rows are
 * written. The returned tuple holds the data set and 0 on success, or null and -1 when a duplicate
 * recipe ID or, with messages on, a missing ingredient stops the export.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Framework.EncryptionDecryption;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Selratia.Data.ColorantSet;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.ImportExportUI
{
    public partial class ImporterExporter
{
    #region private methods

    /// <summary>
    /// Returns (data set, last, error, errorRows): last is 0 on success and -1 on an early stop.
    /// error is empty or a four-string array of message key, severity and two detail strings.
    /// errorRows lists every result row whose processing threw. ignoreDoublets makes duplicate
    /// recipe IDs get a new code instead of stopping. includeProductionDetails enables the
    /// production-data lookup. showMessages decides whether a stop carries a message array.
    /// </summary>
    private (ExportRecipeDS exportRecipeDS, int last, string[] error, IList<ResultDS.ResultRow> errorRows) CreateRecipeExportXml(ResultDS resultDs, FolderDS folderDs, bool ignoreDoublets
        , bool includeProductionDetails, bool showMessages)
    {
        // Collects the result rows whose iteration threw; it is returned with every outcome,
        // including early returns, so the caller can report partial failures.
        var errorRows = new List<ResultDS.ResultRow>();
        // Loads blob columns (template data, calculation parameters, formulation parameters) into
        // each result row before the row's byte content is materialized into a business object.
        var inplaceBlobber = InplaceBlobber.Instance;

        // Per-call caches: colorant sets keyed by the result's ColorantSet value, and template
        // results keyed by template OID. Results that share a colorant set or template trigger
        // only one load each.
        var key2ColorantSetBo = new Dictionary<Guid, ColorantSetBO>();
        var oid2ResultDs = new Dictionary<Guid, ResultDS>();

        // Decides which folder hierarchy is built. It is needed for the folder path column and for
        // the paths in messages.
        FolderType folderType;

        //add the missing folders for the recipes in the resultDS
        if (folderDs == null || folderDs.Folder.Count == 0)
        {
            // With no folders supplied, the first result's folder is read only to learn its folder
            // type, and then every folder of that type is loaded.
            Log?.Debug("no folder -> Get the FolderType from the Folder of the first recipe!");
            // Stays Result when the result set is empty, so an empty export still builds a tree.
            folderType = FolderType.Result;
            if (resultDs.Result.Count > 0)
            {
                folderDs = Folders.GetFolder(resultDs.Result[0].Folder_OID);
                folderType = FolderType.GetFolderType(folderDs.Folder[0].FolderType);
            }

            folderDs = Folders.GetFolders(folderType, false);
        }
        else
        {
            // With folders supplied, the type comes from the supplied row matching the first
            // result's folder and falls back to Result when no row matches.
            folderType = FolderType.Result;
            if (resultDs.Result.Count > 0)
            {
                var folderRow = folderDs.Folder.FindByFolder_OID(resultDs.Result[0].Folder_OID);
                if (folderRow != null)
                {
                    folderType = FolderType.GetFolderType(folderRow.FolderType);
                }
            }
        }
        // The tree's SearchChild(...).Path is used later to turn a Folder_OID into a readable
        // path; an unknown OID gives "Unknown".
        var folderRoot = Folder.CreateFolderTree(folderDs, folderType);

        // Names the three sample relations handed to the bulk sample loader below.
        var sampleRelationNames = new HashSet<string>();
        sampleRelationNames.Add("Folder_Sample");
        sampleRelationNames.Add("Sample_Limits");
        sampleRelationNames.Add("Sample_Spectrum_Ext");

        var stopwatch = new Stopwatch();
        stopwatch.Start();
        // Reads the samples of all results in one call, skipping the ForRecipeExport set. Every
        // later standard, physical, predicted and target lookup works on this single SampleDS.
        var samples = Samples.GetSamplesByResult(resultDs, Samples.SamplesToIgnore.ForRecipeExport, sampleRelationNames);
        stopwatch.Stop();
        Log?.Info("Time to read all samples: " + stopwatch.ElapsedMilliseconds + "ms!");
        var nrSamples = samples.Sample.Count;
        Log?.Info("Number of Samples: " + nrSamples);
        // The same stopwatch times each bulk phase in turn, so it is reset after every log line.
        stopwatch.Reset();

        // used for "Used as Production" information (tinting results don't have a sample)
        var productionDS = new TintingDS();

        // Maps Result_OID to its production data row. When a result has several production rows,
        // the last one read overwrites the others.
        var production4Results = new System.Collections.Generic.Dictionary<Guid, TintingDS.ProductionDataRow>();
        if (includeProductionDetails)
        {
            stopwatch.Start();
            var tintingDO = new TintingDO();
            // Fills productionDS with the production data belonging to the results in resultDs.
            tintingDO.GetProductionDataByResults(productionDS, resultDs);
            stopwatch.Stop();
            Log?.Info("Time to read all ProductionData: " + stopwatch.ElapsedMilliseconds + "ms!");
            Log?.Info("Number of ProductionData: " + productionDS.ProductionData.Count);
            tintingDO.Dispose();
            stopwatch.Reset();

            foreach (var productionDataRow in productionDS.ProductionData)
            {
                production4Results[productionDataRow.Result_OID] = productionDataRow;
            }
        }

        //read for all results and productions at once, because there could be 100.000s results
        stopwatch.Start();
        // One criteria set covers both results and production data. Each criteria row gets a
        // running index, a table name and a record OID, so one GetProperty call fetches every
        // custom property. Without production details productionDS is empty and only "Result" rows
        // are added.
        var dsforCriteria = new PropertiesDS();

        var iRow = 0;
        foreach (var resultRow in resultDs.Result)
        {
            // Example: 3 results and 2 production rows give indexes 0–2 for "Result" and 3–4 for
            // "ProductionData".
            dsforCriteria.RetrieveCriteria.AddRetrieveCriteriaRow(iRow++, "Result", resultRow.Result_OID);
        }

        foreach (var productionRow in productionDS.ProductionData)
        {
            dsforCriteria.RetrieveCriteria.AddRetrieveCriteriaRow(iRow++, "ProductionData", productionRow.ProductionData_OID);
        }

        using (var customPropertiesDO = new Selratia.DataLayer.CustomPropertiesDO())
        {
            // The data object is disposed by the using block right after the single bulk read.
            customPropertiesDO.GetProperty(dsforCriteria);
        }

        stopwatch.Stop();
        Log?.Info($"Time to read all custom properties: {stopwatch.ElapsedMilliseconds}ms!");
        Log?.Info("Number of custom properties: " + dsforCriteria.Property.Count);
        stopwatch.Reset();

        //build a lookup table for the properties with the got record_oid as key
        var oid2PropertyRowsMap = new Dictionary<Guid, IList<PropertiesDS.PropertyRow>>();
        foreach (var propertyRow in dsforCriteria.Property)
        {
            var resultOid = propertyRow.Record_OID;
            // Creates the list on the first property of each record; later properties of the same
            // record are appended.
            if (!oid2PropertyRowsMap.ContainsKey(resultOid))
            {
                oid2PropertyRowsMap[resultOid] = new List<PropertiesDS.PropertyRow>();
            }

            oid2PropertyRowsMap[resultOid].Add(propertyRow);
        }

        // Target data set; recipe rows are added only at the end of a successful iteration, and
        // the duplicate-ID check reads it.
        var exportRecipeDS = new ExportRecipeDS();
        var iResult = 0;
        stopwatch.Reset();
        stopwatch.Start();

        // Total used both for the progress percentage and for the error-tolerance threshold in the
        // catch block.
        var resultsCount = resultDs.Result.Count;

        foreach (var resultRow in resultDs.Result)
        {
            // Any exception inside one result is caught below. The result is recorded in errorRows
            // and the loop goes on with the next result, until the error threshold is passed.
            try
            {
                var resultOid = resultRow.Result_OID;
                Log?.Debug("processing resultRow: " + resultOid);

                if (!resultRow.IsNameNull())
                {
                    // Read only for the log line; a null Folder_OID logs as Guid.Empty.
                    var folderOID = Guid.Empty;
                    if (!resultRow.IsFolder_OIDNull())
                    {
                        folderOID = resultRow.Folder_OID;
                    }
                    Log?.Info("processing resultRow.Name: " + resultRow.Name + " OID:" + resultOid + " folder: " + folderOID);
                }

                //the ResultCode was added with version 2.0.0 and thus could be null
                if (resultRow.IsResultCodeNull() || resultRow.ResultCode?.Length == 0)
                {
                    // Rows lacking a code get one generated from their OID. The code becomes the
                    // exported recipe ID and the key of the duplicate check below.
                    resultRow.ResultCode = AddResultCodeToRecipe(resultOid);
                }

                inplaceBlobber.LoadBlob(resultRow,
                    BlobType.ResultTemplateData);
                // The materialized template BO gives access to the template OID stored with the
                // recipe.
                var templateDS = (Selratia.Biz.Temporary.ColormatchTemplateBO)Materialize(resultRow.TemplateData, typeof(Selratia.Biz.Temporary.ColormatchTemplateBO));

                // Stays "Undefined" with an empty name when the blob has no template row or the
                // template result no longer exists.
                var templateId = "Undefined"; //then I would propose Undefined here as template ID
                var templateName = "";

                //the Blob contains sometimes no TemplateDataRow
                if (templateDS.TemplateData.Count != 0)
                {
                    var templateOID = templateDS.TemplateData[0].Template_OID;
                    Log?.Debug("templateOID: " + templateOID);

                    ResultDS templateDsClone;
                    // A template shared by many recipes is fetched from the store only once per
                    // call.
                    if (oid2ResultDs.TryGetValue(templateOID, out var templateOldDsClone))
                    {
                        templateDsClone = templateOldDsClone;
                    }
                    else
                    {
                        using (var template = new Template())
                        {
                            templateDsClone = template.GetTemplate(templateOID);
                        }

                        // The fetched result set is cached even when it holds no rows, so a
                        // missing template is not re-queried for every recipe that uses it.
                        oid2ResultDs[templateOID] = templateDsClone;
                    }

                    if (templateDsClone.Result.Count > 0)
                    {
                        var templateResult = templateDsClone.Result[0];

                        // Template results without a code get one generated the same way as
                        // recipes, and that code becomes the exported template ID.
                        if (templateResult.IsResultCodeNull() || templateResult.ResultCode.Length == 0)
                        {
                            templateResult.ResultCode = AddResultCodeToRecipe(templateOID);
                        }

                        templateId = templateResult.ResultCode;
                        templateName = templateResult.IsNameNull() ? "" : templateResult.Name;
                    }
                    else
                    {
                        Log?.Info($"Template with OID={templateOID} does not exist. It is used by recipe {resultRow.Name}");
                    }
                }

                var standardID = "";
                var standardName = "";
                var sampleDSclone = "";

                // These stay null when the result has no standard sample.
                SampleDS.SampleRow standardRow = null;
                ColorCoordinateEx standardCC = null;
                SampleBO standardSampleDS = null;

                if (!resultRow.IsStandard_Sample_OIDNull())
                {
                    // The standard is taken from the bulk-loaded samples, not fetched again.
                    standardRow = samples.Sample.FindBySample_OID(resultRow.Standard_Sample_OID);
                    standardName = standardRow.IsNameNull() ? "" : standardRow.Name;
                    Log?.Debug("standard: " + resultRow.Standard_Sample_OID + " " + standardName);
                    // standardID fallback chain: SampleCode; else a non-empty ID, which is also
                    // written back into SampleCode; else the standard's name.
                    if (standardRow.IsSampleCodeNull())
                    {
                        if (!standardRow.IsIDNull() && standardRow.ID.Length > 0)
                        {
                            standardID = standardRow.ID;
                            standardRow.SampleCode = standardID;
                        }
                        else
                        {
                            standardID = standardName;
                        }
                    }
                    else
                    {
                        standardID = standardRow.SampleCode;
                    }

                    // Last resort when code, ID and name are all empty: the lowercase OID string
                    // is stored as both SampleCode and ID. Example: name "", ID null, SampleCode
                    // null gives the OID text.
                    if (string.IsNullOrEmpty(standardID))
                    {
                        var standardSampleOID = standardRow.Sample_OID;
                        standardID = standardSampleOID.ToString().ToLower();
                        standardRow.SampleCode = standardID;
                        standardRow.ID = standardID;
                    }

                    // The standard counts as missing when it has no sample or spectrum row. Then
                    // sampleDSclone is built from an empty string and standardCC stays null.
                    standardSampleDS = samples.SelectSample_BySample_OID(standardRow.Sample_OID);

                    if (standardSampleDS.Sample.Count == 0 || standardSampleDS.Spectrum.Count == 0)
                    {
                        standardSampleDS = null;
                    }

                    // sampleDSclone holds the decrypted over-white spectrum string of the
                    // standard; it is exported as the standard spectrum column.
                    sampleDSclone = standardSampleDS == null ? "" : standardSampleDS.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;
                    sampleDSclone = SpectrumEncryptDecrypt.DecryptSpectrumString(sampleDSclone);

                    if (standardSampleDS != null)
                    {
                        // Color coordinates use the default calculation condition and the
                        // band-pass state of the standard's first spectrum conditions.
                        standardCC = ColorCoordinateEx.GetColorCoordinates(SpectrumHelper.SpectrumStringToArray(sampleDSclone), new SpectrumDescriptorImpl(standardSampleDS.OverWhiteSpectrum.GetDefaultSpectrumRow()), CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND, standardSampleDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                    }
                }

                // The duplicate check only sees recipe IDs of results already added in this call.
                if (exportRecipeDS.Recipe.FindByRecipeID(resultRow.ResultCode) is not null)
                {
                    if (ignoreDoublets)
                    {
                        // With ignoreDoublets the recipe gets a new code derived from its OID and
                        // old code, and the export goes on.
                        resultRow.ResultCode = ResultExtensions.CreateNewResultCode(resultOid, resultRow.ResultCode);
                    }
                    else
                    {
                        if (showMessages)
                        {
                            // The folder path and recipe name are only resolved to build the
                            // message and log line.
                            var ancestor = folderRoot.SearchChild(resultRow.Folder_OID);
                            var folderNameRow = ancestor == null ? "Unknown" : ancestor.Path;
                            var path = resultRow.IsNameNull() ? folderNameRow + "/?" : folderNameRow + "/" + resultRow.Name;
                            Log?.Info("RECIPE_ID_NOT_UNIQUE " + resultRow.ResultCode + "recipe: " + path);
                            var errorArray = new[]
                            {
                                "RECIPE_ID_NOT_UNIQUE",
                                "INFORMATION",
                                resultRow.ResultCode ?? "",
                                resultRow.IsNameNull() ? "?" : resultRow.Name,
                            };
                            // Stops the whole export, discarding the recipes built so far;
                            // errorRows is still returned.
                            return (null, -1, errorArray, errorRows);
                        }

                        // Without messages a duplicate still stops the export, but with an empty
                        // message array.
                        return (null, -1, Array.Empty<string>(), errorRows);
                    }
                }

                Log?.Debug("physical or predicted?");

                // now try to obtain the sample
                var sampleOid = Guid.Empty;
                SampleBO physicalSampleDS = null;

                // The physical sample is kept only if it exists in the bulk set and has both
                // sample and spectrum rows.
                if (!resultRow.IsPhysical_Sample_OIDNull())
                {
                    var sampleExits = samples.Sample.FindBySample_OID(resultRow.Physical_Sample_OID);
                    if (sampleExits is not null)
                    {
                        sampleOid = resultRow.Physical_Sample_OID;
                        physicalSampleDS = samples.SelectSample_BySample_OID(sampleOid);

                        if (physicalSampleDS.Sample.Count == 0 || physicalSampleDS.Spectrum.Count == 0)
                        {
                            physicalSampleDS = null;
                        }
                    }
                }

                // Checked after the physical sample, so when both OIDs exist sampleOid ends up as
                // the predicted sample while physicalSampleDS still holds the physical one.
                if (!resultRow.IsPredicted_Sample_OIDNull())
                {
                    var sampleExits = samples.Sample.FindBySample_OID(resultRow.Predicted_Sample_OID);
                    if (sampleExits is not null)
                    {
                        sampleOid = resultRow.Predicted_Sample_OID;
                    }
                }

                Log?.Debug("sampleOID " + sampleOid);
                // With neither OID present the lookup uses Guid.Empty.
                var sampleDS = samples.SelectSample_BySample_OID(sampleOid);

                // A sample without sample, spectrum or solid-recipe rows skips the whole result.
                // No recipe row is written and it is not counted as an error.
                if (sampleDS.Sample.Count == 0 || sampleDS.Spectrum.Count == 0 || sampleDS.SolidRecipe.Count == 0)
                {
                    Log?.Warn("An 'empty' Sample. We cannot use it ==> Ignore the whole recipe");
                    continue;
                }

                Log?.Debug("Extract the spectrum from both recipes");
                // predictedSpectrumString holds the decrypted over-white spectrum of the physical
                // sample, or the decrypted empty string when there is none.
                var predictedSpectrumString = physicalSampleDS == null ? "" : physicalSampleDS.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;
                predictedSpectrumString = SpectrumEncryptDecrypt.DecryptSpectrumString(predictedSpectrumString);

                // physicalRow, physicalCc and physicalSpectrumArray stay null without a physical
                // sample. The recipe row then receives zeros, which are nulled out after the row
                // is added.
                var physicalRow = physicalSampleDS?.Sample[0];
                ColorCoordinateEx physicalCc = null;
                double[] physicalSpectrumArray = null;
                if (physicalSampleDS != null)
                {
                    physicalSpectrumArray = SpectrumHelper.SpectrumStringToArray(predictedSpectrumString);
                    physicalCc = ColorCoordinateEx.GetColorCoordinates(physicalSpectrumArray, new SpectrumDescriptorImpl(physicalSampleDS.OverWhiteSpectrum.GetDefaultSpectrumRow()), CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                        physicalSampleDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                }

                var sampleSpectrumString = sampleDS.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;

                sampleSpectrumString = SpectrumEncryptDecrypt.DecryptSpectrumString(sampleSpectrumString);

                var sampleRow = sampleDS.Sample[0];
                // The sample's spectrum array is the fallback spectrum for the metamerism
                // calculation when no physical spectrum exists.
                var sampleSpectrumArray = SpectrumHelper.SpectrumStringToArray(sampleSpectrumString);
                var sampleCC = ColorCoordinateEx.GetColorCoordinates(sampleSpectrumArray, new SpectrumDescriptorImpl(sampleDS.OverWhiteSpectrum.GetDefaultSpectrumRow()), CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                    sampleDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());

                var targetOid = Guid.Empty;
                SampleBO targetDS = null;

                //explicit target Sample exists
                if (!resultRow.IsTarget_Sample_OIDNull())
                {
                    var sampleExits = samples.Sample.FindBySample_OID(resultRow.Target_Sample_OID);
                    if (sampleExits is not null)
                    {
                        targetOid = resultRow.Target_Sample_OID;
                        targetDS = samples.SelectSample_BySample_OID(targetOid);

                        if (targetDS.Sample.Count == 0 || targetDS.Spectrum.Count == 0)
                        {
                            targetDS = null;
                        }
                    }
                }

                Log?.Debug("targetOID " + targetOid);

                //the SampleRow could actually be the corrected target 
                var targetSampleDSclone = targetDS == null ? "" : targetDS.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;
                // The target spectrum string is read before the render correction below, and it is
                // the string used for correctedCCe and for the metamerism reference.
                targetSampleDSclone = SpectrumEncryptDecrypt.DecryptSpectrumString(targetSampleDSclone);
                var targetRow = targetDS?.Sample[0];

                // Loads the calculation parameters blob, which supplies the render correction
                // type, the volumetric flag, the limits source and the lights.
                inplaceBlobber.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
                var calculationParametersDS = (Selratia.Biz.Temporary.CalculationParametersBO)Materialize(resultRow.CalculationParameters, typeof(Selratia.Biz.Temporary.CalculationParametersBO));

                //set whether the target Sample or the optional rendered target sample should be used for further calculations
                var coordCalcCond = CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
                ColorCoordinateEx correctedCCe = null;
                if (targetDS != null)
                {
                    // Applies the render correction type from the calculation parameters to the
                    // target, then recalculates its Lab and color preview.
                    targetDS.CopySampleToCorrected(targetDS, calculationParametersDS.GetRenderCorrectionType());

                    //re-calculate because we actually do not export spectra and thus have to calculate color and Lab
                    targetDS.CalculateLabAndColorPreview(true);

                    correctedCCe = ColorCoordinateEx.GetColorCoordinates(SpectrumHelper.SpectrumStringToArray(targetSampleDSclone), new SpectrumDescriptorImpl(targetDS.OverWhiteSpectrum.GetDefaultSpectrumRow()), coordCalcCond,
                        targetDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                }

                //for volumetric formulation we need the correct LightnessShift, so we need to determine the thickness of the target Sample
                var thickness = targetDS == null || targetDS.Sample[0].IsThicknessNull() ? 0 : targetDS.Sample[0].Thickness;

                //colorantSetDS
                Log?.Debug("Get Colorant Set");
                // Resolved for every result; the default folder access group OID serves both the
                // colorant set load and the exported group name.
                var appState = ServiceLocator.ObjectFactory.Create<IUserState>();
                var defaultFolderAccessGroupOid = appState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());

                //preload the ColorantSet with the most needed infos
                ColorantSetBO myColorantSetBO;
                // On a cache miss the colorant set is loaded with the result's industry and
                // subindustry, Guid.Empty, the default group and the ingredient visibility group.
                // It is then cached under the result's ColorantSet key.
                if (key2ColorantSetBo.TryGetValue(resultRow.ColorantSet, out var bo))
                {
                    myColorantSetBO = bo;
                }
                else
                {
                    var groupOid = defaultFolderAccessGroupOid;
                    var ingredientVisibilityGroupOid = appState.GetIngredientVisibilityGroupOid(CancellationToken.None);

                    myColorantSetBO = ColorantSets.GetColorantSetBo(resultRow.ColorantSet,
                        resultRow.Industry_OID,
                        resultRow.SubIndustry_OID,
                        Guid.Empty,
                        groupOid,
                        ingredientVisibilityGroupOid);

                    var com = new CombinatoricsParametersBO();
                    com.SetColorantSet(myColorantSetBO);

                    key2ColorantSetBo[resultRow.ColorantSet] = myColorantSetBO;
                }

                Log?.Debug("myColorantSetBO " + myColorantSetBO);
                // Copies fields from the colorant set onto the sample's solid recipe rows before
                // batch and cost calculations read them.
                sampleDS.CopySomeFieldsToSolidRecipe(myColorantSetBO);
                // An empty colorant set table exports the name "Unknown".
                var colorantSetName = myColorantSetBO.ColorantSet.Count == 0 ? "Unknown" : myColorantSetBO.ColorantSet[0].Name;

                var ancestorFolder = folderRoot.SearchChild(resultRow.Folder_OID);
                var folderName = ancestorFolder == null ? "Unknown" : ancestorFolder.Path;

                //and than formulationParameter
                Log?.Debug("Load the Formulations");
                inplaceBlobber.LoadBlob(resultRow,
                    BlobType.ResultFormulationParameters);
                // The formulation parameters BO is expected to hold at least one
                // FormulationParameter row; its first row drives every calculation below.
                var formulationParameterDS = (Selratia.Biz.Temporary.FormulationParametersBO)Materialize(resultRow.FormulationParameters, typeof(Selratia.Biz.Temporary.FormulationParametersBO));
                var formulationParameterRow = formulationParameterDS.FormulationParameter[0];

                // A null batch mode is treated as 0. Mode 0 triggers the batch calculation on the
                // sample and the three-format concentration path further down.
                if (formulationParameterRow.IsBatchCalculationModeNull())
                {
                    formulationParameterRow.BatchCalculationMode = 0;
                }

                Log?.Debug("CalculationParametersColumn");
                inplaceBlobber.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
                var isVolumetric = calculationParametersDS.CalculationParameters[0].Volumetric;
                // LimitsFromStandard counts as false when it is null.
                var isLimitFromStandard = !calculationParametersDS.CalculationParameters[0].IsLimitsFromStandardNull() && calculationParametersDS.CalculationParameters[0].LimitsFromStandard;

                //cost
                Log?.Debug("cost");
                // One Formulation per result, bound to this result's colorant set; it is reused
                // for the batch calculations later.
                var myFormulation = new Selratia.BusinessLayer.Formulation(myColorantSetBO);
                if (formulationParameterRow.BatchCalculationMode == 0)
                {
                    myFormulation.CalculateBatch(sampleDS, formulationParameterDS, isVolumetric);
                }

                // The two CalculateCost calls differ only in the boolean argument, which gives the
                // standard-cost variant when false.
                var format1Cost = Selratia.BusinessLayer.Formulation.CalculateCost(
                    myColorantSetBO, formulationParameterDS, sampleDS, true, isVolumetric);
                var format2Cost = Selratia.BusinessLayer.Formulation.CalculateCost(
                    myColorantSetBO, formulationParameterDS, sampleDS, false, isVolumetric);

                double formulationCost;
                double standardFormulationCost;
                double reproductionCost;
                double reproductionStandardCost;

                // Second parameter object whose formulation type is switched to compute the cost
                // pair the stored type does not cover.
                var toTargetAndRepro = new Selratia.Biz.Temporary.FormulationParametersBO(formulationParameterDS);
                // Types 2 and 6 make the stored costs the reproduction costs, and the copy is set
                // to type 1 for the formulation costs. Any other type makes them formulation
                // costs, and the copy is set to type 2 for the reproduction costs.
                if (formulationParameterDS.FormulationParameter[0].FormulationType == 2 || formulationParameterRow.FormulationType == 6)
                {
                    reproductionCost = format1Cost;
                    reproductionStandardCost = format2Cost;
                    toTargetAndRepro.FormulationParameter[0].FormulationType = 1;
                    formulationCost = Selratia.BusinessLayer.Formulation.CalculateCost(
                        myColorantSetBO, toTargetAndRepro, sampleDS, true, isVolumetric);
                    standardFormulationCost = Selratia.BusinessLayer.Formulation.CalculateCost(
                        myColorantSetBO, toTargetAndRepro, sampleDS, false, isVolumetric);
                }
                else
                {
                    formulationCost = format1Cost;
                    standardFormulationCost = format2Cost;

                    toTargetAndRepro.FormulationParameter[0].FormulationType = 2;
                    reproductionCost = Selratia.BusinessLayer.Formulation.CalculateCost(
                        myColorantSetBO, toTargetAndRepro, sampleDS, true, isVolumetric);
                    reproductionStandardCost = Selratia.BusinessLayer.Formulation.CalculateCost(
                        myColorantSetBO, toTargetAndRepro, sampleDS, false, isVolumetric);
                }

                // Sum of the sample's solid-recipe concentrations, exported as an
                // invariant-culture string.
                var totalConcentration = sampleDS.SolidRecipe.Sum(t => t.Concentration);

                // MasterBatch_Dosage is formatted with at most two decimals in invariant culture,
                // for example 12.5 gives "12.5" and 3 gives "3"; a null value exports "".
                var volcon = formulationParameterRow.IsMasterBatch_DosageNull() ? "" : formulationParameterRow.MasterBatch_Dosage.ToString("0.##", CultureInfo.InvariantCulture);

                // Each opacity stays null unless its sample has both over-white and over-black
                // spectra. It is computed from the first Y value of each.
                double? predictedOpacity = null, sampleOpacity = null, targetOpacity = null, standardOpacity = null;

                if (sampleRow is not null)
                {
                    if (sampleDS.OverWhiteSpectrum != null && sampleDS.HasOverBlackSpectra)
                    {
                        var overWhiteY = sampleDS.OverWhiteSpectrum.GetOverWhiteSpectrumY(0);
                        var overBlackY = sampleDS.OverBlackSpectrum.GetOverBlackSpectrumY(0);
                        predictedOpacity = contrastOpacityTransparencyCalculator.Opacity(overWhiteY, overBlackY);
                    }
                }

                if (physicalRow is not null)
                {
                    if (physicalSampleDS?.OverWhiteSpectrum != null && physicalSampleDS.HasOverBlackSpectra)
                    {
                        var overWhiteY = physicalSampleDS.OverWhiteSpectrum.GetOverWhiteSpectrumY(0);
                        var overBlackY = physicalSampleDS.OverBlackSpectrum.GetOverBlackSpectrumY(0);
                        sampleOpacity = contrastOpacityTransparencyCalculator.Opacity(overWhiteY, overBlackY);
                    }
                }

                if (targetRow is not null)
                {
                    if (targetDS?.OverWhiteSpectrum != null && targetDS.HasOverBlackSpectra)
                    {
                        var overWhiteY = targetDS.OverWhiteSpectrum.GetOverWhiteSpectrumY(0);
                        var overBlackY = targetDS.OverBlackSpectrum.GetOverBlackSpectrumY(0);
                        targetOpacity = contrastOpacityTransparencyCalculator.Opacity(overWhiteY, overBlackY);
                    }
                }

                if (standardRow is not null)
                {
                    if (standardSampleDS?.OverWhiteSpectrum != null && standardSampleDS.HasOverBlackSpectra)
                    {
                        var overWhiteY = standardSampleDS.OverWhiteSpectrum.GetOverWhiteSpectrumY(0);
                        var overBlackY = standardSampleDS.OverBlackSpectrum.GetOverBlackSpectrumY(0);
                        standardOpacity = contrastOpacityTransparencyCalculator.Opacity(overWhiteY, overBlackY);
                    }
                }

                Log?.Debug($"ExportRecipeDS Opacity values: predictedOpacity: {predictedOpacity}; sampleOpacity: {sampleOpacity}; targetOpacity: {targetOpacity}; standardOpacity: {standardOpacity}");

                // The spectrum measured for metamerism prefers the physical sample's spectrum and
                // falls back to the sample's spectrum.
                double[] spectrumArray = null;
                if (physicalRow is not null && physicalSpectrumArray != null)
                {
                    spectrumArray = physicalSpectrumArray;
                }
                else if (sampleRow is not null)
                {
                    spectrumArray = sampleSpectrumArray;
                }

                string light;
                string light1;
                string light2;

                // Lights come from the standard's and target's limits only when limits come from
                // the standard and both have limit rows. Otherwise the calculation parameters
                // provide at least three lights, or the defaults D50, A and F11 are used.
                if (isLimitFromStandard && standardSampleDS?.Sample_Limits != null && standardSampleDS.Sample_Limits.Count > 0
                    && targetDS?.Sample_Limits != null && targetDS.Sample_Limits.Count > 0)
                {
                    light = standardSampleDS.Sample_Limits[0].Light;
                    light1 = targetDS.Sample_Limits[0].MetamerismLight_1;
                    light2 = targetDS.Sample_Limits[0].MetamerismLight_2;
                }
                else
                {
                    var lightRows = calculationParametersDS.CalculationParameters[0].GetLightRows();
                    if (lightRows.Length < 3)
                    {
                        light = StdIlluminant.D50;
                        light1 = StdIlluminant.A;
                        light2 = StdIlluminant.F11;
                    }
                    else
                    {
                        light = lightRows[0].Illuminant;
                        light1 = lightRows[1].Illuminant;
                        light2 = lightRows[2].Illuminant;
                    }
                }

                // Both indices stay NaN when any step of the calculation throws, for example
                // without a target or standard sample. The failure is logged and the recipe is
                // still exported.
                var mi1 = double.NaN;
                var mi2 = double.NaN;
                try
                {
                    var standard = SpectrumHelper.SpectrumStringToArray(targetSampleDSclone);
                    // The observer comes from the target's first limit row, or from the default
                    // calculation condition.
                    var observer = targetDS?.Sample_Limits != null && targetDS.Sample_Limits.Count >= 1 ? targetDS.Sample_Limits[0].Observer : coordCalcCond.Observer;
                    var light01 = lightFactory.GetInstance(spectrumArray.Length, observer, light, standardSampleDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());

                    // Reference-light coordinates: the measured spectrum with the standard's
                    // band-pass state and the target spectrum with the target's. The test-light
                    // coordinates below use light1 and light2.
                    var targetColorCoordinate = colorCoordinateCalculator.ColorCoordFromSpectrum(spectrumArray, light01, false, standardSampleDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                    var light02 = lightFactory.GetInstance(standard.Length, observer, light, targetDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());

                    var standardColorCoordinate = colorCoordinateCalculator.ColorCoordFromSpectrum(standard, light02, false, targetDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                    var light03 = lightFactory.GetInstance(standard.Length, observer, light1, targetDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                    var ccStandardLight11 = colorCoordinateCalculator.ColorCoordFromSpectrum(standard, light03, false, targetDS.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());

                    var light04 = lightFactory.GetInstance(spectrumArray.Length, observer, light1, BandpassCorrectedState.Corrected);
                    var ccTargetLight11 = colorCoordinateCalculator.ColorCoordFromSpectrum(spectrumArray, light04, false, BandpassCorrectedState.Corrected);
                    var light05 = lightFactory.GetInstance(standard.Length, observer, light2, BandpassCorrectedState.Corrected);
                    var ccStandardLightA = colorCoordinateCalculator.ColorCoordFromSpectrum(standard, light05, false, BandpassCorrectedState.Corrected);
                    var light06 = lightFactory.GetInstance(spectrumArray.Length, observer, light2, BandpassCorrectedState.Corrected);
                    var ccTargetLightA = colorCoordinateCalculator.ColorCoordFromSpectrum(spectrumArray, light06, false, BandpassCorrectedState.Corrected);

                    // mi1 compares the shift from light to light1 for target and measured
                    // spectrum; mi2 does the same for light2.
                    mi1 = colorimetryEngine.IndexOfMetamerism(standardColorCoordinate.LabCh, ccStandardLight11.LabCh, targetColorCoordinate.LabCh, ccTargetLight11.LabCh);
                    mi2 = colorimetryEngine.IndexOfMetamerism(standardColorCoordinate.LabCh, ccStandardLightA.LabCh, targetColorCoordinate.LabCh, ccTargetLightA.LabCh);
                }
                catch (Exception ex)
                {
                    Log?.Error("Cannot calculate mi1 & mi2", ex);
                }

                // Exported as the enum name string, not the number.
                var type = (RECIPE_TYPE)resultRow.RecipeType;

                // Titer is 0 when there is no target or the target has no titer.
                var titer = targetDS == null || targetDS.Sample[0].IsTiterNull() ? 0 : targetDS.Sample[0].Titer;

                // use GroupName instead of GroupOid
                var groupName = ServiceLocator.ObjectFactory.Create<IColibriUserGroupCache>().GetGroupName(defaultFolderAccessGroupOid, CancellationToken.None);
                Log?.Debug("ExportRecipeDS AddRecipeRow");
                // Missing physical and target data are passed as 0 or empty strings. The physical
                // columns are nulled after the add so that these zeros do not appear as values.
                var recipeRow = exportRecipeDS.Recipe.AddRecipeRowWithSampleIdOpacity(
                    resultRow.ResultCode,
                    resultRow.Name.Trim(),
                    templateId,
                    templateName.Trim(),
                    standardID,
                    standardName.Trim(),
                    colorantSetName.Trim(),
                    folderName,
                    resultRow.IsMemoNull() ? "" : resultRow.Memo.Trim(),
                    type.ToString(),
                    resultRow.Sequence,
                    sampleSpectrumString,
                    sampleRow.L, sampleRow.a, sampleRow.b, sampleRow.C, sampleRow.h,
                    sampleCC.X, sampleCC.Y, sampleCC.Z, sampleCC.x, sampleCC.y, sampleCC.R, sampleCC.G, sampleCC.B,
                    sampleRow.IsContrastNull() ? 0 : sampleRow.Contrast,
                    predictedSpectrumString,
                    physicalRow == null ? 0 : physicalRow.L,
                    physicalRow == null ? 0 : physicalRow.a,
                    physicalRow == null ? 0 : physicalRow.b,
                    physicalRow == null ? 0 : physicalRow.C,
                    physicalRow == null ? 0 : physicalRow.h,
                    physicalCc == null ? 0 : physicalCc.X,
                    physicalCc == null ? 0 : physicalCc.Y,
                    physicalCc == null ? 0 : physicalCc.Z,
                    physicalCc == null ? 0 : physicalCc.x,
                    physicalCc == null ? 0 : physicalCc.y,
                    physicalCc == null ? 0 : physicalCc.R,
                    physicalCc == null ? 0 : physicalCc.G,
                    physicalCc == null ? 0 : physicalCc.B,
                    physicalRow == null ? 0 : physicalRow.IsContrastNull() ? 0 : physicalRow.Contrast,
                    formulationCost, standardFormulationCost, reproductionCost, reproductionStandardCost,
                    groupName,
                    resultRow.CreationDate, resultRow.ModificationDate,
                    targetSampleDSclone,
                    targetRow == null ? 0 : targetRow.L,
                    targetRow == null ? 0 : targetRow.a,
                    targetRow == null ? 0 : targetRow.b,
                    targetRow == null ? 0 : targetRow.C,
                    targetRow == null ? 0 : targetRow.h,
                    correctedCCe == null ? 0 : correctedCCe.X,
                    correctedCCe == null ? 0 : correctedCCe.Y,
                    correctedCCe == null ? 0 : correctedCCe.Z,
                    correctedCCe == null ? 0 : correctedCCe.x,
                    correctedCCe == null ? 0 : correctedCCe.y,
                    correctedCCe == null ? 0 : correctedCCe.R,
                    correctedCCe == null ? 0 : correctedCCe.G,
                    correctedCCe == null ? 0 : correctedCCe.B,
                    targetRow == null ? 0 : targetRow.IsContrastNull() ? 0 : targetRow.Contrast,
                    totalConcentration.ToString(CultureInfo.InvariantCulture),
                    sampleDSclone,
                    standardRow.L, standardRow.a, standardRow.b, standardRow.C, standardRow.h,
                    standardCC.X, standardCC.Y, standardCC.Z, standardCC.x, standardCC.y, standardCC.R, standardCC.G, standardCC.B,
                    standardRow.IsContrastNull() ? 0 : standardRow.Contrast,
                    thickness,
                    volcon,
                    physicalRow == null ? string.Empty : physicalRow.IsIDNull() ? string.Empty : physicalRow.ID,
                    physicalRow == null ? string.Empty : physicalRow.IsNameNull() ? string.Empty : physicalRow.Name,
                    predictedOpacity,
                    sampleOpacity,
                    targetOpacity,
                    standardOpacity,
                    mi1, mi2,
                    titer);

                // Without a physical sample the Sample_* color columns, SampleID and SampleName
                // are set to null in place of the placeholder zeros.
                if (physicalRow == null)
                {
                    recipeRow.SetSample_LNull();
                    recipeRow.SetSample_aNull();
                    recipeRow.SetSample_bNull();
                    recipeRow.SetSample_CNull();
                    recipeRow.SetSample_hNull();
                    recipeRow.SetSample_XNull();
                    recipeRow.SetSample_YNull();
                    recipeRow.SetSample_ZNull();
                    recipeRow.SetSample_xNull();
                    recipeRow.SetSample_yNull();
                    recipeRow.SetSample_RNull();
                    recipeRow.SetSample_GNull();
                    recipeRow.SetSample_BNull();
                    recipeRow.SetSampleIDNull();
                    recipeRow.SetSampleNameNull();
                }

                Log?.Debug("Update the price");
                // Prices are copied into the solid recipe after the recipe row is written.
                SampleBO.CopyIngredientPriceToSolidRecipe(sampleDS, myColorantSetBO);

                //calc different concentrations
                Log?.Debug("CalculateBatch");
                // Three SampleBO instances built from the sample, one for each concentration
                // format.
                var concentrationFormat1 = new SampleBO(sampleDS);
                var concentrationFormat2 = new SampleBO(sampleDS);
                var concentrationReproduction = new SampleBO(sampleDS);

                // Mode 0, no physical sample, or a physical sample without recipe rows computes
                // the three formats directly. Otherwise they are derived through
                // CalculateFormulationConcentration from the physical and sample recipes.
                if (formulationParameterRow.BatchCalculationMode == 0 || physicalSampleDS == null || physicalSampleDS.SolidRecipe.Count == 0)
                {
                    // Zeroes FormulationConcentration_1 on every solid recipe row of sampleDS
                    // before the three batch calculations.
                    foreach (var solidRecipeRow in sampleDS.SolidRecipe)
                    {
                        solidRecipeRow.FormulationConcentration_1 = 0;
                    }

                    // The shared parameter row's type is switched to 1, 2 and 3 in turn, one batch
                    // per copy. It is restored so the row keeps its stored type afterwards.
                    var tempFormulationType = formulationParameterRow.FormulationType;
                    formulationParameterRow.FormulationType = 1;
                    myFormulation.CalculateBatch(concentrationFormat1, formulationParameterDS, isVolumetric);

                    formulationParameterRow.FormulationType = 2;
                    myFormulation.CalculateBatch(concentrationFormat2, formulationParameterDS, isVolumetric);

                    formulationParameterRow.FormulationType = 3;
                    myFormulation.CalculateBatch(concentrationReproduction, formulationParameterDS, isVolumetric);

                    formulationParameterRow.FormulationType = tempFormulationType;

                    // Converts the second format to volumetric content; the ingredient rows read
                    // VolumetricContent from this copy.
                    Selratia.BusinessLayer.Formulation.FromSolidsToVolumetricContent(concentrationFormat2);
                }
                else
                {
                    // Working parameter object handed to CalculateFormulationConcentration with
                    // the three copies it fills.
                    var workingFormulationParameterDS = new Selratia.Biz.Temporary.FormulationParametersBO(formulationParameterDS);

                    CalculateFormulationConcentration(myFormulation, workingFormulationParameterDS, physicalSampleDS, sampleDS,
                        concentrationFormat1, concentrationFormat2, concentrationReproduction, isVolumetric,
                        myColorantSetBO.GetSubIndustryOrDefault());
                }

                Log?.Debug("for all SolidRecipe");

                //add missing solvent row
                //if ink color, then add a solvent row
                if (myColorantSetBO.GetSubIndustryOrDefault().Industry().IsInkIndustry)
                {
                    if (sampleDS.SolidRecipe.ToArray().All(i => i.GetIngredientType() != IngredientType.Solvent))
                    {
                        sampleDS.Sample[0].AddSolvent(myColorantSetBO.GetSolventName());
                    }
                }

                // Indexed loop because each sample row is paired by position with the rows of the
                // three concentration copies.
                for (var index = 0; index < sampleDS.SolidRecipe.Count; index++)
                {
                    var srRow = sampleDS.SolidRecipe[index];

                    var ingredientRow = myColorantSetBO.Ingredient.FindByIngredient_OID(srRow.Ingredient_OID);
                    Log?.Debug("Ingredient_OID " + srRow.Ingredient_OID);
                    if (ingredientRow == null)
                    {
                        // Missing ingredients of types 6, 7 and 8 get a row created in the
                        // colorant set BO. Any other missing ingredient stops the export when
                        // messages are on, or skips only this ingredient row when they are off.
                        if (srRow.Ingredient_Type == 6 || srRow.Ingredient_Type == 8 || srRow.Ingredient_Type == 7)
                        {
                            ingredientRow = myColorantSetBO.CreateIngredientRow(srRow);
                        }
                        else
                        {
                            var path = resultRow.IsNameNull() ? folderName + "/?" : folderName + "/" + resultRow.Name;
                            Log?.Info("INGREDIENT_NOT_FOUND " + path + "-> Ingredient: " + srRow.IngredientName + " oid:" + srRow.Ingredient_OID + " cs:" + myColorantSetBO.ColorantSet[0].Name);
                            if (showMessages)
                            {
                                var errorArray = new[]
                                {
                                    "INGREDIENT_NOT_FOUND",
                                    "INFORMATION",
                                    srRow.IngredientName,
                                    path,
                                };
                                return (null, -1, errorArray, errorRows);
                            }

                            continue;
                        }
                    }

                    string productCode;
                    if (ingredientRow.IsProductCodeNull() || ingredientRow.ProductCode.Length == 0)
                    {
                        // Missing product codes are built from the last 12 characters of the OID's
                        // 36-character text, upper-cased. For example an OID ending
                        // "-0123456789ab" gives "0123456789AB". The colorant set is saved each
                        // time one is generated.
                        productCode = ingredientRow.Ingredient_OID.ToString().Substring(24, 12).ToUpper();
                        ingredientRow.ProductCode = productCode;
                        ColorantSets.SaveColorantSet(myColorantSetBO);
                    }
                    else
                    {
                        productCode = ingredientRow.ProductCode;
                    }

                    // ElementAtOrDefault returns null when a copy has fewer rows than sampleDS.
                    // The columns drawn from it then export "0".
                    var crForFormulationConcentration_1 = concentrationFormat1.SolidRecipe.ElementAtOrDefault(index);
                    var crForConcentration = concentrationFormat2.SolidRecipe.ElementAtOrDefault(index);
                    var crForFormulationConcentration = concentrationReproduction.SolidRecipe.ElementAtOrDefault(index);

                    //get datatable
                    var ingredientDataTable = exportRecipeDS.Ingredient;

                    // Numeric columns use up to six decimals in invariant culture and "0" for
                    // null. The price uses Price, else GlobalPrice with two decimals, else "".
                    ingredientDataTable.AddIngredientRow(
                        recipeRow,
                        productCode,
                        ingredientRow.Name.Trim(),
                        ingredientRow.IsTradeNameNull() ? "" : ingredientRow.TradeName,
                        srRow.IsConcentrationNull() ? "0" : srRow.Concentration.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsFormulationConcentrationNull() ? "0" : crForFormulationConcentration_1.FormulationConcentration.ToString("0.######", CultureInfo.InvariantCulture),
                        crForConcentration is null || crForConcentration.IsFormulationConcentrationNull() ? "0" : crForConcentration.FormulationConcentration.ToString("0.######", CultureInfo.InvariantCulture),

                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsHeavyInkAmountNull() ? "0" : crForFormulationConcentration_1.HeavyInkAmount.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsPRInkAmountNull() ? "0" : crForFormulationConcentration_1.PRInkAmount.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsPasteInkAmountNull() ? "0" : crForFormulationConcentration_1.PasteInkAmount.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration is null || crForFormulationConcentration.IsFormulationConcentrationNull() ? "0" : crForFormulationConcentration.FormulationConcentration.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsFormulationConcentration_1Null() ? "0" : crForFormulationConcentration_1.FormulationConcentration_1.ToString("0.######", CultureInfo.InvariantCulture),
                        crForConcentration is null || crForConcentration.IsFormulationConcentration_1Null() ? "0" : crForConcentration.FormulationConcentration_1.ToString("0.######", CultureInfo.InvariantCulture),

                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsHeavyInkAdditionNull() ? "0" : crForFormulationConcentration_1.HeavyInkAddition.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsPRInkAdditionNull() ? "0" : crForFormulationConcentration_1.PRInkAddition.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration_1 is null || crForFormulationConcentration_1.IsPasteInkAdditionNull() ? "0" : crForFormulationConcentration_1.PasteInkAddition.ToString("0.######", CultureInfo.InvariantCulture),
                        crForFormulationConcentration is null || crForFormulationConcentration.IsFormulationConcentration_1Null() ? "0" : crForFormulationConcentration.FormulationConcentration_1.ToString("0.######", CultureInfo.InvariantCulture),
                        ingredientRow.IsPriceNull() ? (ingredientRow.IsGlobalPriceNull() ? "" : ingredientRow.GlobalPrice.ToString("0.##", CultureInfo.InvariantCulture)) : ingredientRow.Price.ToString("0.##", CultureInfo.InvariantCulture),
                        crForConcentration != null && crForConcentration.VolumetricContent != null ? crForConcentration.VolumetricContent.Value.ToString("0.######", CultureInfo.InvariantCulture) : "0",
                        srRow.GetIsFixedOrDefault(),
                        srRow.GetFixFormulationConcentration());
                }

                Log?.Debug("Insert the Physical Sample");
                // Exports the physical sample's own recipe into the Sample table of the same
                // recipe.
                if (physicalSampleDS is not null)
                {
                    foreach (var srRow in physicalSampleDS.SolidRecipe)
                    {
                        var ingredientRow = myColorantSetBO.Ingredient.FindByIngredient_OID(srRow.Ingredient_OID);
                        // A missing formulation type counts as Weight (f1 = weight, f2 = volume column), so the f1
                        // column is filled and f2 is left empty.
                        var sampleType = (FORMULATION_TYPE)(physicalRow.IsFormulationTypeNull() ? (int)FORMULATION_TYPE.Weight : physicalRow.FormulationType);
                        Log?.Debug("Ingredient_OID " + srRow.Ingredient_OID);
                        if (ingredientRow == null)
                        {
                            if (srRow.Ingredient_Type == 6 || srRow.Ingredient_Type == 8 || srRow.Ingredient_Type == 7)
                            {
                                ingredientRow = myColorantSetBO.CreateIngredientRow(srRow);
                            }
                            else
                            {
                                // Same missing-ingredient rule as above: stop with a message array
                                // when messages are on, otherwise skip only this row.
                                var path = resultRow.IsNameNull() ? folderName + "?" : folderName + "/" + resultRow.Name;
                                Log?.Info("INGREDIENT_NOT_FOUND " + path + "-> Ingredient: " + srRow.IngredientName);
                                if (showMessages)
                                {
                                    var errorArray = new[]
                                    {
                                        "INGREDIENT_NOT_FOUND",
                                        "INFORMATION",
                                        srRow.IngredientName,
                                        path,
                                    };
                                    return (null, -1, errorArray, errorRows);
                                }

                                continue;
                            }
                        }

                        string productCode;
                        if (ingredientRow.IsProductCodeNull() || ingredientRow.ProductCode.Length == 0)
                        {
                            productCode = ingredientRow.Ingredient_OID.ToString().Substring(24, 12).ToUpper();
                            ingredientRow.ProductCode = productCode;
                            ColorantSets.SaveColorantSet(myColorantSetBO);
                        }
                        else
                        {
                            productCode = ingredientRow.ProductCode;
                        }

                        //ingredients for Sample, calculated from physicalSample
                        var concentration = srRow.IsFormulationConcentrationNull() ? "0" : srRow.FormulationConcentration.ToString("0.######", CultureInfo.InvariantCulture);
                        // The same concentration string goes into only the f2 column for Volume
                        // and only the f1 column for Weight. Any other formulation type fills
                        // both.
                        var predictedxs = concentration;

                        exportRecipeDS.Sample.AddSampleRow(recipeRow,
                            productCode,
                            srRow.IngredientName.Trim(),
                            srRow.IsConcentrationNull() ? "0" : srRow.Concentration.ToString("0.######", CultureInfo.InvariantCulture),
                            sampleType == FORMULATION_TYPE.Volume ? "" : predictedxs/*Conc for f1*/,
                            sampleType == FORMULATION_TYPE.Weight ? "" : predictedxs/*Conc for f2*/
                        );
                    }
                }

                //add the CustomProperties to the ExportData
                Log?.Debug("AddCustomProperties");
                // Attaches the result's custom properties from the prebuilt map to this recipe
                // row.
                AddCustomProperties(resultOid, oid2PropertyRowsMap, exportRecipeDS, recipeRow);

                //Inserting productionData for the result, if available
                if (production4Results.TryGetValue(resultOid, out var productionDataRow))
                {
                    Log?.Debug("ProductionData");
                    var row = exportRecipeDS.ProductionData.NewProductionDataRow();
                    //copy all fields from the source row to the destination row
                    DataSetHelper.CopyTo(productionDataRow, row);
                    //do fix the recipeId
                    row.RecipeID = recipeRow.RecipeID;
                    // The copied row is added only after its RecipeID points to this export's
                    // recipe ID.
                    exportRecipeDS.ProductionData.AddProductionDataRow(row);

                    // The production row's own custom properties are attached to the same recipe
                    // row as the result's.
                    AddCustomProperties(productionDataRow.ProductionData_OID, oid2PropertyRowsMap, exportRecipeDS, recipeRow);
                }

                iResult++;
                // Example: 3 handled of 12 logs 25%.
                Log?.Info("nrRecipes handled: " + iResult + " of " + resultsCount + " = " + (100d * iResult / resultsCount) + "%");
            }
            catch (Exception ex)
            {
                Log?.Error("RecipeToXML exception in iteration over resultRows", ex);
                // The failed result keeps its partial effects, such as codes written back to rows,
                // but no recipe row is added for it.
                errorRows.Add(resultRow);
                // Integer threshold: with 100 results the limit is 5, so the sixth error aborts.
                // With fewer than 20 results the limit is 0, so the first error aborts.
                if (errorRows.Count > resultsCount / 20)
                {
                    Log?.Error("too many errors in iteration over resultRows => Stopping iteration!");
                    throw new Exception("RecipeToXML " + errorRows.Count + " exceptions in iteration over resultRows", ex);
                }
            }
        }

        stopwatch.Stop();
        Log?.Info("Time to process all results: " + stopwatch.ElapsedMilliseconds + "ms!");

        // Success returns the data set, 0 and an empty message array, plus any rows that failed
        // within the tolerance.
        return (exportRecipeDS, 0, Array.Empty<string>(), errorRows);
    }
    #endregion
}
}
