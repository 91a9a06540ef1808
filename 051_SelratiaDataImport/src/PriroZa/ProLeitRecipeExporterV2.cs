/*
 * Exports the results stored in one result folder and its child folders as an XML file of recipe
 * rows. RecipesOfFolderToVelnotecXml resolves the folder path in the result folder tree, loads all
 * results of that folder set and hands them to WriteRecipesToXml. WriteRecipesToXml writes the
 * header, then splits the row index range into ranges that are processed in parallel. ReadChunk
 * turns each range into ProLeitRecipe objects, bulk-loading the needed samples and using the
 * static name caches. Each finished batch is appended to the shared writer under a lock, and the
 * closing tag is written last. The static caches are cleared at the start of each export, so names
 * from one run do not carry into the next.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;

namespace Selratia.DataImport.PriroZa
{
    public class ProLeitRecipeExporterV2 : IProLeitRecipeExporter
    {
        /// <summary>
        /// Created through the service locator's object factory; if that factory is null, the
        /// null-conditional leaves Log null.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ProLeitRecipeExporterV2));
        /// <summary>
        /// Static and shared by every instance and every parallel range, keyed by colorant-set OID
        /// and folder OID; concurrent dictionaries let ranges read and add names at the same time.
        /// </summary>
        private static readonly IDictionary<Guid, string> ColorantSetNameCache = new ConcurrentDictionary<Guid, string>();
        private static readonly IDictionary<Guid, string> FolderNameCache = new ConcurrentDictionary<Guid, string>();
        private static readonly IDictionary<Guid, string> StandardIdCache = new Dictionary<Guid, string>();
        /// <summary>
        /// Shared builder for one batch of rows. WriteXmlRecipes clears and fills it, and its only
        /// call runs inside the lock in WriteRecipesToXml, so batches never interleave in it.
        /// </summary>
        private static readonly StringBuilder Sb = new StringBuilder();

        /// <summary>
        /// Resolves folderPathName with rootFolder.GetFolder, passing only the first character of
        /// delimiter as the separator; an empty delimiter falls back to ":". It then exports the
        /// results of that folder and its child folders to exportFilePathName. Throws
        /// ArgumentException when the path does not resolve.
        /// </summary>
        public void RecipesOfFolderToVelnotecXml(string folderPathName, string exportFilePathName, int chunkSize, string delimiter = ":")
        {
            // The folder set loaded here is used both to build the tree and, below, to select the
            // subtree, so path lookup and selection work on the same data.
            FolderBO folders = Folders.GetFolders(Selratia.Domain.Constants.FolderType.Result, true);
            Folder rootFolder = Folder.CreateFolderTree(folders, Selratia.Domain.Constants.FolderType.Result);
            if (delimiter.Length < 1)
            {
                delimiter = ":";
            }
            Folder folder = rootFolder.GetFolder(folderPathName, delimiter.ToCharArray()[0]);
            if (folder == null)
            {
                throw new ArgumentException("Folder " + folderPathName + " NOT found!");
            }

            Guid folderToSelect = folder.FolderRow.Folder_OID;
            // Selects the found folder together with its child folders from the already loaded
            // set; all their results are then fetched in one call.
            FolderDS folderBo = FolderBO.SelectFolderWithChildFolder(folders, folderToSelect);

            ResultDS results = Selratia.BusinessLayer.Results.GetResultsOfFolders(folderBo);

            WriteRecipesToXml(results, exportFilePathName, chunkSize);
        }

        private static void WriteRecipesToXml(ResultDS resultDs, string exportFilePathName, int chunkSize)
        {
            // Clearing at the start of each run means a name changed since an earlier export is
            // looked up again instead of being reused.
            ColorantSetNameCache.Clear();
            FolderNameCache.Clear();
            StandardIdCache.Clear();

            // An existing file at the path is deleted first; leaving the using block disposes the
            // writer and closes the file, also when an exception escapes the loop.
            using (StreamWriter exportStream = CreateFileStream(exportFilePathName))
            {
                WriteXmlHeader(exportStream);
                // Every range locks on this one object, so only one batch at a time touches the
                // writer and the static builder.
                object o = exportStream;
                // Partitioner.Create throws when toExclusive is not greater than fromInclusive, so
                // this guard lets an empty result set still produce a file with just the header
                // and closing tag.
                if (resultDs.Result.Count > 0)
                Parallel.ForEach(Partitioner.Create(0, resultDs.Result.Count), (range, loopState) =>
                {
                    // Reading and database loading run outside the lock so ranges load in
                    // parallel, and only writing is serialised. Ranges finish in any order, so
                    // rows in the file need not follow result order.
                    IEnumerable<ProLeitRecipe> recipes = ReadChunk(resultDs, range.Item1, range.Item2);
                    lock (o)
                    {
                        WriteXmlRecipes(exportStream, recipes);
                    }
                }
                );
                // Reached only if every range finished; an exception from a range leaves
                // Parallel.ForEach as an AggregateException and skips the closing tag.
                WriteXmlClosing(exportStream);
            }
        }

        /// <summary>
        /// Builds recipes for rows fromInclusive up to toExclusive - 1. Rows whose recipe sample
        /// lacks sample, spectrum or solid-recipe rows are skipped, and so are formulas needing
        /// more than five positions. A row that throws is logged and skipped until this range's
        /// failures exceed all rows in resultDs divided by 20 (integer division). With 30 rows the
        /// limit is 1, so a second failure in one range stops the export; with fewer than 20 rows
        /// the first failure does.
        /// </summary>
        private static IEnumerable<ProLeitRecipe> ReadChunk(ResultDS resultDs, int fromInclusive, int toExclusive)
        {
            IList<ResultDS.ResultRow> errorResults = new List<ResultDS.ResultRow>();
            string badResultsNames = "";
            // One bulk load covers the standard and recipe samples of every row in the range, and
            // the per-row lookups below read from it instead of querying again.
            SampleBO samples = LoadAllSamples(resultDs, fromInclusive, toExclusive);
            IList<ProLeitRecipe> proLeitRecipes = new List<ProLeitRecipe>();
            int numberOfResultRows = resultDs.Result.Count;
            for (int resultNr = fromInclusive; resultNr < toExclusive; resultNr++)
            {
                ResultDS.ResultRow resultRow = resultDs.Result[resultNr];
                try
                {
                    var proLeitRecipe = new ProLeitRecipe();
                    // Product comes from the colorant set name and Collection from the folder
                    // name, both through the static caches.
                    proLeitRecipe.Product = ColorantSetName(resultRow.ColorantSet).Trim();
                    proLeitRecipe.Collection = FolderName(resultRow);
                    proLeitRecipe.ColourName = resultRow.Name.Trim();

                    // The physical sample is preferred over the predicted one; the formula id
                    // further down comes from the standard sample instead.
                    Guid sampleGuid = GetRecipeSample(resultRow);
                    SampleDS measuredSamples = samples.GetSingleSampleDS(sampleGuid);
                    if (measuredSamples.Sample.Count == 0 || measuredSamples.Spectrum.Count == 0
                        || measuredSamples.SolidRecipe.Count == 0)
                    {
                        // A skipped row is neither added as a recipe nor counted as an error.
                        continue;
                    }
                    SampleDS standardSample = samples.GetSingleSampleDS(resultRow.Standard_Sample_OID);
                    proLeitRecipe.FormulaId = StandardId(standardSample);

                    bool formulaTooLong = false;

                    // only export 5 positions, skip zero amounts; longer formulas are not exported
                    var numberOfRecipes = measuredSamples.SolidRecipe.Count;
                    // Row 0 is always kept as position 0 and named "Neutral", whatever its amount.
                    // Later rows with an absolute amount below 0.001 are skipped. For amounts 0.9,
                    // 0.05, 0, 0.02, 0.01, 0.004, the zero is dropped and the other five fill
                    // positions 0 to 4. One more non-zero amount would reach j = 5 and mark the
                    // formula too long.
                    for (int i = 0, j = 0; i < numberOfRecipes; i++)
                    {
                        var ingredientRow = measuredSamples.SolidRecipe[i];
                        // A null concentration counts as 0, so it is skipped unless it is the
                        // first row.
                        double amount = ingredientRow.IsConcentrationNull() ? 0d : ingredientRow.Concentration;

                        if (i != 0 && Math.Abs(amount) < .001d)
                            continue;
                        
                        if (j > 4)
                        {
                            formulaTooLong = true;
                            break;
                        }
                        
                        // j is the output position and i the source row; they differ as soon as a
                        // row has been skipped.
                        proLeitRecipe.Ingredients[j].Name = i == 0 ? "Neutral" : ingredientRow.IngredientName.Trim();
                        proLeitRecipe.Ingredients[j].Amount = amount;
                        j++;
                    }
                    // A too-long formula is dropped without being counted as an error.
                    if (!formulaTooLong)
                    {
                        proLeitRecipes.Add(proLeitRecipe);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("RecipeToXML exception in iteration over resultRows", ex);
                    // errorResults is local to this call, so the limit below counts failures per
                    // range, while numberOfResultRows is the size of the whole result set.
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
                    if (errorResults.Count > (numberOfResultRows / 20))
                    {
                        Log.Error("too many errors in iteration over resultRows => Stopping iteration!");
                        throw new Exception("RecipeToXML " + errorResults.Count + " exceptions in iteration over resultRows", ex);
                    }
                }
            }
            return proLeitRecipes;
        }

        /// <summary>
        /// Collects two OIDs per row, the standard sample and then the recipe sample, and loads
        /// them in one call. The list can hold duplicates when rows share a standard, and
        /// Guid.Empty for rows with neither a physical nor a predicted sample.
        /// </summary>
        private static SampleBO LoadAllSamples(ResultDS resultDs, int fromInclusive, int toExclusive)
        {
            IList<Guid> oids = new List<Guid>();
            for (int resultNr = fromInclusive; resultNr < toExclusive; resultNr++)
            {
                ResultDS.ResultRow resultRow = resultDs.Result[resultNr];
                Guid recipeSampleOid = GetRecipeSample(resultRow);
                oids.Add(resultRow.Standard_Sample_OID);
                oids.Add(recipeSampleOid);
            }
            SampleBO samples = Samples.GetSamplesByListOfSampleOids(oids);
            return samples;
        }

        /// <summary>
        /// Returns the physical sample OID if set, else the predicted one, else Guid.Empty.
        /// </summary>
        private static Guid GetRecipeSample(ResultDS.ResultRow resultRow)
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
        /// Renders each recipe as one Row element with five name and amount pairs in fixed order
        /// (Base, then Colour1 to Colour4). Every amount element is named Amount, so each pairing
        /// depends on element order. The whole batch is built in the static builder, written in one
        /// call, then flushed because AutoFlush is off.
        /// </summary>
        private static void WriteXmlRecipes(TextWriter exportStream, IEnumerable<ProLeitRecipe> recipes)
        {
            Sb.Clear();
            foreach (ProLeitRecipe proLeitRecipe in recipes)
            {
                Sb.AppendLine("  <Row>");
                // Formula, product, collection, colour and ingredient names are escaped, so '<' or
                // '&' in them keep the XML well-formed.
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
        /// the current culture; for example 0.0125 gives "125" and 0.000123 gives "1.23".
        /// </summary>
        private static string FormatAmount(double amount) => (amount * 10000).ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>
        /// Opens the root Recipes element, so WriteXmlClosing must run last for the file to be
        /// complete.
        /// </summary>
        private static void WriteXmlHeader(TextWriter exportStream)
        {
            exportStream.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            exportStream.WriteLine("<Recipes xmlns:str=\"http://xsltsl.org/string\">");
        }

        private static void WriteXmlClosing(TextWriter exportStream)
        {
            exportStream.WriteLine("</Recipes>");
            exportStream.Flush();
        }

        /// <summary>
        /// Picks the formula id: SampleCode if set, else a non-empty ID, else Name. When ID is used
        /// it is also stored into the row's SampleCode, so a later call on the same row takes the
        /// first branch. Reads Sample[0], so a standard sample dataset without rows throws, and the
        /// caller counts that row as failed.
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
        /// row. An OID without a colorant set yields "Unknown", which is not cached, so every such
        /// row queries again.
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
        /// exception here reaches ReadChunk's catch, and the row counts as failed.
        /// </summary>
        private static string FolderName(ResultDS.ResultRow resultRow)
        {
            var folderOid = resultRow.Folder_OID;
            
            if (FolderNameCache.TryGetValue(folderOid, out var value))
                return value;
            
            FolderBO folderBo = Folders.GetFolder(resultRow.Folder_OID);
            FolderNameCache[folderOid] = folderBo.Folder[0].Name.Trim();
            return folderBo.Folder[0].Name.Trim();
        }

        /// <summary>
        /// A null or empty path falls back to the export file from the user settings. An existing
        /// file is deleted and replaced. File.CreateText writes UTF-8, matching the header's
        /// declaration. With AutoFlush off, data reaches the file only on the explicit flushes and
        /// on disposal.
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
