/*
 * Exports the results of one result folder and all its subfolders as an XML file of recipe rows,
 * using four tasks linked by blocking collections. The first task resolves the folder path and
 * feeds folder OIDs. The second loads the results of those folders and feeds result rows. The
 * third turns rows into ProLeitRecipe objects in parallel, and the fourth writes them to the file.
 * Each of the first three stages marks its output complete in a finally block, so the next stage's
 * consuming loop ends even when that stage fails. The static name caches are shared by the
 * parallel workers and cleared at the start of each export.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data;
using Selratia.Data.DataBrowser;
using Selratia.Data.ColorantSet;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;

namespace Selratia.DataImport.PriroZa
{
    public class ProLeitRecipeExporterV3 : IProLeitRecipeExporter
    {
        /// <summary>
        /// Created through the service locator's object factory; if that factory is null, the
        /// null-conditional leaves Log null.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ProLeitRecipeExporterV3));
        /// <summary>
        /// Static and keyed by colorant-set OID and folder OID; the parallel workers of the third
        /// stage read and add entries at the same time, hence the concurrent dictionaries.
        /// </summary>
        private static readonly IDictionary<Guid, string> ColorantSetNameCache = new ConcurrentDictionary<Guid, string>();
        private static readonly IDictionary<Guid, string> FolderNameCache = new ConcurrentDictionary<Guid, string>();
        /// <summary>
        /// Used only by WriteXmlRecipes on the single writer task, where it collects every row
        /// before the one write to the file.
        /// </summary>
        private static readonly StringBuilder Sb = new StringBuilder();

        /// <summary>
        /// maxDegreeOfParallelism caps how many rows are converted at once. Only the first
        /// character of delimiter separates folder names, and an empty delimiter falls back to ":".
        /// Blocks until all four tasks have ended; if any of them threw, Task.WaitAll then throws
        /// an AggregateException.
        /// </summary>
        public void RecipesOfFolderToVelnotecXml(string folderPathName, string exportFilePathName, int maxDegreeOfParallelism = 3, string delimiter = ":")
        {
            if (delimiter.Length < 1)
            {
                delimiter = ":";
            }

            char delimiterChar = delimiter[0];

            // Unbounded collections carry folder OIDs from GetFolders, result rows from the result
            // query, and finished recipes to the writer.
            var folderCollection = new BlockingCollection<Guid>();
            var resultCollection = new BlockingCollection<ResultDS.ResultRow>();
            var proLeitRecipeCollection = new BlockingCollection<ProLeitRecipe>();
            
            // Clearing at the start of each run means names changed since an earlier export are
            // looked up again.
            ColorantSetNameCache.Clear();
            FolderNameCache.Clear();

            var t1 = Task.Factory.StartNew(() =>
            {
                try
                {
                    // If no principal is present or the path does not resolve, nothing is added
                    // and the later stages receive no folders.
                    GetFolders(folderCollection, Selratia.Domain.Constants.FolderType.Result.RootFolderOid, folderPathName, delimiterChar);
                }
                finally
                {
                    // Without CompleteAdding here, the consuming enumeration in the second stage
                    // would keep waiting after GetFolders returned or threw.
                    folderCollection.CompleteAdding();
                }
            });

            var t2 = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Enumerating this sequence blocks until folder OIDs arrive, and it ends only
                    // after the first stage calls CompleteAdding.
                    var resultDs = Results.GetResultByFolderList(folderCollection.GetConsumingEnumerable());

                    // Rows are handed on one by one, so conversion starts while later rows are
                    // still being queued.
                    foreach (var resultRow in resultDs.Result)
                    {
                        resultCollection.Add(resultRow);
                    }
                }
                finally
                {
                    // Completing in finally lets the conversion loop end even if the result query
                    // throws.
                    resultCollection.CompleteAdding();
                }
            });

            var t3 = Task.Factory.StartNew(() =>
            {
                try
                {
                    // ParallelOptions accepts -1 as no limit; a value of 0 or below -1 makes this
                    // setter throw, which faults this stage.
                    var options = new ParallelOptions {MaxDegreeOfParallelism = maxDegreeOfParallelism}; 
                    
                    Parallel.ForEach(resultCollection.GetConsumingPartitioner(), options, resultRow =>
                    {
                        var recipe = ReadChunk(resultRow);
                        // ReadChunk returns null for skipped, too-long or failed rows, so only
                        // finished recipes reach the writer.
                        if (recipe != null)
                        {
                            proLeitRecipeCollection.Add(recipe);
                        }
                    });
                }
                finally
                {
                    // Completing here lets the writer's loop end and the closing tag be written
                    // even if conversion fails.
                    proLeitRecipeCollection.CompleteAdding();
                }
            });

            var t4 = Task.Factory.StartNew(() =>
            {
                // Starts at once, but its consuming loop waits for recipes until the third stage
                // completes.
                WriteRecipesToXml(proLeitRecipeCollection, exportFilePathName);
            });

            Task[] tasks = [t1, t2, t3, t4];

            Task.WaitAll(tasks);
        }
        
        /// <summary>
        /// Walks folderPathName one name at a time from root. For each name it loads the folders
        /// below the current OID, with a level argument of 1, and keeps the first one whose Name
        /// equals that name. For example, "Paints:Blue" looks for Paints under root, then Blue
        /// under Paints. A name with no match sets the current OID to Guid.Empty. A non-empty final
        /// OID is added, followed by every folder the level -1 query returns below it.
        /// </summary>
        private static void GetFolders(BlockingCollection<Guid> folders, Guid root, string folderPathName, char pathDelimiter)
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            // Without a principal there is no user id for the folder queries, so the method
            // returns without adding anything.
            if (userState.Principal == null)
            {
                return;
            }

            var userId = userState.GetUserId();

            var folderOid = root;

            using (var dataLayer = new FolderDO())
            {
                FolderDS storage;

                var folderNames = folderPathName.Split(pathDelimiter);
                
                if (folderNames.Length != 0)
                {
                    foreach (var folderName in folderNames)
                    {
                        storage = new FolderDS();
                        dataLayer.GetFolders(storage, folderOid, 1, userId);

                        folderOid = Guid.Empty;
                        var fn = folderName;

                        // The string comparison is ordinal and case-sensitive, and only the first
                        // matching row is taken.
                        foreach (var row in storage.Folder.Where(row => row.Name == fn))
                        {
                            folderOid = row.Folder_OID;
                            break;
                        }
                    }
                }
            }

            // An empty OID here means some name along the path matched nothing, so no folder is
            // added.
            if (folderOid == Guid.Empty)
            {
                return;
            }
            
            // once found all subfolders
            folders.Add(folderOid);
            using (var dataLayer = new FolderDO())
            {
                var storage = new FolderDS();
                dataLayer.GetFolders(storage, folderOid, -1, userId);
                
                foreach (var row in storage.Folder)
                {
                    folders.Add(row.Folder_OID);
                }
            }
        }

        /// <summary>
        /// Writes the header, all rows and the closing tag in that order. WriteXmlRecipes returns
        /// only after the recipe collection is marked complete.
        /// </summary>
        private static void WriteRecipesToXml(BlockingCollection<ProLeitRecipe> recipes, string exportFilePathName)
        {
            using (StreamWriter exportStream = CreateFileStream(exportFilePathName))
            {
                WriteXmlHeader(exportStream);
                WriteXmlRecipes(exportStream, recipes);
                WriteXmlClosing(exportStream);
            }
        }

        /// <summary>
        /// Converts a single result row, fetching the recipe sample and the standard sample with
        /// one query each. Returns null when the recipe sample lacks sample, spectrum or
        /// solid-recipe rows, when more than five positions are needed, or when anything throws.
        /// Failures are logged and never rethrown, so any number of bad rows leaves the export
        /// running.
        /// </summary>
        private static ProLeitRecipe ReadChunk(ResultDS.ResultRow resultRow)
        {
            IList<ResultDS.ResultRow> errorResults = new List<ResultDS.ResultRow>();
            string badResultsNames = "";
            
            try
            {
                SampleDS samples = Samples.GetSample(GetRecipeSampleGuid(resultRow));
                if (samples.Sample.Count == 0 || samples.Spectrum.Count == 0 || samples.SolidRecipe.Count == 0)
                {
                    return null;
                }
                
                var proLeitRecipe = new ProLeitRecipe();
                
                // Product comes from the colorant set name and Collection from the folder name,
                // both through the static caches.
                proLeitRecipe.Product = ColorantSetName(resultRow.ColorantSet).Trim();
                proLeitRecipe.Collection = FolderName(resultRow);
                proLeitRecipe.ColourName = resultRow.Name.Trim();

                // The formula id comes from the standard sample, not from the recipe sample loaded
                // above.
                SampleDS standardSample = Samples.GetSample(resultRow.Standard_Sample_OID);
                proLeitRecipe.FormulaId = StandardId(standardSample);

                bool formulaTooLong = false;

                // only export 5 positions, skip zero amounts; longer formulas are not exported
                var numberOfRecipes = samples.SolidRecipe.Count;
                
                // Row 0 is always position 0 and is named "Neutral"; later rows below 0.001 in
                // absolute value are skipped. Amounts 0.8, 0, 0.1, 0.05, 0.0005, 0.03, 0.02 give
                // positions 0.8, 0.1, 0.05, 0.03, 0.02. One more non-zero row would hit j = 5 and
                // drop the recipe.
                for (int i = 0, j = 0; i < numberOfRecipes; i++)
                {
                    var ingredientRow = samples.SolidRecipe[i];
                    // A null concentration counts as 0, so it is skipped unless it is the first
                    // row.
                    double amount = ingredientRow.IsConcentrationNull() ? 0d : ingredientRow.Concentration;

                    if (i != 0 && Math.Abs(amount) < .001d)
                        continue;

                    if (j > 4)
                    {
                        formulaTooLong = true;
                        break;
                    }

                    // j is the output position and i the source row; they differ once a row has
                    // been skipped.
                    proLeitRecipe.Ingredients[j].Name = i == 0 ? "Neutral" : ingredientRow.IngredientName.Trim();
                    proLeitRecipe.Ingredients[j].Amount = amount;
                    j++;
                }
                // A too-long formula falls through to the final return null without being logged.
                if (!formulaTooLong)
                {
                    return proLeitRecipe;
                }
            }
            catch (Exception ex)
            {
                // The row is logged with its name, OID and folder, or with its OID alone when the
                // name is null.
                Log.Error("RecipeToXML exception in iteration over resultRows", ex);
                errorResults.Add(resultRow);

                Guid sampleOid = resultRow.Result_OID;

                if (!resultRow.IsNameNull())
                {
                    Guid folder_OID = Guid.Empty;
                    if (!resultRow.IsFolder_OIDNull())
                    {
                        folder_OID = resultRow.Folder_OID;
                    }
                    Log.Warn("bad resultRow.Name: " + resultRow.Name + " OID: " + sampleOid + " folder: " + folder_OID);
                    badResultsNames += ", " + resultRow.Name;
                }
                else
                {
                    Log.Warn("bad resultRow has name null! OID: " + sampleOid);
                    badResultsNames += ", " + sampleOid;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the physical sample OID if set, else the predicted one, else Guid.Empty.
        /// </summary>
        private static Guid GetRecipeSampleGuid(ResultDS.ResultRow resultRow)
        {
            Guid recipeSampleOid = Guid.Empty;
            if (!resultRow.IsPhysical_Sample_OIDNull())
            {
                recipeSampleOid = resultRow.Physical_Sample_OID;
            }
            else if (!resultRow.IsPredicted_Sample_OIDNull())
            {
                recipeSampleOid = resultRow.Predicted_Sample_OID;
            }

            return recipeSampleOid;
        }

        /// <summary>
        /// Consumes recipes as the third stage produces them, blocking while none are waiting,
        /// until the collection is complete and empty. The whole body is built in the static
        /// builder and written in one call, so nothing reaches the file before conversion ends, and
        /// row order follows the order in which workers finish. Each Amount element follows its
        /// name, so the pairing depends on element order.
        /// </summary>
        private static void WriteXmlRecipes(TextWriter exportStream, BlockingCollection<ProLeitRecipe> recipes)
        {
            Sb.Clear();

            foreach (ProLeitRecipe proLeitRecipe in recipes.GetConsumingEnumerable())
            {
                Sb.AppendLine("  <Row>");
                Sb.AppendFormat("    <FormulaID>{0}</FormulaID>\r\n", SecurityElement.Escape(proLeitRecipe.FormulaId));
                Sb.AppendFormat("    <Product>{0}</Product>\r\n", SecurityElement.Escape(proLeitRecipe.Product));
                Sb.AppendFormat("    <Collection>{0}</Collection>\r\n", SecurityElement.Escape(proLeitRecipe.Collection));
                Sb.AppendFormat("    <Colour_Name>{0}</Colour_Name>\r\n", SecurityElement.Escape(proLeitRecipe.ColourName));
                Sb.AppendFormat("    <Base>{0}</Base>\r\n", SecurityElement.Escape(proLeitRecipe.Ingredients[0].Name));
                Sb.AppendFormat("    <Amount>{0}</Amount>\r\n", FormatAmount(proLeitRecipe.Ingredients[0].Amount));
                Sb.AppendFormat("    <Colour1>{0}</Colour1>\r\n", SecurityElement.Escape(proLeitRecipe.Ingredients[1].Name));
                Sb.AppendFormat("    <Amount>{0}</Amount>\r\n", FormatAmount(proLeitRecipe.Ingredients[1].Amount));
                Sb.AppendFormat("    <Colour2>{0}</Colour2>\r\n", SecurityElement.Escape(proLeitRecipe.Ingredients[2].Name));
                Sb.AppendFormat("    <Amount>{0}</Amount>\r\n", FormatAmount(proLeitRecipe.Ingredients[2].Amount));
                Sb.AppendFormat("    <Colour3>{0}</Colour3>\r\n", SecurityElement.Escape(proLeitRecipe.Ingredients[3].Name));
                Sb.AppendFormat("    <Amount>{0}</Amount>\r\n", FormatAmount(proLeitRecipe.Ingredients[3].Amount));
                Sb.AppendFormat("    <Colour4>{0}</Colour4>\r\n", SecurityElement.Escape(proLeitRecipe.Ingredients[4].Name));
                Sb.AppendFormat("    <Amount>{0}</Amount>\r\n", FormatAmount(proLeitRecipe.Ingredients[4].Amount));
                Sb.AppendLine("  </Row>");
            }

            exportStream.Write(Sb.ToString());
            exportStream.Flush();
        }

        /// <summary>
        /// Scales by 10000 and formats with at most two decimals and a dot separator regardless of
        /// culture; for example 0.25 gives "2500" and 0.0001234 gives "1.23".
        /// </summary>
        private static string FormatAmount(double amount) => (amount * 10000).ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>
        /// Opens the root Recipes element, which WriteXmlClosing closes.
        /// </summary>
        private static void WriteXmlHeader(TextWriter exportStream)
        {
            exportStream.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            exportStream.WriteLine("<Recipes xmlns:str=\"http://xsltsl.org/string\">");
        }

        /// <summary>
        /// Flushes explicitly because AutoFlush is off.
        /// </summary>
        private static void WriteXmlClosing(TextWriter exportStream)
        {
            exportStream.WriteLine("</Recipes>");
            exportStream.Flush();
        }

        /// <summary>
        /// Picks SampleCode if set, else a non-empty ID, else Name. When ID is used it is also
        /// stored into the row's SampleCode. Reading Sample[0] throws on an empty dataset, and
        /// ReadChunk then logs the row and returns null.
        /// </summary>
        private static string StandardId(SampleDS sampleBo)
        {
            SampleDS.SampleRow standardSampleRow = sampleBo.Sample[0];
            string standardIdCode;
            string fromName = standardSampleRow.Name;

            if (standardSampleRow.IsSampleCodeNull())
            {
                if (!standardSampleRow.IsIDNull() && standardSampleRow.ID.Length > 0)
                {
                    standardIdCode = standardSampleRow.ID;
                    standardSampleRow.SampleCode = standardIdCode;
                }
                else
                {
                    standardIdCode = fromName;
                }
            }
            else
            {
                standardIdCode = standardSampleRow.SampleCode;
            }

            return standardIdCode;
        }

        /// <summary>
        /// Returns the cached name, or else loads the colorant set and caches the name of its first
        /// row. A missing colorant set yields "Unknown", which is not cached, so every such row
        /// queries again.
        /// </summary>
        private static string ColorantSetName(Guid colorantSetGuid)
        {
            if (ColorantSetNameCache.TryGetValue(colorantSetGuid, out var value))
            {
                return value;
            }
            ColorantSetBO colorantSetBo = ColorantSets.GetColorantSetBo(colorantSetGuid);
            if (colorantSetBo.ColorantSet.Count == 0)
            {
                return "Unknown";
            }
            ColorantSetNameCache[colorantSetGuid] = colorantSetBo.ColorantSet[0].Name;
            return colorantSetBo.ColorantSet[0].Name;
        }

        /// <summary>
        /// Caches the trimmed folder name by OID. Folder[0] expects the lookup to return a row; any
        /// exception here is caught in ReadChunk and the row is dropped.
        /// </summary>
        private static string FolderName(ResultDS.ResultRow resultRow)
        {
            var folderOid = resultRow.Folder_OID;

            if (FolderNameCache.TryGetValue(folderOid, out var value))
            {
                return value;
            }
            
            FolderBO folderBo = Folders.GetFolder(resultRow.Folder_OID);

            FolderNameCache[folderOid] = folderBo.Folder[0].Name.Trim();
            return folderBo.Folder[0].Name.Trim();
        }

        /// <summary>
        /// Runs on the writer task at pipeline start, so an existing file is deleted and replaced
        /// even if the folder path later resolves to nothing. A null or empty path falls back to
        /// the user settings' export file. File.CreateText writes UTF-8, matching the header.
        /// </summary>
        private static StreamWriter CreateFileStream(string exportFilePathName)
        {
            string fileName = exportFilePathName;
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = UserSettings.Instance.ExportFile;
            }

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            StreamWriter requestWriter = File.CreateText(fileName);
            requestWriter.AutoFlush = false;
            return requestWriter;
        }
    }
}
