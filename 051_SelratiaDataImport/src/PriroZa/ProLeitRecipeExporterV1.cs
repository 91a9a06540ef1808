/*
 * Exports colour recipes stored as results to an XML file with one Row element per recipe. The
 * public entry resolves a folder path, loads the results of that folder and its child folders, and
 * hands them to the private writer. The writer loads all referenced samples once and then writes,
 * for each result, the standard id, colorant set name, last folder path segment, recipe name and
 * exactly five base or colour amount pairs. Colorant sets are cached per OID for the run. A
 * failing row is recorded and skipped, until the number of failures passes a twentieth of all
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading;
using System.Windows;
using Selratia.Biz.Datasets;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Extensions;
using Selratia.Data.ColorantSet;
using Selratia.Data.DataBrowser;
using Selratia.Ui.Message.Windows;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.DataImport.PriroZa
{
    public class ProLeitRecipeExporterV1 : IProLeitRecipeExporter
    {
        private static readonly IColibriLogger Log =
            ObjectFactory?.CreateLogger(typeof(ProLeitRecipeExporterV1));


        /// <summary>
        /// Finds the folder whose path matches folderPathName when split on the first character of
        /// delimiter. It then exports the results of that folder and all its child folders to
        /// exportFilePathName, without showing any message boxes.
        /// </summary>
        public void RecipesOfFolderToVelnotecXml(string folderPathName, string exportFilePathName, int chunkSize = 1, string delimiter = ":")
        {
            Log.Info($"RecipesOfFolderToXML {folderPathName} delimiter: '{delimiter}'");

            FolderDS folders = Folders.GetFolders(FolderType.Result, true);
            Folder tree = Folder.CreateFolderTree(folders, FolderType.Result);
            // An empty delimiter falls back to ":", so that index 0 below exists. Only the first
            // character is used; for example, "::" splits on ":" alone.
            if (delimiter.Length < 1)
                delimiter = ":";

            Folder folder = tree.GetFolder(folderPathName, delimiter.ToCharArray()[0]);
            if (folder != null)
            {
                Log.Info($"Folder {folderPathName} found {folder.Name} {folder.Path}");
            }
            else
            {
                // An unknown path is logged and raised as an ArgumentException before any file is
                // touched.
                Log.Error($"Folder {folderPathName} NOT found!");
                throw new ArgumentException($"Folder {folderPathName} NOT found!");
            }

            // The selection includes the found folder's child folders, so results stored in
            // subfolders are exported as well.
            ResultDS resultDS = Results.GetResultsOfFolders(FolderBO.SelectFolderWithChildFolder(folders, folder.FolderRow.Folder_OID));
            RecipeToVelnotecXml(resultDS, folders, exportFilePathName, false);
        }

        /// <summary>
        /// Writes resultDs as an XML recipe list to exportFilePathName, or to the user's configured
        /// export file when that name is empty. It reports the number of handled and failed rows as
        /// message boxes only when showMessages is true.
        /// </summary>
        private void RecipeToVelnotecXml(ResultDS resultDs, FolderDS folderDs, string exportFilePathName, bool showMessages)
        {

            Log.Info($"RecipeToVelnotecXML start resultDS.Result.Count: {resultDs.Result.Count}");
            Stopwatch stopwatch = new();
            stopwatch.Start();

            IList<ResultDS.ResultRow> failedResultRows = new List<ResultDS.ResultRow>();
            string failingResultRowInfo = "";

            MessageBoxHelper mh = MessageBoxHelper.Instance;
            IDictionary<Guid, ColorantSetBO> colorantSetsByOid = new Dictionary<Guid, ColorantSetBO>();

            FolderType folderType;
            // Without folders passed in, the folder type is taken from the first result's folder
            // (Result when there are no results), and all folders of that type are loaded. This
            // lets the tree below resolve each row's Folder_OID to a path.
            if (folderDs == null || folderDs.Folder.Count == 0)
            {
                Log.Debug("no folder -> Get the FolderType from the Folder of the first recipe!");
                //1. Ask the Folder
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
                //2 a Folders are given as parameter!
                folderType = FolderType.Result;
                // When folders are given, the type comes from the first result's folder if that
                // folder is in the set; otherwise Result is assumed.
                if (resultDs.Result.Count > 0)
                {
                    FolderDS.FolderRow folderRow = folderDs.Folder.FindByFolder_OID(resultDs.Result[0].Folder_OID);
                    if (folderRow != null)
                    {
                        folderType = FolderType.GetFolderType(folderRow.FolderType);
                    }
                }
            }
            Folder folderTree = Folder.CreateFolderTree(folderDs, folderType);

            // These names are passed as the include set when the samples are loaded.
            ISet<string> incl = new HashSet<string>();
            incl.Add("Folder_Sample");
            incl.Add("Sample_Limits");
            incl.Add("Sample_Spectrum_Ext");

            Stopwatch swSamples = new();
            swSamples.Start();
            Log.Info("Read all samples...");

            // All samples of all results are read in one call. Each row later looks up its
            // standard sample and its physical or predicted sample in this set.
            SampleBO sampleBO = Samples.GetSamplesByResult(resultDs, Samples.SamplesToIgnore.NonStandardPhysical, incl);
            swSamples.Stop();
            Log.Info($"Time to read all samples: {swSamples.ElapsedMilliseconds}ms!");
            int nrOfSamples = sampleBO.Sample.Count;
            Log.Info($"Number of Samples: {nrOfSamples}");
            swSamples.Reset();

            int nrRecipesHandled = 0;
            string fileName = exportFilePathName;

            if (string.IsNullOrEmpty(fileName))
                fileName = UserSettings.Instance.ExportFile;

            // An existing export file is deleted first, so the export replaces it rather than
            // appending to it.
            if (File.Exists(fileName))
                File.Delete(fileName);


            using (StreamWriter sw = File.CreateText(fileName))
            {
                Log.Info($"starting StreamWriter:{fileName}");
                // AutoFlush is off; the writer is flushed explicitly after each complete Row and
                // once at the end.
                sw.AutoFlush = false;

                sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                sw.WriteLine("<Recipes xmlns:str=\"http://xsltsl.org/string\">");

                var resultRowCount = resultDs.Result.Count;
                foreach (ResultDS.ResultRow resultRow in ((TypedTableBase<ResultDS.ResultRow>)resultDs.Result))
                {
                    try
                    {
                        Guid oid = resultRow.Result_OID;
                        Log.Debug($"processing resultRow: {oid}");
                        if (resultRow.IsNameNull() == false)
                        {
                            Guid folder = Guid.Empty;
                            if (!resultRow.IsFolder_OIDNull())
                                folder = resultRow.Folder_OID;
                            Log.Info($"processing resultRow.Name: {resultRow.Name} OID:{oid} folder: {folder}");
                        }

                        // A missing or empty ResultCode is filled, on the in-memory row, with the
                        // last 12 hex digits of the OID in upper case; for example, an OID ending
                        // in 0123456789ab gives 0123456789AB.
                        if (resultRow.IsResultCodeNull() || resultRow.ResultCode.Length == 0)
                        {
                            resultRow.ResultCode = oid.ToString().Substring(24, 12).ToUpper();
                        }

                        string standardId = "";
                        // The standard id is taken from SampleCode if present. Otherwise it is a
                        // non-empty ID, which is also copied into SampleCode, and failing that,
                        // the sample name.
                        if (resultRow.IsStandard_Sample_OIDNull() == false)
                        {
                            SampleDS.SampleRow stdSampleRow = sampleBO.Sample.FindBySample_OID(resultRow.Standard_Sample_OID);
                            string name = stdSampleRow.IsNameNull() ? "" : stdSampleRow.Name;
                            Log.Debug($"standard: {resultRow.Standard_Sample_OID} {name}");
                            if (stdSampleRow.IsSampleCodeNull())
                            {
                                if ((!stdSampleRow.IsIDNull()) && stdSampleRow.ID.Length > 0)
                                {
                                    standardId = stdSampleRow.ID;
                                    stdSampleRow.SampleCode = standardId;
                                }
                                else
                                {
                                    standardId = name;
                                }
                            }
                            else
                            {
                                standardId = stdSampleRow.SampleCode;

                            }
                            // If all of these are empty, the lower-case sample OID is used and
                            // stored as both SampleCode and ID on the in-memory row.
                            if(string.IsNullOrEmpty(standardId))
                            {
                                standardId = stdSampleRow.Sample_OID.ToString().ToLower();

                                stdSampleRow.SampleCode = standardId;
                                stdSampleRow.ID = standardId;
                            }

                        }

                        Log.Debug("Get Colorant Set");
                        //the querie made out usages of GetColorantSet very slow! 
                        ColorantSetBO colorantSetBO;
                        // Each colorant set is loaded once per OID and reused for later rows that
                        // share it.
                        if (colorantSetsByOid.TryGetValue(resultRow.ColorantSet, out var colorantSetBO1))
                        {
                            colorantSetBO = colorantSetBO1;
                        }
                        else
                        {
                            IUserState userState = ObjectFactory.Create<IUserState>();
                            Guid groupVisibilityForFolderAccess = userState.GetFolderAccessDefaultGroupOid(ObjectFactory.Create<IColibriLogger>());
                            Guid groupVisibilityForIngredients = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);

                            colorantSetBO = ColorantSets.GetColorantSetBo(resultRow.ColorantSet, resultRow.Industry_OID, resultRow.SubIndustry_OID, Guid.Empty, groupVisibilityForFolderAccess, groupVisibilityForIngredients);
                            colorantSetsByOid[resultRow.ColorantSet] = colorantSetBO;

                        }
                        Log.Debug($"myColorantSetBO {colorantSetBO}");

                        // Product is the name of the set's first row, or "Unknown" when the set
                        // has none.
                        string product = colorantSetBO.ColorantSet.Count == 0 ? "Unknown" : colorantSetBO.ColorantSet[0].Name;
                        
                        Folder folderNode = folderTree.SearchChild(resultRow.Folder_OID);
                        string collection = folderNode == null ? "Unknown" : folderNode.Path;

                        Log.Debug($"StandardID {standardId}");
                        Log.Debug($"ColorantSetName {product.Trim()}");
                        Log.Debug($"Path {collection}");
                        Log.Debug($"RecipeName {resultRow.Name.Trim()}");

                        sw.WriteLine("  <Row>");
                        sw.WriteLine("    <FormulaID>" + SecurityElement.Escape(standardId) + "</FormulaID>");
                        sw.WriteLine("    <Product>" +
                                     SecurityElement.Escape(product.Trim()) + "</Product>");
                        // Only the text after the last "/" of the folder path is written; for
                        // example, Root/Paints/Blue gives Blue. A path without "/" is written
                        // whole, because LastIndexOf returns -1 and the substring starts at 0.
                        sw.WriteLine("    <Collection>" + SecurityElement.Escape(collection.Substring(collection.LastIndexOf('/') + 1)) + "</Collection>");
                        sw.WriteLine("    <Colour_Name>" +
                                     SecurityElement.Escape(resultRow.Name.Trim()) + "</Colour_Name>");
                        Log.Debug("physical or predicted?");
                        Guid sampleOID = Guid.Empty;
                        // The predicted sample, when it is present in the loaded set, overrides
                        // the physical one. With neither, Guid.Empty is looked up.
                        if (resultRow.IsPhysical_Sample_OIDNull() == false)
                        {
                            if (sampleBO.Sample.FindBySample_OID(resultRow.Physical_Sample_OID) != null)
                            {
                                sampleOID = resultRow.Physical_Sample_OID;
                            }
                        }
                        if (resultRow.IsPredicted_Sample_OIDNull() == false)
                        {
                            if (sampleBO.Sample.FindBySample_OID(resultRow.Predicted_Sample_OID) != null)
                            {
                                sampleOID = resultRow.Predicted_Sample_OID;
                            }
                        }
                        Log.Debug($"sampleOID {sampleOID}");
                        SampleBO solidSample = sampleBO.SelectSample_BySample_OID(sampleOID);

                        // A row whose selected sample has no sample, spectrum or recipe lines is
                        // skipped. It counts neither as handled nor as failed.
                        if (solidSample.Sample.Count == 0 || solidSample.Spectrum.Count == 0 || solidSample.SolidRecipe.Count == 0)
                        {
                            Log.Warn("An 'empty' Sample. We cannot use it ==> Ignore the whole recipe");
                            continue;
                        }

                        Log.Debug($"for all SolidRecipe");

                        // More than five recipe lines turns on dropping zero-amount colours after
                        // the first line, to make room in the five slots.
                        bool tooManyIngredients = solidSample.SolidRecipe.Count > 5;
                        if (tooManyIngredients)
                        {
                            Log.Info($"export of recipe {sampleOID} {collection}/{resultRow.Name} has more than 4 recipe ingredients! ({solidSample.SolidRecipe.Count}) -> try omitting 0.0 amount ingredients");
                        }
                        // Exactly five slots are written per row: i counts written slots and j
                        // walks the recipe lines, so a skipped line advances j but not i.
                        int i = 0; //nr of ingredients written
                        int j = 0; //merken was ich schon geprint hab!
                        while (i < 5)
                        {
                            if (j < solidSample.SolidRecipe.Count)
                            {
                                SampleDS.SolidRecipeRow solidRecipeRow = solidSample.SolidRecipe[j];

                                Log.Debug($"Colour {solidRecipeRow.IngredientName.Trim()}");

                                double amount = solidRecipeRow.IsConcentrationNull() ? 0.0 : solidRecipeRow.Concentration;
                                // Concentration is scaled by 10000 and written with at most two
                                // decimals; for example, 0.0123 becomes 123. A null concentration
                                // counts as 0.
                                string amountFormatted = (amount * 10000.0).ToString("0.##", CultureInfo.InvariantCulture);
                                Log.Debug($"Amount {amountFormatted}");
                                // The first recipe line always fills the Base slot as Neutral with
                                // its amount; its ingredient name is not written.
                                if (j == 0)
                                {
                                    sw.WriteLine("    <Base>Neutral</Base>");
                                    sw.WriteLine("    <Amount>" + amountFormatted + "</Amount>");
                                    i++;
                                }
                                else if (tooManyIngredients == false || amount > 0.0)
                                {
                                    sw.WriteLine("    <Colour" + j + ">" + SecurityElement.Escape(solidRecipeRow.IngredientName.Trim()) + "</Colour" + j + ">");
                                    sw.WriteLine("    <Amount>" + amountFormatted + "</Amount>");
                                    i++;
                                }
                                else
                                {
                                    Log.Info($"tooManyIngredients && amount==0 -> ignore this ingredient: {j} {solidRecipeRow.IngredientName} of recipe {collection}/{resultRow.Name}");
                                }
                            }
                            else
                            {
                                // Recipes with fewer than five lines are padded with empty Colour
                                // tags whose amount is NaN, so every Row has five Amount elements.
                                Log.Info($"recipe {collection}/{resultRow.Name} has less than 4 ingredients. Adding dummy for nr {i}");
                                if (j == 0)
                                {
                                    sw.WriteLine("    <Base>Neutral</Base>");
                                }
                                else
                                {
                                    sw.WriteLine("    <Colour" + j + "></Colour" + j + ">");
                                }
                                sw.WriteLine("    <Amount>NaN</Amount>");
                                i++;

                            }
                            j++;
                        }
                        // Recipe lines left over after the five slots are filled are not exported;
                        // only a warning is logged.
                        if (j < solidSample.SolidRecipe.Count)
                        {
                            Log.Warn($"export of recipe {collection}/{resultRow.Name} has more than 4 recipe ingredients! considered: {j} nr of ingredients: {solidSample.SolidRecipe.Count} -> cutting off for Velnotec Export!");
                        }
                        sw.WriteLine("  </Row>");
                        sw.Flush();
                        nrRecipesHandled++;
                        // Progress is measured against all result rows, including rows that were
                        // skipped or failed.
                        Log.Info($"nrRecipes handled: {nrRecipesHandled} of {resultRowCount} = {100.0 * nrRecipesHandled / resultRowCount}%");
                    }
                    catch (Exception e)
                    {
                        Log.Error("RecipeToXML exception in iteration over resultRows", e);
                        // The failing row is recorded by name, or by OID when it has no name, for
                        // the final summary.
                        failedResultRows.Add(resultRow);
                        Guid oid = resultRow.Result_OID;
                        if (resultRow.IsNameNull() == false)
                        {
                            Guid folder = Guid.Empty;
                            if (!resultRow.IsFolder_OIDNull())
                                folder = resultRow.Folder_OID;
                            Log.Warn($"bad resultRow.Name: {resultRow.Name} OID: {oid} folder: {folder}");
                            failingResultRowInfo += ", " + resultRow.Name;
                        }
                        else
                        {
                            Log.Warn($"bad resultRow has name null! OID: {oid}");
                            failingResultRowInfo += ", " + oid;
                        }
                        // The tolerance is resultRowCount / 20 in integer division: with 100 rows
                        // the sixth failure stops the export, and with fewer than 20 rows the
                        // first failure does. The thrown exception wraps the last error and leaves
                        // the using block, so the closing Recipes tag is not written.
                        if (failedResultRows.Count > (resultRowCount / 20))
                        {
                            Log.Error("too many errors in iteration over resultRows => Stopping iteration!");
                            throw new Exception("RecipeToXML " + failedResultRows.Count + " exceptions in iteration over resultRows", e);
                        }
                    }
                }

                sw.WriteLine("</Recipes>");
                sw.Flush();


            }
            // The message boxes use resource keys. The public entry passes false, so from there
            // any failures are only logged as errors.
            if (showMessages)
            {
                if (failedResultRows.Count > 0)
                {
                    Log.Warn($"RecipeToXML done but with errors! {nrRecipesHandled}OK; failedResultRows: {failedResultRows.Count}\n{failingResultRowInfo}");
                    mh.Information("RECIPE_EXPORT_SUCCESSFUL_WITH_ERRORS", nrRecipesHandled.ToString(CultureInfo.CurrentCulture), failedResultRows.Count + "\n" + failingResultRowInfo);
                }
                else
                {
                    mh.Information("RECIPE_EXPORT_SUCCESSFUL", nrRecipesHandled.ToString(CultureInfo.CurrentCulture));
                }
            }
            else if (failedResultRows.Count > 0)
            {
                Log.Error($"RecipeToXML done but with errors! {nrRecipesHandled}OK; failedResultRows: {failedResultRows.Count}\n{failingResultRowInfo}");
            }
            stopwatch.Stop();

            Log.Info($"RecipeToXML: Time used: {stopwatch.ElapsedMilliseconds}ms!");
        }
    }
}
