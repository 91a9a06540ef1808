/*
 * Exports colour-matching recipe results into an ExportRecipeDS dataset (recipe header, cost
 * figures, spectra and colour values, per-ingredient batch amounts, physical-sample ingredients,
 * custom properties and production data). It then writes that dataset as plain XML, as XSLT output
 * appended to a file, or as an XSLT-generated SQL script run against a database.
 * RecipeToXml(ResultDS, …) does the real work. The Guid overload feeds it the last row of one
 * result. RecipesOfFolderToVelnotecXml feeds it one recipe at a time from a three-task pipeline:
 * resolve folders, then load results, then export in parallel. The output target and its options
 * come from UserSettings.Instance, so the export file path must be set there before RecipeToXml
 * runs. Materialized blob objects are shared per instance through blobInstances, so changes made
 * to them carry over to later recipes whose blob text is identical.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Cet = Selratia.Biz.Temporary;

namespace Selratia.DataImport.PriroZa;

public class ProLeitRecipeExporterV4 : IProLeitRecipeExporter
{
    /// <summary>
    /// Created once per type through the service locator; if ObjectFactory is null when the type is
    /// initialized, Log stays null.
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ProLeitRecipeExporterV4));
    /// <summary>
    /// Static, so it is shared by every exporter instance; each folder export clears it at its
    /// start.
    /// </summary>
    private static readonly IDictionary<Guid, string> ColorantSetNameCache = new Dictionary<Guid, string>();
    private static readonly IDictionary<Guid, string> FolderNameCache = new Dictionary<Guid, string>();

    /// <summary>
    /// Maps raw blob text to the object Materialize built from it, for the lifetime of this
    /// instance. Recipes with identical blob text get the same object, so a field set on it while
    /// one recipe is processed is seen by the next.
    /// </summary>
    private readonly IDictionary<string, object> blobInstances = new Dictionary<string, object>();

    /// <summary>
    /// Set by the folder export to the requested output path; RecipeToXml itself reads the path
    /// from UserSettings.Instance.ExportFile.
    /// </summary>
    private string exportFile;

    /// <summary>
    /// Exports every recipe in the folder named by folderPathName and in all folders below it.
    /// folderPathName lists folder names from the result root downward, split on the first
    /// character of delimiter: "Lab:Blue" means child "Lab" of the root, then its child "Blue". At
    /// most maxDegreeOfParallelism recipes are exported at once, each through its own RecipeToXml
    /// call with messages off.
    /// </summary>
    public void RecipesOfFolderToVelnotecXml(string folderPathName, string exportFilePathName, int maxDegreeOfParallelism = 3, string delimiter = ":")
    {
        // Also stored in UserSettings because RecipeToXml and CheckExportSettings take the target
        // path from there.
        exportFile = UserSettings.Instance.ExportFile = exportFilePathName;

        // An empty delimiter falls back to ':'. Only the first character is used, so "::" behaves
        // like ":".
        if (delimiter.Length < 1)
        {
            delimiter = ":";
        }

        var delimiterChar = delimiter[0];

        // The folder queue is unbounded. The result queue holds at most 10 pending tuples, so the
        // loader blocks until the exporter catches up and only a few loaded results sit in memory
        // at once.
        var folderCollection = new BlockingCollection<Guid>();
        var resultCollection = new BlockingCollection<Tuple<ResultDS.ResultRow, FolderDS>>(10);

        // Cleared here because the caches are static and would otherwise keep names from a
        // previous run.
        ColorantSetNameCache.Clear();
        FolderNameCache.Clear();

        // Stage 1 queues the resolved folder and all of its subfolders. CompleteAdding sits in
        // finally so stage 2's consuming loop ends even when GetFolders returns early (no
        // principal, path not found) or throws.
        var c1 = System.Threading.Tasks.Task.Factory.StartNew(() =>
        {
            try
            {
                GetFolders(folderCollection, FolderType.Result.RootFolderOid, folderPathName, delimiterChar);
            }
            finally
            {
                folderCollection.CompleteAdding();
            }
        });

        // Stage 2 loads each queued folder's results and pairs every result row with its own
        // folder's dataset, so RecipeToXml can build folder paths without loading them again.
        var c2 = System.Threading.Tasks.Task.Factory.StartNew(() =>
        {
            try
            {
                foreach (var folderOid in folderCollection.GetConsumingEnumerable())
                {
                    var resultDs = Results.GetResultByFolder(folderOid);
                    var folderDs = Selratia.Data.DataBrowser.Folders.GetFolder(folderOid);

                    foreach (ResultDS.ResultRow resultRow in resultDs.Result)
                    {
                        resultCollection.Add(new Tuple<ResultDS.ResultRow, FolderDS>(resultRow, folderDs));
                    }
                }
            }
            finally
            {
                // Completing the result queue is what lets the parallel loop in stage 3 finish
                // once all results are handed over.
                resultCollection.CompleteAdding();
            }
        });

        var c3 = System.Threading.Tasks.Task.Factory.StartNew(() =>
        {
            // Caps how many RecipeToXml calls run at the same time; a value of -1 means no limit
            // in the Task Parallel Library.
            var po = new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism };

            try
            {
                System.Threading.Tasks.Parallel.ForEach(resultCollection.GetConsumingPartitioner(), po, resultRowFolderTuple =>
                {
                    // RecipeToXml takes a ResultDS, so the row is imported into a fresh one-row
                    // dataset. Each call therefore builds its own ExportRecipeDS with a single
                    // recipe and writes it out on its own.
                    var resultDs = new ResultDS();
                    resultDs.Result.ImportRow(resultRowFolderTuple.Item1);

                    // The per-recipe calls run concurrently on this one instance and share
                    // blobInstances, which Materialize guards with a lock. With the default file
                    // export, every call appends to the same exportFile.
                    RecipeToXml(resultDs, resultRowFolderTuple.Item2, false);
                });
            }
            finally
            {
                // Consume whatever is left so the loader never stays blocked on the bounded
                // collection after the export stage has stopped.
                foreach (var _ in resultCollection.GetConsumingEnumerable())
                {
                }
            }
        });

        // Waits for all three stages. An exception from any of them surfaces here wrapped in an
        // AggregateException.
        System.Threading.Tasks.Task.WaitAll([c1, c2, c3]);
    }

    /// <summary>
    /// Resolves folderPathName one level at a time from root. At each level it lists the children
    /// of the current parent and takes the first one whose Name equals the segment exactly. If the
    /// whole path resolves, it queues that folder first and then every folder row returned for it
    /// with level -1. Nothing is queued without a logged-in principal or when the final parent is
    /// Guid.Empty.
    /// </summary>
    private static void GetFolders(BlockingCollection<Guid> folders, Guid root, string folderPathName, char pathDelimiter)
    {
        var userState = ServiceLocator.ObjectFactory.Create<IUserState>();

        // Without a principal there is no user id for the folder-access query, so nothing is
        // queued; the caller's finally still completes the queue.
        if (userState.Principal == null)
        {
            return;
        }

        var userId = userState.GetUserId();
        var parent = root;

        using (var folderDo = new FolderDO())
        {
            // Split never returns an empty array for a non-null string; an empty path yields one
            // empty name, which is then matched against folder names.
            var folderPath = folderPathName.Split(pathDelimiter);

            if (folderPath.Length != 0)
            {
                FolderDS foldersDs;

                foreach (var folderName in folderPath)
                {
                    foldersDs = new FolderDS();
                    folderDo.GetFolders(foldersDs, parent, 1, userId);

                    // Reset before the search so a segment with no match leaves Guid.Empty. The
                    // following segments are then looked up under Guid.Empty.
                    parent = Guid.Empty;

                    // Copied to a local so the lambda captures this iteration's name.
                    var name = folderName;

                    // Only the first folder with a matching name is taken; siblings with the same
                    // name are ignored.
                    foreach (FolderDS.FolderRow rootFolder in foldersDs.Folder.Where(row => row.Name == name))
                    {
                        parent = rootFolder.Folder_OID;
                        break;
                    }
                }
            }
        }

        if (parent == Guid.Empty)
        {
            return;
        }

        // The resolved folder is queued before its descendants, so its own results are loaded
        // first.
        folders.Add(parent);

        using (var folderDo = new FolderDO())
        {
            var foldersDs2 = new FolderDS();
            // Same query as above but with -1 instead of 1 as the level argument. Every row it
            // returns is queued after the resolved folder.
            folderDo.GetFolders(foldersDs2, parent, -1, userId);

            foreach (FolderDS.FolderRow folderRow in foldersDs2.Folder)
            {
                folders.Add(folderRow.Folder_OID);
            }
        }
    }

    /// <summary>
    /// Loads all rows stored for resultOid and exports only the last one, with message boxes on. If
    /// no row exists, nothing happens.
    /// </summary>
    public void RecipeToXml(Guid resultOid, FolderDS folderDs)
    {
        var resultDo = new ResultDO();
        var resultBo = new ResultBO();
        resultDo.GetResult(resultBo, resultOid);

        if (resultBo.Result.Count > 0)
        {
            var result = resultBo.SelectResult_ByIndex(resultBo.Result.Count - 1);
            RecipeToXml(result, folderDs, true);
        }
    }

    /// <summary>
    /// Builds an object of targetType from blob text by calling its public constructor that takes
    /// one string, and caches it under that text. The lock matters because the folder export runs
    /// RecipeToXml on this instance from several threads. The key is the text alone, so a cached
    /// object is returned whatever targetType is passed. If targetType has no such constructor,
    /// nothing is stored and the final lookup throws KeyNotFoundException.
    /// </summary>
    private object Materialize(string blobData, Type targetType)
    {
        lock (blobInstances)
        {
            if (!blobInstances.ContainsKey(blobData))
            {
                var ctor = targetType.GetConstructor([typeof(string)]);

                if (ctor != null)
                {
                    var o = ctor.Invoke([blobData]);
                    blobInstances[blobData] = o;
                }
            }

            return blobInstances[blobData];
        }
    }

    /// <summary>
    /// Exports all rows of resultDs. It checks the target settings, builds the folder tree, and
    /// bulk-loads samples, production data and custom properties once. For each result it then adds
    /// a recipe row with its ingredient, sample, property and production rows. Finally it saves
    /// changed samples and writes the dataset out. showMessages turns on message boxes. It also
    /// makes a duplicate recipe code or an unknown ingredient abort the whole export, since those
    /// return before anything is written or saved.
    /// </summary>
    public void RecipeToXml(ResultDS resultDs, FolderDS folderDs, bool showMessages)
    {
        Log.Info("RecipeToXML start resultDS.Result.Count: " + resultDs.Result.Count);
        var stopWatch = new Stopwatch();
        stopWatch.Start();

        var failedResultRows = new List<ResultDS.ResultRow>();
        var errorsTxt = "";

        // Returns before loading anything when the target is incomplete; CheckExportSettings shows
        // its message box even when showMessages is false.
        if (!CheckExportSettings())
        {
            return;
        }

        var blobber = InplaceBlobber.Instance;
        var messageBox = MessageBoxHelper.Instance;
        var exportIgnoreDoublets = UserSettings.Instance.ExportIgnoreDoublets;

        //caches
        var colorantSetCache = new Dictionary<Guid, ColorantSetBO>();
        var combinatoricsCache = new Dictionary<Guid, CombinatoricsParametersBO>();
        var scTemplateCache = new Dictionary<Guid, ResultDS>();

        FolderType folderType;
        // Without a folder dataset, the folder type comes from the first recipe's folder (Result
        // if there are no recipes). All folders of that type are then loaded so any recipe's
        // folder path can be resolved. With a dataset, the type comes from the first recipe's
        // folder row if it is present, otherwise Result.
        if (folderDs == null || folderDs.Folder.Count == 0)
        {
            Log.Debug("no folder -> Get the FolderType from the Folder of the first recipe!");
            folderType = FolderType.Result;
            if (resultDs.Result.Count > 0)
            {
                folderDs = Selratia.Data.DataBrowser.Folders.GetFolder(resultDs.Result[0].Folder_OID);
                folderType = FolderType.GetFolderType(folderDs.Folder[0].FolderType);
            }
            folderDs = Selratia.Data.DataBrowser.Folders.GetFolders(folderType, false);
        }
        else
        {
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

        // The tree is used only through SearchChild to turn a Folder_OID into a path string; a
        // folder not in the tree exports as "Unknown".
        var rootFolder = Selratia.Data.DataBrowser.Folder.CreateFolderTree(folderDs, folderType);

        //the medata of sample which is stored to the recipe is fixed
        var tablesToUse = new HashSet<string>();
        // Only these extra sample tables are loaded with the samples, whatever the recipes
        // contain.
        tablesToUse.Add("Folder_Sample");
        tablesToUse.Add("Sample_Limits");
        tablesToUse.Add("Sample_Spectrum_Ext");

        var localWatch = new Stopwatch();
        localWatch.Start();
        // All samples of all results are read in one call, skipping fragments, system blanks and
        // samples hidden in batch. A skipped or missing sample is simply absent from sampleDs,
        // which is why each sample id below is first checked with FindBySample_OID.
        var sampleDs = Samples.GetSamplesByResult(resultDs, Samples.SamplesToIgnore.Fragment | Samples.SamplesToIgnore.SystemBlank | Samples.SamplesToIgnore.HideInBatch, tablesToUse);

        localWatch.Stop();
        Log.Info("Time to read all samples: " + localWatch.ElapsedMilliseconds + "ms!");
        var samplesCount = sampleDs.Sample.Count;
        Log.Info("Number of Samples: " + samplesCount);

        // load all ProductionData-entries
        localWatch.Reset();
        var tinting = new TintingDS();
        var productionIndex = new Dictionary<Guid, TintingDS.ProductionDataRow>();
        // Production data is read only when the setting is on; otherwise productionIndex stays
        // empty and no ProductionData rows are exported. If one result has several production
        // rows, the last one read wins in the index.
        if (UserSettings.Instance.ExportIncludeProductionDetails)
        {
            localWatch.Start();
            var tintingDo = new TintingDO();
            tintingDo.GetProductionDataByResults(tinting, resultDs);
            localWatch.Stop();
            Log.Info("Time to read all ProductionData: " + localWatch.ElapsedMilliseconds + "ms!");
            Log.Info("Number of ProductionData: " + tinting.ProductionData.Count);
            tintingDo.Dispose();

            localWatch.Reset();
            foreach (TintingDS.ProductionDataRow productionDataRow in tinting.ProductionData)
            {
                productionIndex[productionDataRow.Result_OID] = productionDataRow;
            }
        }

        localWatch.Start();

        // load all custom properties
        var propertiesDs = new PropertiesDS();
        // Each criteria row gets a running number: result rows first, then production rows. With 3
        // results and 2 production rows the numbers are 0–2 and 3–4.
        var requestIndex = 0;
        foreach (ResultDS.ResultRow result in resultDs.Result)
        {
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(requestIndex++, "Result", result.Result_OID);
        }

        foreach (TintingDS.ProductionDataRow productionDataRow in tinting.ProductionData)
        {
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(requestIndex++, "ProductionData", productionDataRow.ProductionData_OID);
        }
        using (var customPropertiesDo = new CustomPropertiesDO())
        {
            customPropertiesDo.GetProperty(propertiesDs);
        }

        localWatch.Stop();
        Log.Info("Time to read all custom properties: " + localWatch.ElapsedMilliseconds + "ms!");
        Log.Info("Number of custom properties: " + propertiesDs.Property.Count);

        localWatch.Reset();

        // index custom properties for faster access
        var propertiesIndex = new Dictionary<Guid, IList<PropertiesDS.PropertyRow>>();
        // Groups properties by Record_OID. This can be a result OID or a production-data OID, and
        // AddCustomProperties looks up either kind here.
        foreach (PropertiesDS.PropertyRow propertyRow in propertiesDs.Property)
        {
            var key = propertyRow.Record_OID;

            if (!propertiesIndex.ContainsKey(key))
            {
                propertiesIndex[key] = new List<PropertiesDS.PropertyRow>();
            }

            propertiesIndex[key].Add(propertyRow);
        }

        // colorsets
        var userStateApp = ServiceLocator.ObjectFactory.Create<IUserState>();
        // The default group OID is used both for the colorant set lookup and for the group name
        // written on every recipe row.
        var defaultGroupOid = userStateApp.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
        var ingredientVisibilityGroupOid = userStateApp.GetIngredientVisibilityGroupOid();
        var groupName = ServiceLocator.ObjectFactory.Create<IColibriUserGroupCache>().GetGroupName(defaultGroupOid);

        var exportRecipeDs = new ExportRecipeDS();
        var nrProcessedRecipes = 0;

        localWatch.Reset();
        localWatch.Start();
        var total = resultDs.Result.Count;
        // Each recipe runs in its own try. An exception marks it failed and the loop goes on. A
        // "continue" skips a recipe without counting it as either processed or failed. A "return"
        // ends the whole export with nothing written.
        foreach (ResultDS.ResultRow resultRow in resultDs.Result)
        {
            try
            {
                var resultOid = resultRow.Result_OID;
                Log.Debug("processing resultRow: " + resultOid);

                if (!resultRow.IsNameNull())
                {
                    var folder2 = resultRow.IsFolder_OIDNull() ? Guid.Empty : resultRow.Folder_OID;
                    Log.Info("processing resultRow.Name: " + resultRow.Name + " OID:" + resultOid + " folder: " + folder2);
                }

                // A recipe without a code gets one from AddResultCodeToRecipe, which also saves
                // that code to every stored version of the result.
                if (resultRow.IsResultCodeNull() || resultRow.ResultCode.Length == 0)
                {
                    resultRow.ResultCode = AddResultCodeToRecipe(resultOid);
                }

                //load the complex object ColormatchTemplateBO from the recipe
                blobber.LoadBlob(resultRow, BlobType.ResultTemplateData);
                var templateBo = (Cet.ColormatchTemplateBO)Materialize(resultRow.TemplateData, typeof(Cet.ColormatchTemplateBO));

                var scCode = "Undefined";
                var scName = "";
                // A recipe without template data exports scCode "Undefined" and an empty scName.
                if (templateBo.TemplateData.Count != 0)
                {
                    var templateOid = templateBo.TemplateData[0].Template_OID;
                    Log.Debug("templateOID: " + templateOid);

                    // Template datasets are cached per call by OID, so recipes sharing a template
                    // load it once.
                    if (!scTemplateCache.TryGetValue(templateOid, out var tempTemplate))
                    {
                        using (var template = new Template())
                        {
                            tempTemplate = template.GetTemplate(templateOid);
                        }

                        scTemplateCache[templateOid] = tempTemplate;
                    }

                    var scTemplate = tempTemplate;
                    if (scTemplate.Result.Count > 0)
                    {
                        var scTemplateRow = scTemplate.Result[0];

                        // A template without a code gets one that is saved to the database. The
                        // code is also set on the cached row, so later recipes using this template
                        // reuse it.
                        if (scTemplateRow.IsResultCodeNull() || scTemplateRow.ResultCode.Length == 0)
                        {
                            scTemplateRow.ResultCode = AddResultCodeToRecipe(templateOid);
                        }

                        scCode = scTemplateRow.ResultCode;
                        scName = scTemplateRow.IsNameNull() ? "" : scTemplateRow.Name;
                    }
                    else
                    {
                        Log.Info("Template with OID=" + templateOid + " does not exist. It is used by recipe " + resultRow.Name);
                    }
                }

                var myId = "";
                var myStandardName = "";
                var myStandardSpectrum = "";
                SampleDS.SampleRow standardSample = null;

                if (!resultRow.IsStandard_Sample_OIDNull())
                {
                    standardSample = sampleDs.Sample.FindBySample_OID(resultRow.Standard_Sample_OID);
                    myStandardName = standardSample.IsNameNull() ? "" : standardSample.Name;
                    Log.Debug("standard: " + resultRow.Standard_Sample_OID + " " + myStandardName);

                    // The standard id is the SampleCode if set. Otherwise it is the ID when
                    // non-empty, and that ID is also copied into SampleCode; otherwise it is the
                    // name. If the result is still empty, the lowercase sample GUID is used and
                    // written to both SampleCode and ID. These writes mark sampleDs as changed, so
                    // they are saved after the loop.
                    if (standardSample.IsSampleCodeNull())
                    {
                        if (!standardSample.IsIDNull() && standardSample.ID.Length > 0)
                        {
                            myId = standardSample.ID;
                            standardSample.SampleCode = myId;
                        }
                        else
                        {
                            myId = myStandardName;
                        }
                    }
                    else
                    {
                        myId = standardSample.SampleCode;
                    }

                    if (string.IsNullOrEmpty(myId))
                    {
                        myId = standardSample.Sample_OID.ToString().ToLower();
                        standardSample.SampleCode = myId;
                        standardSample.ID = myId;
                    }
                    var myStandardSampleBo = sampleDs.SelectSample_BySample_OID(standardSample.Sample_OID);
                    // A standard without sample or spectrum rows exports an empty spectrum string.
                    if (myStandardSampleBo.Sample.Count == 0 || myStandardSampleBo.Spectrum.Count == 0)
                    {
                        myStandardSampleBo = null;
                    }

                    myStandardSpectrum = myStandardSampleBo == null ? "" : myStandardSampleBo.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;
                    myStandardSpectrum = SpectrumEncryptDecrypt.DecryptSpectrumString(myStandardSpectrum);
                }

                // check whether recipe ID is unique
                if (exportRecipeDs.Recipe.FindByRecipeID(resultRow.ResultCode) != null)
                {
                    // With doublets allowed, the last 12 hex digits of the result GUID are
                    // appended: code "R100" with an OID ending "-0123456789ab" becomes
                    // "R100-0123456789AB".
                    if (exportIgnoreDoublets)
                    {
                        resultRow.ResultCode = resultRow.ResultCode + "-" + resultOid.ToString().Substring(24, 12).ToUpper();
                    }
                    else
                    {
                        // With messages on, a duplicate ends the whole export after the message.
                        // With messages off, the recipe row is added with the repeated ID.
                        if (showMessages)
                        {
                            var folderRow = rootFolder.SearchChild(resultRow.Folder_OID);
                            var folderName = folderRow == null ? "Unknown" : folderRow.Path;
                            var recipeName = resultRow.IsNameNull() ? folderName + "/?" : folderName + "/" + resultRow.Name;
                            Log.Info("RECIPE_ID_NOT_UNIQUE " + resultRow.ResultCode + "recipe: " + recipeName);
                            messageBox.Information("RECIPE_ID_NOT_UNIQUE", resultRow.ResultCode, resultRow.IsNameNull() ? "?" : resultRow.Name);

                            return;
                        }
                    }
                }

                Log.Debug("physical or predicted?");
                var sampleOid = Guid.Empty;
                SampleBO physicalSample = null;
                // A physical sample is used only if it is in sampleDs; it is dropped again below
                // if it has no sample or spectrum rows.
                if (!resultRow.IsPhysical_Sample_OIDNull() && sampleDs.Sample.FindBySample_OID(resultRow.Physical_Sample_OID) != null)
                {
                    sampleOid = resultRow.Physical_Sample_OID;
                    physicalSample = sampleDs.SelectSample_BySample_OID(sampleOid);

                    if (physicalSample.Sample.Count == 0 || physicalSample.Spectrum.Count == 0)
                    {
                        physicalSample = null;
                    }
                }

                // sampleOid ends as the predicted sample when it is in sampleDs, else as the
                // physical one, else Guid.Empty.
                if (!resultRow.IsPredicted_Sample_OIDNull() && sampleDs.Sample.FindBySample_OID(resultRow.Predicted_Sample_OID) != null)
                {
                    sampleOid = resultRow.Predicted_Sample_OID;
                }

                Log.Debug("sampleOID " + sampleOid);

                // take the predicted sample
                var predictedSample = sampleDs.SelectSample_BySample_OID(sampleOid);

                // A sample lacking sample, spectrum or solid-recipe rows cannot supply colour
                // values or ingredients, so the recipe is skipped.
                if (predictedSample.Sample.Count == 0 || predictedSample.Spectrum.Count == 0 || predictedSample.SolidRecipe.Count == 0)
                {
                    Log.Warn("An 'empty' Sample. We cannot use it ==> Ignore the whole recipe");
                    continue;
                }

                Log.Debug("Extract the spectrum from both recipes");
                // Without a usable physical sample the original spectrum is an empty string and
                // the original colour values are exported as missing.
                var originalRecipeSpectrum = physicalSample == null ? "" : physicalSample.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;
                originalRecipeSpectrum = SpectrumEncryptDecrypt.DecryptSpectrumString(originalRecipeSpectrum);
                var originalRecipeSample = physicalSample == null ? null : physicalSample.Sample[0];

                var recipeSpectrum = predictedSample.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;
                recipeSpectrum = SpectrumEncryptDecrypt.DecryptSpectrumString(recipeSpectrum);
                var predictedSampleRow = predictedSample.Sample[0];

                // TargetSample
                var targetSampleOid = Guid.Empty;
                SampleBO targetSample = null;
                // The target sample is handled like the physical one: it must be in sampleDs and
                // have sample and spectrum rows, else it is treated as absent.
                if (!resultRow.IsTarget_Sample_OIDNull() && sampleDs.Sample.FindBySample_OID(resultRow.Target_Sample_OID) != null)
                {
                    targetSampleOid = resultRow.Target_Sample_OID;
                    targetSample = sampleDs.SelectSample_BySample_OID(targetSampleOid);

                    if (targetSample.Sample.Count == 0 || targetSample.Spectrum.Count == 0)
                    {
                        targetSample = null;
                    }
                }

                Log.Debug("targetOID " + targetSampleOid);

                var targetSpectrum = targetSample == null ? "" : targetSample.OverWhiteSpectrum.GetDefaultSpectrumRow().YData;
                targetSpectrum = SpectrumEncryptDecrypt.DecryptSpectrumString(targetSpectrum);
                var targetSampleRow = targetSample == null ? null : targetSample.Sample[0];
                // Without a usable target sample the thickness is 0.
                var thickness = targetSample == null || targetSample.Sample[0].IsThicknessNull() ? 0 : targetSample.Sample[0].Thickness;

                Log.Debug("Get Colorant Set");
                ColorantSetBO colorantSet;

                // use a small cache here to avoid database lookups for colorant sets
                if (colorantSetCache.TryGetValue(resultRow.ColorantSet, out var cachedColorantSet))
                {
                    colorantSet = cachedColorantSet;
                }
                else
                {
                    var groupIdOfColorProperties = defaultGroupOid;
                    colorantSet = Selratia.Data.ColorantSet.ColorantSets.GetColorantSetBo(resultRow.ColorantSet, resultRow.Industry_OID, resultRow.SubIndustry_OID, Guid.Empty, groupIdOfColorProperties, ingredientVisibilityGroupOid);

                    var combinatoricsParameters = new CombinatoricsParametersBO(null, null);
                    combinatoricsParameters.SetColorantSet(colorantSet);

                    colorantSetCache[resultRow.ColorantSet] = colorantSet;
                    combinatoricsCache[resultRow.ColorantSet] = combinatoricsParameters;
                }

                Log.Debug("myColorantSetBO " + colorantSet);
                // Copy ABSplus from sample to colorant set
                predictedSample.CopySomeFieldsToSolidRecipe(colorantSet);

                // A colorant set dataset without a set row exports the name "Unknown".
                var colorantSetName = colorantSet.ColorantSet.Count == 0 ? "Unknown" : colorantSet.ColorantSet[0].Name;

                // get folder name
                var folderObj = rootFolder.SearchChild(resultRow.Folder_OID);
                var folder = folderObj == null ? "Unknown" : folderObj.Path;

                Log.Debug("Load the Formulations");
                blobber.LoadBlob(resultRow, BlobType.ResultFormulationParameters);
                // Shared through Materialize, so BatchCalculationMode defaulted to 0 below stays
                // set on the object for later recipes with the same blob text.
                var formulationParameters = (Cet.FormulationParametersBO)Materialize(resultRow.FormulationParameters, typeof(Cet.FormulationParametersBO));
                var formulationParameter = formulationParameters.FormulationParameter[0];

                if (formulationParameter.IsBatchCalculationModeNull())
                {
                    formulationParameter.BatchCalculationMode = 0;
                }

                Log.Debug("CalculationParametersColumn");
                blobber.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
                // Built fresh each time rather than through Materialize, so no state carries over
                // between recipes.
                var calculationParameters = new Cet.CalculationParametersBO(resultRow.CalculationParameters);

                Log.Debug("cost");
                var formulationObj = new Formulation(colorantSet);

                // In mode 0 the batch amounts of the predicted sample are recalculated before the
                // costs are taken.
                if (formulationParameter.BatchCalculationMode == 0)
                {
                    formulationObj.CalculateBatch(predictedSample, formulationParameters, calculationParameters.CalculationParameters[0].Volumetric);
                }

                var isVolumetric = calculationParameters.CalculationParameters[0].Volumetric;
                // The true and false calls give cost and costTotal for the recipe's own
                // formulation type. If that type is Volume or MasterBatchVolume, these become the
                // "active" pair and cost/costTotal are recomputed as Weight. Otherwise
                // cost/costTotal stay as computed and the active pair is computed as Volume.
                // fpBoCost is a second FormulationParametersBO, so changing its FormulationType
                // leaves formulationParameter's own value as it was.
                var cost = Formulation.CalculateCost(colorantSet, formulationParameters, predictedSample, true, isVolumetric);
                var costTotal = Formulation.CalculateCost(colorantSet, formulationParameters, predictedSample, false, isVolumetric);
                var fpBoCost = new Cet.FormulationParametersBO(formulationParameters);

                double costActive;
                double costTotalActive;

                if (formulationParameters.FormulationParameter[0].FormulationType == (int)FORMULATION_TYPE.Volume ||
                    formulationParameter.FormulationType == (int)FORMULATION_TYPE.MasterBatchVolume)
                {
                    costActive = cost;
                    costTotalActive = costTotal;
                    fpBoCost.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Weight;
                    cost = Formulation.CalculateCost(colorantSet, fpBoCost, predictedSample, true, isVolumetric);
                    costTotal = Formulation.CalculateCost(colorantSet, fpBoCost, predictedSample, false, isVolumetric);
                }
                else
                {
                    fpBoCost.FormulationParameter[0].FormulationType = (int)FORMULATION_TYPE.Volume;
                    costActive = Formulation.CalculateCost(colorantSet, fpBoCost, predictedSample, true, isVolumetric);
                    costTotalActive = Formulation.CalculateCost(colorantSet, fpBoCost, predictedSample, false, isVolumetric);
                }

                // Sum of every solid-recipe Concentration, written with the invariant culture so
                // the decimal separator is always '.'.
                var concentrationAbsoluteSum = predictedSample.SolidRecipe.Sum(t => t.Concentration);

                // "0.##" keeps up to two decimals: 2.5 gives "2.5" and 2.456 gives "2.46". A
                // missing dosage exports an empty string.
                var mbBatchConc = formulationParameter.IsMasterBatch_DosageNull() ? "" : formulationParameter.MasterBatch_Dosage.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);

                // insert the recipe information into Elnovio Format
                Log.Debug("ExportRecipeDS AddRecipeRow");

                // Column order must match AddRecipeRow's parameters. Sequence 1 or lower marks the
                // recipe as "1stShot"; any higher sequence marks it as "update". The seven
                // trailing nulls fill the remaining columns with no value.
                var recipeRow = exportRecipeDs.Recipe.AddRecipeRow(
                    resultRow.ResultCode,
                    resultRow.Name.Trim(),
                    scCode,
                    scName.Trim(),
                    myId,
                    myStandardName.Trim(),
                    colorantSetName.Trim(),
                    folder,
                    resultRow.IsMemoNull() ? "" : resultRow.Memo.Trim(),
                    resultRow.Sequence <= 1 ? "1stShot" : "update",
                    resultRow.Sequence,

                    recipeSpectrum, predictedSampleRow.L, predictedSampleRow.a, predictedSampleRow.b, predictedSampleRow.C, predictedSampleRow.h, predictedSampleRow.IsContrastNull() ? 0d : predictedSampleRow.Contrast,
                    originalRecipeSpectrum,
                    originalRecipeSample == null ? 0d : originalRecipeSample.L,
                    originalRecipeSample == null ? 0d : originalRecipeSample.a,
                    originalRecipeSample == null ? 0d : originalRecipeSample.b,
                    originalRecipeSample == null ? 0d : originalRecipeSample.C,
                    originalRecipeSample == null ? 0d : originalRecipeSample.h,
                    originalRecipeSample == null || originalRecipeSample.IsContrastNull() ? 0d : originalRecipeSample.Contrast,
                    cost, costTotal, costActive, costTotalActive,
                    groupName,
                    resultRow.CreationDate,
                    resultRow.ModificationDate,

                    targetSpectrum,
                    targetSampleRow == null ? 0d : targetSampleRow.L,
                    targetSampleRow == null ? 0d : targetSampleRow.a,
                    targetSampleRow == null ? 0d : targetSampleRow.b,
                    targetSampleRow == null ? 0d : targetSampleRow.C,
                    targetSampleRow == null ? 0d : targetSampleRow.h,
                    targetSampleRow == null || targetSampleRow.IsContrastNull() ? 0 : targetSampleRow.Contrast,
                    concentrationAbsoluteSum.ToString(System.Globalization.CultureInfo.InvariantCulture),

                    myStandardSpectrum,
                    standardSample == null ? 0d : standardSample.L,
                    standardSample == null ? 0d : standardSample.a,
                    standardSample == null ? 0d : standardSample.b,
                    standardSample == null ? 0d : standardSample.C,
                    standardSample == null ? 0d : standardSample.h,
                    standardSample == null || standardSample.IsContrastNull() ? 0 : standardSample.Contrast,

                    thickness, mbBatchConc,
                    null, null, null, null, null, null, null);

                // Marks the original colour values as missing rather than 0; the original Contrast
                // stays 0.
                if (originalRecipeSample == null)
                {
                    // if no physical sample is available, we
                    // just insert DBNull.Value 
                    recipeRow.SetSample_LNull();
                    recipeRow.SetSample_aNull();
                    recipeRow.SetSample_bNull();
                    recipeRow.SetSample_CNull();
                    recipeRow.SetSample_hNull();
                }

                Log.Debug("Update the price");
                // Prices are copied onto the solid-recipe rows before the batch copies are built
                // below.
                SampleBO.CopyIngredientPriceToSolidRecipe(predictedSample, colorantSet);

                Log.Debug("CalculateBatch");
                // One copy of the predicted sample per unit: weight, volume and masterbatch. Each
                // ingredient row reads its amounts from these copies at the same index as in
                // predictedSample.
                var recipeWeight = new SampleBO(predictedSample);
                var recipeVolume = new SampleBO(predictedSample);
                var recipeMb = new SampleBO(predictedSample);

                // Without a physical recipe to compare against, or in batch mode 0, each unit is
                // calculated directly and FormulationConcentration_1 on the predicted sample's
                // rows is set to 0.
                if (formulationParameter.BatchCalculationMode == 0 || physicalSample == null || physicalSample.SolidRecipe.Count == 0)
                {
                    foreach (SampleDS.SolidRecipeRow solidRecipeRow in predictedSample.SolidRecipe)
                    {
                        solidRecipeRow.FormulationConcentration_1 = 0;
                    }

                    // FormulationType on the shared parameter row is changed for each batch and
                    // restored afterwards.
                    var storedFormulationType = formulationParameter.FormulationType;
                    formulationParameter.FormulationType = (int)FORMULATION_TYPE.Weight;
                    formulationObj.CalculateBatch(recipeWeight, formulationParameters, isVolumetric);
                    formulationParameter.FormulationType = (int)FORMULATION_TYPE.Volume;
                    formulationObj.CalculateBatch(recipeVolume, formulationParameters, isVolumetric);
                    formulationParameter.FormulationType = (int)FORMULATION_TYPE.Masterbatch;
                    formulationObj.CalculateBatch(recipeMb, formulationParameters, isVolumetric);
                    formulationParameter.FormulationType = storedFormulationType;
                    // Fills VolumetricContent on the volume copy, which the ingredient rows
                    // export.
                    Formulation.FromSolidsToVolumetricContent(recipeVolume);
                }
                else
                {
                    var tempFP = new Cet.FormulationParametersBO(formulationParameters);
                    // With a physical recipe and a nonzero batch mode, the copies receive amounts
                    // scaled to the predicted total, plus differences from the physical recipe in
                    // FormulationConcentration_1.
                    CalculateFormulationConcentration(formulationObj, tempFP, physicalSample, predictedSample, recipeWeight, recipeVolume, recipeMb, isVolumetric);
                }

                // Export the recipe per colorant, keep the old CalculateBatch result and save in a different place
                Log.Debug("for all SolidRecipe");
                // Index i pairs each predicted ingredient with the same position in the three
                // copies, so the copies must keep the predicted sample's row count and order.
                for (var i = 0; i < predictedSample.SolidRecipe.Count; i++)
                {
                    var row = predictedSample.SolidRecipe[i];

                    var ingredientRow = colorantSet.Ingredient.FindByIngredient_OID(row.Ingredient_OID);

                    Log.Debug("Ingredient_OID " + row.Ingredient_OID);

                    // Effect, binder and property-enhancer ingredients missing from the set get a
                    // new ingredient row. Any other missing ingredient is skipped when messages
                    // are off, or ends the whole export when they are on.
                    if (ingredientRow == null)
                    {
                        if (row.Ingredient_Type == (int)ColorantSetDS.IngredientRow.IngredientTypes.Effect ||
                            row.Ingredient_Type == (int)ColorantSetDS.IngredientRow.IngredientTypes.Binder ||
                            row.Ingredient_Type == (int)ColorantSetDS.IngredientRow.IngredientTypes.PropertyEnhancer)
                        {
                            ingredientRow = colorantSet.CreateIngredientRow(row);
                        }
                        else
                        {
                            if (!showMessages)
                            {
                                continue;
                            }

                            var recipeName = resultRow.IsNameNull() ? folder + "/?" : folder + "/" + resultRow.Name;
                            Log.Info("INGREDIENT_NOT_FOUND " + recipeName + "-> Ingredient: " + row.IngredientName + " oid:" + row.Ingredient_OID + " cs:" + colorantSet.ColorantSet[0].Name);
                            messageBox.Information("INGREDIENT_NOT_FOUND", row.IngredientName, recipeName);
                            return;
                        }
                    }

                    string ingredientProductCode;
                    // A missing product code becomes the last 12 hex digits of the ingredient GUID
                    // in upper case. The whole colorant set is then saved once per such
                    // ingredient. The cached set keeps the code, so later recipes in this call do
                    // not save again.
                    if (ingredientRow.IsProductCodeNull() || ingredientRow.ProductCode.Length == 0)
                    {
                        ingredientProductCode = ingredientRow.Ingredient_OID.ToString().Substring(24, 12).ToUpper();
                        ingredientRow.ProductCode = ingredientProductCode;

                        // This updates the whole ColorantSet
                        Selratia.Data.ColorantSet.ColorantSets.SaveColorantSet(colorantSet);
                    }
                    else
                    {
                        ingredientProductCode = ingredientRow.ProductCode;
                    }

                    var wSolidRecipeRow = recipeWeight.SolidRecipe[i];
                    var vSolidRecipeRow = recipeVolume.SolidRecipe[i];
                    var mbSolidRecipeRow = recipeMb.SolidRecipe[i];

                    // Add the Ingredient
                    exportRecipeDs.Ingredient.AddIngredientRow(
                        recipeRow,
                        ingredientProductCode,
                        ingredientRow.Name.Trim(),
                        ingredientRow.IsTradeNameNull() ? "" : ingredientRow.TradeName.Trim(),
                        row.IsConcentrationNull() ? "0" : row.Concentration.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsFormulationConcentrationNull() ? "0" : wSolidRecipeRow.FormulationConcentration.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        vSolidRecipeRow.IsFormulationConcentrationNull() ? "0" : vSolidRecipeRow.FormulationConcentration.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsHeavyInkAmountNull() ? "0" : wSolidRecipeRow.HeavyInkAmount.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsPRInkAmountNull() ? "0" : wSolidRecipeRow.PRInkAmount.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsPasteInkAmountNull() ? "0" : wSolidRecipeRow.PasteInkAmount.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        mbSolidRecipeRow.IsFormulationConcentrationNull() ? "0" : mbSolidRecipeRow.FormulationConcentration.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsFormulationConcentration_1Null() ? "0" : wSolidRecipeRow.FormulationConcentration_1.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        vSolidRecipeRow.IsFormulationConcentration_1Null() ? "0" : vSolidRecipeRow.FormulationConcentration_1.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsHeavyInkAdditionNull() ? "0" : wSolidRecipeRow.HeavyInkAddition.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsPRInkAdditionNull() ? "0" : wSolidRecipeRow.PRInkAddition.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        wSolidRecipeRow.IsPasteInkAdditionNull() ? "0" : wSolidRecipeRow.PasteInkAddition.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        mbSolidRecipeRow.IsFormulationConcentration_1Null() ? "0" : mbSolidRecipeRow.FormulationConcentration_1.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture),
                        (ingredientRow.IsPriceNull() ? (ingredientRow.IsGlobalPriceNull() ? "" : ingredientRow.GlobalPrice.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)) : ingredientRow.Price.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)),
                        vSolidRecipeRow.VolumetricContent.HasValue ? vSolidRecipeRow.VolumetricContent.Value.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture) : "0",
                        row.GetIsFixedOrDefault(),
                        row.GetFixFormulationConcentration());
                }

                Log.Debug("Insert the Physical Sample");
                // The physical sample's ingredients are exported as Sample rows linked to the
                // recipe row. Their ingredient lookup and product-code rules match the predicted
                // ingredients above.
                if (physicalSample != null)
                {
                    foreach (var row in physicalSample.SolidRecipe)
                    {
                        var ingredientRow = colorantSet.Ingredient.FindByIngredient_OID(row.Ingredient_OID);
                        // originalRecipeSample is non-null here because it was set from
                        // physicalSample, which is not null in this branch. A missing formulation
                        // type counts as Weight.
                        var origFormulationType = (FORMULATION_TYPE)(originalRecipeSample!.IsFormulationTypeNull() ? (int)FORMULATION_TYPE.Weight : originalRecipeSample.FormulationType);

                        Log.Debug("Ingredient_OID " + row.Ingredient_OID);

                        if (ingredientRow == null)
                        {
                            if (row.Ingredient_Type is (int)ColorantSetDS.IngredientRow.IngredientTypes.Effect or
                                (int)ColorantSetDS.IngredientRow.IngredientTypes.Binder or
                                (int)ColorantSetDS.IngredientRow.IngredientTypes.PropertyEnhancer)
                            {
                                ingredientRow = colorantSet.CreateIngredientRow(row);
                            }
                            else
                            {
                                if (!showMessages)
                                {
                                    continue;
                                }

                                var recipeName = resultRow.IsNameNull() ? folder + "?" : folder + "/" + resultRow.Name;
                                Log.Info("INGREDIENT_NOT_FOUND " + recipeName + "-> Ingredient: " + row.IngredientName);
                                messageBox.Information("INGREDIENT_NOT_FOUND", row.IngredientName, recipeName);

                                return;
                            }
                        }

                        string myProductCode;
                        if (ingredientRow.IsProductCodeNull() || ingredientRow.ProductCode.Length == 0)
                        {
                            myProductCode = ingredientRow.Ingredient_OID.ToString().Substring(24, 12).ToUpper();
                            ingredientRow.ProductCode = myProductCode;

                            // This updates the whole ColorantSet
                            Selratia.Data.ColorantSet.ColorantSets.SaveColorantSet(colorantSet);
                        }
                        else
                        {
                            myProductCode = ingredientRow.ProductCode;
                        }

                        // The formulation concentration goes to the weight column unless the type
                        // is Volume, and to the volume column unless it is Weight. A Masterbatch
                        // type therefore fills both columns.
                        var myConc = row.IsFormulationConcentrationNull() ? "0" : row.FormulationConcentration.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);

                        // Only the concentration got changed, the rest should be the same??
                        exportRecipeDs.Sample.AddSampleRow(recipeRow, myProductCode, row.IngredientName.Trim(), row.IsConcentrationNull() ? "0" : row.Concentration.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture), (origFormulationType != FORMULATION_TYPE.Volume ? myConc : ""), (origFormulationType != FORMULATION_TYPE.Weight ? myConc : ""));
                    }
                }

                Log.Debug("AddCustomProperties");

                // add custom properties
                AddCustomProperties(resultOid, propertiesIndex, exportRecipeDs, recipeRow);

                // The production row is copied into the export dataset, and RecipeID ties it to
                // this recipe; properties stored on the production row are attached to the same
                // recipe row.
                if (productionIndex.TryGetValue(resultOid, out var productionDataRow))
                {
                    Log.Debug("ProductionData");

                    // we need the ProductionDataRow in the output
                    // feels a bit hacky but it is okay
                    var productionDataRow2 = exportRecipeDs.ProductionData.NewProductionDataRow();
                    DataSetHelper.CopyTo(productionDataRow, productionDataRow2);

                    productionDataRow2.RecipeID = recipeRow.RecipeID;
                    exportRecipeDs.ProductionData.AddProductionDataRow(productionDataRow2);

                    // it may also contain ProductionData properties
                    AddCustomProperties(productionDataRow.ProductionData_OID, propertiesIndex, exportRecipeDs, recipeRow);
                }

                nrProcessedRecipes++;
                // total is at least 1 inside the loop, so the percentage never divides by zero: 3
                // of 4 logs 75%.
                Log.Info("nrRecipes handled: " + nrProcessedRecipes + " of " + total + " = " + 100.0 * nrProcessedRecipes / total + "%");
            }
            catch (Exception exc)
            {
                Log.Error("RecipeToXML exception in iteration over resultRows", exc);

                // The failed row is collected and its name, or its OID when the name is null, is
                // appended to errorsTxt for the final report.
                failedResultRows.Add(resultRow);

                // log name
                var resultOid = resultRow.Result_OID;

                if (!resultRow.IsNameNull())
                {
                    var folderOid = Guid.Empty;

                    if (!resultRow.IsFolder_OIDNull())
                    {
                        folderOid = resultRow.Folder_OID;
                    }

                    Log.Warn("bad resultRow.Name: " + resultRow.Name + " OID: " + resultOid + " folder: " + folderOid);
                    errorsTxt += ", " + resultRow.Name;
                }
                else
                {
                    Log.Warn("bad resultRow has name null! OID: " + resultOid);
                    errorsTxt += ", " + resultOid;
                }

                // Integer division sets the limit: with 100 recipes, 100 / 20 = 5, so the 6th
                // failure throws. With fewer than 20 recipes the limit is 0, so the first failure
                // throws. The throw leaves the method, so nothing is written.
                if (failedResultRows.Count > total / 20)
                {
                    Log.Error("too many errors in iteration over resultRows => Stopping iteration!");

                    throw new Exception("RecipeToXML " + failedResultRows.Count + " exceptions in iteration over resultRows", exc);
                }
            }
        }

        localWatch.Stop();
        Log.Info("Time to process all results: " + localWatch.ElapsedMilliseconds + "ms!");

        // Saves sample changes made during the loop, such as the standard-sample codes and IDs set
        // above.
        if (sampleDs.HasChanges())
        {
            Log.Info("! RecipeToXML sampleBO.HasChanges -> SaveSamples!");
            Samples.SaveSamples(sampleDs);
        }

        //
        // EXPORT the recipes
        //
        var userSettings = UserSettings.Instance;

        // For large exports the caller's result dataset is emptied to free memory before the
        // output is produced.
        if (nrProcessedRecipes > 20000 || samplesCount > 50000)
        {
            Log.Debug("resultDS.Clear");
            resultDs.Clear();
        }

        //  0) -> XML
        Log.Info("Create DataSetXSLTransformer and load with XSLT " + nrProcessedRecipes + " ExportStyleSheet:" + userSettings.ExportStyleSheet);

        // The plain-XML path runs when there is no stylesheet or the export is large (over 20000
        // recipes or 50000 samples). If a stylesheet exists it is not applied here. Instead the
        // raw XML goes to ExportFile + ".temp.xml" for a transformation outside this method.
        if (string.IsNullOrEmpty(userSettings.ExportStyleSheet) || nrProcessedRecipes > 20000 || samplesCount > 50000)
        {
            try
            {
                var styleSheetNull = string.IsNullOrEmpty(userSettings.ExportStyleSheet);
                var exportFileTemp = userSettings.ExportFile;

                if (styleSheetNull)
                {
                    Log.Warn("no ExportStyleSheet -> No transformation! Just 1:1 XML");
                }
                else
                {
                    exportFileTemp = exportFileTemp + ".temp.xml";
                    Log.Info("working with temporary XML file for EXTERNAL transformation: " + exportFileTemp);
                }

                // Only file export has a plain-XML variant. For the database type this block just
                // logs and falls through to the XSLT path below.
                if (userSettings.ExportType == EXPORT_TYPE.File)
                {
                    Log.Debug("export into: " + exportFileTemp);
                    // Clearing the namespace writes the elements without a namespace.
                    exportRecipeDs.Namespace = null;
                    exportRecipeDs.WriteXml(exportFileTemp);
                    Log.Info("exported (1:1 without XSLT) into: " + exportFileTemp);

                    if (showMessages)
                    {
                        if (failedResultRows.Count > 0)
                        {
                            Log.Warn("RecipeToXML done but with errors! " + nrProcessedRecipes.ToString(System.Globalization.CultureInfo.InvariantCulture) + "OK; failedResultRows: " + failedResultRows.Count + "\n" + errorsTxt);
                            messageBox.Information("RECIPE_EXPORT_SUCCESSFUL_WITH_ERRORS", nrProcessedRecipes.ToString(System.Globalization.CultureInfo.InvariantCulture), failedResultRows.Count + "\n" + errorsTxt);
                        }
                        else
                        {
                            messageBox.Information("RECIPE_EXPORT_SUCCESSFUL", nrProcessedRecipes.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                    else
                    {
                        if (failedResultRows.Count > 0)
                        {
                            Log.Error("RecipeToXML done but with errors! " + nrProcessedRecipes + "OK; failedResultRows: " + failedResultRows.Count + "\n" + errorsTxt);
                        }
                    }

                    stopWatch.Stop();
                    Log.Info("RecipeToXML: Time used: " + stopWatch.ElapsedMilliseconds + "ms!");
                    return;
                }

                Log.Warn("not implemented yet 1:1 XML into DB");
            }
            catch (Exception exc)
            {
                Log.Error("VARIANT WITH NO INTERNAL XSLT FAILED -> go on trying with internal XSLT");
                Log.Error(exc.Message, exc);

                if (showMessages)
                {
                    messageBox.Information("VARIANT WITH NO INTERNAL XSLT FAILED\n-> go on trying with internal XSLT");
                }
            }
        }

        Log.Debug("DataSetXSLTransformer");
        var xslTransformer = new Selratia.XSLT.DataSetXSLTransformer();

        // With messages on, a stylesheet that fails to load ends the export after the message.
        // With messages off, execution goes on to the transform below.
        try
        {
            xslTransformer.Load(userSettings.ExportStyleSheet);
        }
        catch (Exception exc)
        {
            Log.Error(exc.Message, exc);

            if (showMessages)
            {
                messageBox.Information("ERROR_IN_XML_STYLESHEET", exc.Message);
                return;
            }
        }

        try
        {
            switch (userSettings.ExportType)
            {
                case EXPORT_TYPE.File:

                    Log.Debug("EXPORT_TYPE.FILE");

                    // Append mode adds this output to the end of any existing file, and
                    // FileShare.Write lets other writers open it at the same time. Repeated runs
                    // and the parallel calls of the folder export therefore add to one file.
                    var stream = new FileStream(userSettings.ExportFile, FileMode.Append, FileAccess.Write, FileShare.Write, 4096, FileOptions.Asynchronous);
                    xslTransformer.Transform(exportRecipeDs, stream);
                    stream.Close();

                    break;

                case EXPORT_TYPE.Database:

                    Log.Debug("EXPORT_TYPE.DATABASE");

                    // For the database type the transformed text is treated as an SQL script and
                    // run by WriteToDatabase.
                    var output = xslTransformer.Transform(exportRecipeDs);

                    var exportProvider = userSettings.ExportProvider;
                    var exportConnectionString = userSettings.ExportConnectionString;

                    WriteToDatabase(output, exportProvider, exportConnectionString);

                    break;
            }

            Log.Debug("done! :-) " + nrProcessedRecipes);

            if (showMessages)
            {
                if (failedResultRows.Count > 0)
                {
                    Log.Warn("RecipeToXML done but with errors! " + nrProcessedRecipes.ToString(System.Globalization.CultureInfo.InvariantCulture) + "OK; failedResultRows: " + failedResultRows.Count + "\n" + errorsTxt);
                    messageBox.Information("RECIPE_EXPORT_SUCCESSFUL_WITH_ERRORS", nrProcessedRecipes.ToString(System.Globalization.CultureInfo.InvariantCulture), failedResultRows.Count + "\n" + errorsTxt);
                }
                else
                {
                    messageBox.Information("RECIPE_EXPORT_SUCCESSFUL", nrProcessedRecipes.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            else
            {
                if (failedResultRows.Count > 0)
                {
                    Log.Error("RecipeToXML done but with errors! " + nrProcessedRecipes + "OK; failedResultRows: " + failedResultRows.Count + "\n" + errorsTxt);
                }
            }
        }
        catch (Exception exc)
        {
            Log.Error(exc.Message, exc);

            if (showMessages)
            {
                messageBox.Information("CANNOT_WRITE_EXPORTFILE");
            }
        }

        stopWatch.Stop();
        Log.Info("RecipeToXML: Time used: " + stopWatch.ElapsedMilliseconds + "ms!");
    }

    // calculate the recipe with all three formulationsType Volumetric, Weight, Mb
    private void CalculateFormulationConcentration(Formulation fm, Cet.FormulationParametersBO fP, SampleBO physicalRecipe, SampleBO origRecipe, SampleBO recipeWeight, SampleBO recipeVolume, SampleBO recipeMb, bool isVolumetric)
    {
        var origFormula = origRecipe.GetSumOfFormulationConcentration();
        var physicalFormula = physicalRecipe.GetSumOfFormulationConcentration();
        var ft = fP!.FormulationParameter[0];

        // PHR and combined binder/white are turned off on fP for every calculation below. fP is a
        // separate parameters object created by the caller for this recipe.
        ft.IsPHR = false;
        ft.IsBinderAndWhiteCombined = false;
        var formulationType = ft.FormulationType;

        if (formulationType != (int)FORMULATION_TYPE.Volume)
        {
            ft.FormulationType = (int)FORMULATION_TYPE.Volume;
            ft.Volume = physicalFormula;
            var physVolume = new SampleBO(physicalRecipe);
            fm.CalculateBatch(physVolume, fP, isVolumetric);
            ft.Volume = origFormula;
            fm.CalculateBatch(recipeVolume, fP, isVolumetric);

            // Example: predicted total 105 and physical total 100; an ingredient calculated at 40
            // for the predicted recipe and at 38 for the physical one gets
            // FormulationConcentration_1 = 2.
            for (var j = 0; j < recipeVolume.SolidRecipe.Count; j++)
            {
                recipeVolume.SolidRecipe[j].FormulationConcentration_1 = recipeVolume.SolidRecipe[j].FormulationConcentration - physVolume.SolidRecipe[j].FormulationConcentration;
            }
        }

        if (formulationType != (int)FORMULATION_TYPE.Weight)
        {
            ft.FormulationType = (int)FORMULATION_TYPE.Weight;
            ft.Weight = physicalFormula;
            var phWeight = new SampleBO(physicalRecipe);
            fm.CalculateBatch(phWeight, fP, isVolumetric);
            ft.Weight = origFormula;
            fm.CalculateBatch(recipeWeight, fP, isVolumetric);

            // The loop bound is taken from recipeVolume for all three units, so the copies must
            // have the same ingredient count.
            for (var j = 0; j < recipeVolume.SolidRecipe.Count; j++)
            {
                recipeWeight.SolidRecipe[j].FormulationConcentration_1 = recipeWeight.SolidRecipe[j].FormulationConcentration - phWeight.SolidRecipe[j].FormulationConcentration;
            }
        }

        if (formulationType != (int)FORMULATION_TYPE.Masterbatch)
        {
            ft.FormulationType = (int)FORMULATION_TYPE.Masterbatch;
            ft.MasterBatch_Production = physicalFormula;
            var phMb = new SampleBO(physicalRecipe);
            fm.CalculateBatch(phMb, fP, isVolumetric);
            ft.MasterBatch_Production = origFormula;
            fm.CalculateBatch(recipeMb, fP, isVolumetric);

            for (var j = 0; j < recipeVolume.SolidRecipe.Count; j++)
            {
                recipeMb.SolidRecipe[j].FormulationConcentration_1 = recipeMb.SolidRecipe[j].FormulationConcentration - phMb.SolidRecipe[j].FormulationConcentration;
            }
        }
    }

    /// <summary>
    /// The key may be a result OID or a production-data OID, and every match is attached to the one
    /// recipe row given. Null values are skipped, the others are trimmed, and the type ID comes
    /// from the property's parent PropertyTypeRow.
    /// </summary>
    private static void AddCustomProperties(Guid resultOid, IDictionary<Guid, IList<PropertiesDS.PropertyRow>> propertiesIndex, ExportRecipeDS expRecipe, ExportRecipeDS.RecipeRow newRecipeRow)
    {
        if (propertiesIndex.TryGetValue(resultOid, out IList<PropertiesDS.PropertyRow> resultRowProperties))
        {
            foreach (var propertyRow in resultRowProperties)
            {
                if (!propertyRow.IsValueNull())
                {
                    var propertyId = propertyRow.PropertyTypeRow.PropertyType_ID;
                    var value = propertyRow.Value.Trim();

                    expRecipe.Properties.AddPropertiesRow(newRecipeRow, propertyId, value);
                }
            }
        }
    }

    /// <summary>
    /// Runs the transformed output as an SQL script in one transaction. Commands are separated by
    /// empty lines, and lines starting with "//" are skipped. "INSERT …\nVALUES …\n\nUPDATE …" thus
    /// runs as two commands. A failing command rethrows before Commit, so nothing is committed.
    /// </summary>
    private static void WriteToDatabase(string output, string exportProvider, string exportConnectionString)
    {
        // write to database
        var dbProviderFactory = DbProviderFactories.GetFactory(exportProvider);

        // The using declaration disposes the connection when the method exits, including when a
        // command throws.
        using var connection = dbProviderFactory.CreateConnection();

        if (connection == null)
        {
            throw new Exception("Connection string is null!");
        }

        connection.ConnectionString = exportConnectionString;
        connection.Open();
        var transaction = connection.BeginTransaction();

        // Remove BOM added by the XslWhatever
        output = output.TrimStart('\uFEFF');
        // Lines are split on '\n' only. A '\r' stays inside the command text, while the blank-line
        // and comment checks use the trimmed line.
        var lines = output.Split('\n');
        var cmdTextBuilder = new StringBuilder();

        int x;
        // x lives outside the loop so the final command can be reported with x equal to
        // lines.Length. The other commands report the zero-based index of the blank line that
        // ended them.
        for (x = 0; x < lines.Length; x++)
        {
            var line = lines[x];
            var trimmedLine = line.Trim();

            // Comment lines are dropped without ending the current command, so they can sit inside
            // a multi-line statement.
            if (trimmedLine.StartsWith("//"))
            {
                // Comment -> simply continue w/the next line;
                continue;
            }

            if (string.IsNullOrEmpty(trimmedLine))
            {
                // empty line -> execute builder
                if (cmdTextBuilder.Length > 0)
                {
                    ExecuteDbCommand(connection, transaction, cmdTextBuilder.ToString(), x);
                }

                cmdTextBuilder.Length = 0;
            }
            else
            {
                // everything else -> add to builder
                cmdTextBuilder.Append(line).Append('\n');
            }
        }

        // last line empty?
        if (cmdTextBuilder.Length > 0)
        {
            ExecuteDbCommand(connection, transaction, cmdTextBuilder.ToString(), x);
        }

        transaction.Commit();
        connection.Close();
        connection.Dispose();
    }

    /// <summary>
    /// Trims the command, skips it if empty, and runs it inside the shared transaction. On failure
    /// it logs the line index and the command text, then rethrows so WriteToDatabase stops before
    /// Commit.
    /// </summary>
    private static void ExecuteDbCommand(DbConnection connection, DbTransaction transaction, string cmdText, int lineNumber)
    {
        cmdText = cmdText.Trim();
        if (!string.IsNullOrEmpty(cmdText))
        {
            try
            {
                var cmd = connection.CreateCommand();
                cmd.CommandText = cmdText;
                cmd.Connection = connection;
                cmd.Transaction = transaction;
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                Log.Error("Error in line " + lineNumber + " of SQL script!");
                Log.Error("The offending command is " + cmdText);

                throw;
            }
        }
    }

    /// <summary>
    /// File export needs an export file path; database export needs both a provider name and a
    /// connection string. Any other export type passes unchecked.
    /// </summary>
    private static bool CheckExportSettings()
    {
        var messageBox = MessageBoxHelper.Instance;
        var userSettings = UserSettings.Instance;

        switch (userSettings.ExportType)
        {
            case EXPORT_TYPE.File:
                if (string.IsNullOrEmpty(userSettings.ExportFile))
                {
                    messageBox.Information("NO_EXPORTFILE_DEFINED");
                    return false;
                }

                break;
            case EXPORT_TYPE.Database:
                var exportProvider = userSettings.ExportProvider;
                var exportConnectionString = userSettings.ExportConnectionString;

                if (string.IsNullOrEmpty(exportProvider) || string.IsNullOrEmpty(exportConnectionString))
                {
                    messageBox.Information("NO_EXPORDATABASE_DEFINED");
                    return false;
                }

                break;
        }

        return true;
    }

    // add a ResultCode to the recipe and the other ones with same resultOID too
    private string AddResultCodeToRecipe(Guid resultOid)
    {
        var resultDs = new ResultDS();
        var resultDo = new ResultDO();
        resultDo.GetResult(resultDs, resultOid);
        string validResult = null;

        for (var index = resultDs.Result.Count - 1; validResult == null && index >= 0; index--)
        {
            var result = resultDs.Result[index];

            if (!result.IsResultCodeNull() && result.ResultCode.Length > 0)
            {
                validResult = result.ResultCode;
            }
        }

        if (validResult == null)
        {
            // A Guid's default string form is 36 characters (8-4-4-4-12), so index 24 starts the
            // final 12-digit group; "…-0123456789ab" becomes "0123456789AB".
            validResult = resultOid.ToString().Substring(24, 12).ToUpper();
        }

        // in the case that we have multiple versions fill them all in
        foreach (ResultDS.ResultRow result in resultDs.Result)
        {
            result.ResultCode = validResult;
        }

        resultDo.SaveResult(resultDs);

        return validResult;
    }
}
