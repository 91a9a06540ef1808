/*
 * Exchanges text files with an external dosing system and mirrors them as recipes that carry their
 * request data in result custom properties. GetInstance builds the adapter only when both file
 * locations are set. ReadFLogicFileAndAddContentToDbCache then parses each file of the read
 * location through ReadRequests, turning initial requests into new recipes via AddInitialRequest
 * and applying correction requests to the newest matching recipe via UpdateCorrectionRequest.
 * SendRecipeToProductionAndDeleteRequest goes the other way, writing a recipe as a dosing file and
 * removing its initial request. The property ids declared here are shared, so what
 * RequestProperties writes is what the readers and the correction search look up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Claims;
using ExternalRecipe.Lanletix.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.ImportExport;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;

namespace ExternalRecipe.Lanletix.Adapter
{
    /// <summary>
    /// File exchange with the Lanletix F-Logic dosing system. Request files ('A' initial requests,
    /// 'C' correction requests, one line per raw material, see FileFormatHelper) are read from the
    /// configured read location into recipes and their custom properties ("DB cache"); dosing
    /// orders ('B' correction, 'D' finished recipe) are written to the write location.
    /// </summary>
    public class LanletixColibriFLogicAdapter : IPhysicalSampleEditorSolidRecipeAdapter
    {
        /// <summary>
        /// Log is null when no object factory is registered, which is why every logging call here
        /// goes through the null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(LanletixColibriFLogicAdapter));

        // Result custom properties that carry the request; RIsFLogic holds the material name
        // "Lanletix" that the module filters on.
        internal const string PropertyAuftragsnummer = "RAuftragsnummer";
        internal const string PropertyRezeptnummer = "RRezeptnummer";
        internal const string PropertyExtension = "RExtension";
        internal const string PropertyDosierMenge = "RDosierMenge";
        internal const string PropertyIstGesamtMenge = "RIstGesamtMenge";
        internal const string PropertySollGesamtMenge = "RSollGesamtMenge";
        internal const string PropertyFolientyp = "RFolientyp";
        internal const string PropertyBetriebsmittel = "RBetriebsmittel";
        internal const string PropertyDruckDessin = "RDruckDessin";
        internal const string PropertyVeredelung = "RVeredelung";
        internal const string PropertyFolienfarbe = "RFolienfarbe";
        internal const string PropertyPraegung = "RPraegung";
        internal const string PropertyIsFLogic = "RIsFLogic";
        internal const string FLogicMaterialName = "Lanletix";

        /// <summary>
        /// These two names make up the path "Lanletix/Requests", used both for the folder from
        /// GetTemplateFolderForInitialRequests and for the Path of new recipe rows in
        /// AddInitialRequest. If they drift apart, new requests land outside the folder that
        /// DeleteInitialRequest scans.
        /// </summary>
        private const string LanletixFolderName = "Lanletix";
        private const string InitialRequestFolderName = "Requests";
        /// <summary>
        /// A dosing order for a request whose UniqueName is "X" is written as "X.txt" in the write
        /// location.
        /// </summary>
        private const string DosingFileExtension = ".txt";

        private readonly ExternalRecipeLanletixConfiguration configuration;

        /// <summary>
        /// Private, so instances come only from GetInstance, which has already checked both
        /// locations.
        /// </summary>
        private LanletixColibriFLogicAdapter(ExternalRecipeLanletixConfiguration configuration)
        {
            this.configuration = configuration;
            // The module reads all Lanletix recipes under the principal that opened it.
            LanletixModulUser = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
        }

        /// <summary>
        /// The principal the module's background workers run under.
        /// </summary>
        public ClaimsPrincipal LanletixModulUser { get; }

        /// <summary>
        /// Null while the configuration has no read or no write location: the module cannot work
        /// without both.
        /// </summary>
        public static LanletixColibriFLogicAdapter GetInstance(ExternalRecipeLanletixConfiguration configuration)
        {
            // A location made only of whitespace counts as missing, the same as null or empty.
            if (configuration == null
                || string.IsNullOrWhiteSpace(configuration.RecipeReadFileLocation)
                || string.IsNullOrWhiteSpace(configuration.RecipeWriteFileLocation))
            {
                Log?.Warn("LanletixColibriFLogicAdapter: read or write location not configured");
                return null;
            }

            return new LanletixColibriFLogicAdapter(configuration);
        }

        /// <summary>
        /// Result folder "Lanletix/Requests" that holds the initial requests (created when missing).
        /// </summary>
        public static IFolder GetTemplateFolderForInitialRequests()
        {
            return ColibriBusinessObjectFactory.CreatePath(FolderType.Result, new List<string> { LanletixFolderName, InitialRequestFolderName });
        }

        /// <summary>
        /// Standard folder "Lanletix"; the measured samples of correction requests lie below it.
        /// </summary>
        public static IFolder GetStandardParentFolderForCorrectionRequests()
        {
            return ColibriBusinessObjectFactory.CreatePath(FolderType.Standard, new List<string> { LanletixFolderName });
        }

        /// <summary>
        /// Each call builds its own property container, so the values are read afresh for that
        /// result. A missing property comes back as an empty string, never null (see ReadProperty).
        /// </summary>
        public static void ReadGeneralRecipeCustomProperties(ResultDS.ResultRow resultRow, out string auftragsnummer, out string rezeptnummer,
            out string extension, out string dosierMenge, out string istGesamtMenge, out string sollGesamtMenge)
        {
            var properties = new CustomPropertyContainerImpl(CustomPropertiesType.RESULT, resultRow.Result_OID);
            auftragsnummer = ReadProperty(properties, PropertyAuftragsnummer);
            rezeptnummer = ReadProperty(properties, PropertyRezeptnummer);
            extension = ReadProperty(properties, PropertyExtension);
            dosierMenge = ReadProperty(properties, PropertyDosierMenge);
            istGesamtMenge = ReadProperty(properties, PropertyIstGesamtMenge);
            sollGesamtMenge = ReadProperty(properties, PropertySollGesamtMenge);
        }

        /// <summary>
        /// materialName is the RIsFLogic value, which RequestProperties sets to "Lanletix" for
        /// requests read here.
        /// </summary>
        public static void ReadAdditionalRecipeCustomProperties(ResultDS.ResultRow resultRow, out string folientyp, out string betriebsmittel,
            out string druckDessin, out string veredelung, out string folienfarbe, out string praegung, out string materialName)
        {
            var properties = new CustomPropertyContainerImpl(CustomPropertiesType.RESULT, resultRow.Result_OID);
            folientyp = ReadProperty(properties, PropertyFolientyp);
            betriebsmittel = ReadProperty(properties, PropertyBetriebsmittel);
            druckDessin = ReadProperty(properties, PropertyDruckDessin);
            veredelung = ReadProperty(properties, PropertyVeredelung);
            folienfarbe = ReadProperty(properties, PropertyFolienfarbe);
            praegung = ReadProperty(properties, PropertyPraegung);
            materialName = ReadProperty(properties, PropertyIsFLogic);
        }

        /// <summary>
        /// Stores the dosing amount of the next step in the result's custom property and saves it.
        /// </summary>
        public static void WriteDosierMengeToCustomProp(ResultDS.ResultRow resultRow, string dosierMenge)
        {
            var properties = new CustomPropertyContainerImpl(CustomPropertiesType.RESULT, resultRow.Result_OID);
            var property = properties.GetCustomProperty(PropertyDosierMenge);
            // The property is not created when it is missing. Only results that already carry
            // RDosierMenge take the new amount; for any other result the call just logs and
            // returns.
            if (property == null)
            {
                Log?.Warn($"WriteDosierMengeToCustomProp: no property {PropertyDosierMenge} for {resultRow.Result_OID}");
                return;
            }

            property.AsString = dosierMenge;
            properties.SaveProperties();
        }

        /// <summary>
        /// Reads every request file of the read location. An initial request becomes a recipe in
        /// the request folder, built from the configured template; a correction request updates the
        /// custom properties of the recipe it names. A file is deleted once all its requests are
        /// stored, so it is read only once.
        /// </summary>
        public void ReadFLogicFileAndAddContentToDbCache()
        {
            // The location is checked up front so a missing directory gives one warning rather
            // than an exception from GetFiles.
            var readLocation = configuration.RecipeReadFileLocation;
            if (!Directory.Exists(readLocation))
            {
                Log?.Warn($"ReadFLogicFileAndAddContentToDbCache: {readLocation} does not exist");
                return;
            }

            // Ordinal sorting gives a fixed processing order by full path. For example "A1.txt"
            // comes before "B1.txt", and both come before "a1.txt", because uppercase letters sort
            // first.
            foreach (var file in Directory.GetFiles(readLocation).OrderBy(f => f, StringComparer.Ordinal))
            {
                try
                {
                    // The whole file is read at once, and its requests are applied in the order in
                    // which their first line appears.
                    foreach (var request in ReadRequests(File.ReadAllLines(file)))
                    {
                        if (request.IsInitialRequest)
                        {
                            AddInitialRequest(request);
                        }
                        else
                        {
                            UpdateCorrectionRequest(request);
                        }
                    }

                    // The file is deleted only after every request in it has been handled without
                    // an exception, so the read location holds just the files still to be
                    // processed.
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    // A file that fails stays in place and is read again next time.
                    Log?.Error($"ReadFLogicFileAndAddContentToDbCache: {file}", e);
                }
            }
        }

        /// <summary>
        /// Writes the recipe as a dosing order ('D' for a finished recipe, 'B' for a correction) to
        /// the write location and removes its initial request from the request folder.
        /// </summary>
        public void SendRecipeToProductionAndDeleteRequest(Guid recipeOid, bool isFinishedRecipe)
        {
            // Nothing is written when the id matches no result, so no dosing file exists without a
            // recipe behind it.
            var results = Selratia.BusinessLayer.Results.GetResult(recipeOid);
            if (results == null || results.Result.Count == 0)
            {
                Log?.Warn($"SendRecipeToProductionAndDeleteRequest: no result {recipeOid}");
                return;
            }

            // When several rows come back, the last one is the one sent.
            var resultRow = results.Result[results.Result.Count - 1];
            var dosingRequest = FileFormatHelper.GetDosingRequestFromRecipe(resultRow, isFinishedRecipe);
            var lines = FileFormatHelper.GetLanletixFormatStringArray(dosingRequest);
            var fileName = Path.Combine(configuration.RecipeWriteFileLocation, dosingRequest.UniqueName + DosingFileExtension);
            // WriteAllLines replaces an existing file of the same name, so sending the same
            // request again overwrites the earlier order.
            File.WriteAllLines(fileName, lines);
            Log?.Info($"SendRecipeToProductionAndDeleteRequest: {fileName}");

            // The request is matched on order number and recipe number without extension, the same
            // pair UpdateCorrectionRequest searches on.
            DeleteInitialRequest(dosingRequest.Auftragsnummer, dosingRequest.RezeptnummerWithoutExtension);
        }

        /// <summary>
        /// The dosed amounts come back through the measured sample, so the working sample is
        /// taken as it is.
        /// </summary>
        public SampleDS GetPhysicalSample(SampleDS workingPhysicalSample, ResultDS result, FormulationParametersDS formulationParameters, ColorantSetDS colorantSet)
        {
            return workingPhysicalSample;
        }

        /// <summary>
        /// As with the physical sample, the working formulation parameters are passed through
        /// unchanged.
        /// </summary>
        public FormulationParametersDS GetFormulationParameters(FormulationParametersDS workingFormulationParameters, ResultDS.ResultRow resultRow)
        {
            return workingFormulationParameters;
        }

        private static string ReadProperty(CustomPropertyContainerImpl properties, string id)
        {
            // A missing property and a property whose string is null both map to string.Empty, so
            // callers can compare the result with == without null checks.
            return properties.GetCustomProperty(id)?.AsString ?? string.Empty;
        }

        /// <summary>
        /// One request per start tag, order number and recipe number; each line adds one raw
        /// material. Lines that are neither an initial nor a correction request are skipped.
        /// </summary>
        private static IList<LanletixRecipeDataObject> ReadRequests(IEnumerable<string> lines)
        {
            // The dictionary merges lines of the same request. The list keeps requests in order of
            // first appearance, which the dictionary's enumeration does not promise.
            var requests = new Dictionary<string, LanletixRecipeDataObject>();
            var ordered = new List<LanletixRecipeDataObject>();
            foreach (var line in lines)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                // Each line is tried as an initial request first and, failing that, as a
                // correction request. Only a line that neither parser accepts is skipped.
                var request = FileFormatHelper.InitInitialRequestFromLanletixFormatString(line)
                              ?? FileFormatHelper.InitCorrectionRequestFromLanletixFormatString(line, Guid.Empty, false);
                if (request == null)
                {
                    Log?.Warn($"ReadRequests: line skipped: {line}");
                    continue;
                }

                // Only the first line for a key supplies the request's header fields. Later lines
                // with the same key add nothing but their ingredient.
                var key = request.Identifikation + "|" + request.UniqueName;
                if (!requests.TryGetValue(key, out var known))
                {
                    requests.Add(key, request);
                    ordered.Add(request);
                    known = request;
                }

                // Ingredient data comes straight from the columns: column 1 is the counter, column
                // 4 the raw material number and column 6 the target amount.
                var columns = line.Split(FileFormatHelper.Separtor);
                var ingredient = LanletixIngredient.CreateNew();
                // An unreadable counter falls back to the next position. If two ingredients are
                // already held, the new one gets 3.
                ingredient.RohmaterialZahler = int.TryParse(columns[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var counter) ? counter : known.Ingredients.Count + 1;
                ingredient.RohmaterialNummer = columns[4].Trim();
                // Amounts are parsed with the invariant culture, where a point is the decimal
                // separator: "12.5" gives 12.5. An unparsable amount becomes 0.0.
                ingredient.SollMenge = double.TryParse(columns[6].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var soll) ? soll : 0.0;
                known.Ingredients.Add(ingredient);
            }

            return ordered;
        }

        /// <summary>
        /// The template is the "Restfarben" one when a raw material is a configured leftover,
        /// otherwise the "Neufarben" one; an AC foil type takes the AC templates, any other the PVC
        /// templates.
        /// </summary>
        private string GetTemplateCode(LanletixRecipeDataObject request)
        {
            // Any foil type containing "AC" in any case counts as AC; for example "Folie ac 200"
            // does. A null or other type, including "PVC", takes the PVC templates.
            var isAc = (request.Folientyp ?? string.Empty).IndexOf("AC", StringComparison.OrdinalIgnoreCase) >= 0;
            var leftovers = isAc ? configuration.LanletixAcLeftover : configuration.LanletixPvcLeftover;
            // A leftover needs an exact, case-sensitive match between an ingredient's raw material
            // number and a configured ProductCode. One match is enough.
            var hasLeftover = request.Ingredients.Any(i => leftovers.LeftoverDefinitions.Any(l => l.ProductCode == i.RohmaterialNummer));
            if (isAc)
            {
                return hasLeftover ? configuration.RecipeRestfarbenAcTemplateCode : configuration.RecipeNeufarbenAcTemplateCode;
            }

            return hasLeftover ? configuration.RecipeRestfarbenPvcTemplateCode : configuration.RecipeNeufarbenPvcTemplateCode;
        }

        private void AddInitialRequest(LanletixRecipeDataObject request)
        {
            var templateCode = GetTemplateCode(request);
            // The same path string as GetTemplateFolderForInitialRequests builds from the two
            // folder names.
            var folderPath = LanletixFolderName + "/" + InitialRequestFolderName;

            var ds = new ExportRecipeDS();
            var recipeRow = ds.Recipe.NewRecipeRow();
            // Id and name are both the request's UniqueName, and both template fields hold the
            // chosen template code.
            recipeRow.RecipeID = request.UniqueName;
            recipeRow.RecipeName = request.UniqueName;
            recipeRow.TemplateID = templateCode;
            recipeRow.TemplateName = templateCode;
            recipeRow.Path = folderPath;
            // Both timestamps are the same moment in UTC, so a new recipe starts out unmodified.
            recipeRow.CreationDate = DateTime.UtcNow;
            recipeRow.ModificationDate = DateTime.UtcNow;
            recipeRow.Amount = request.SollGesamtMenge;
            ds.Recipe.AddRecipeRow(recipeRow);

            foreach (var ingredient in request.Ingredients)
            {
                // Each ingredient's target amount is stored as an invariant string; 12.5 becomes
                // "12.5" whatever the machine's culture.
                ds.Ingredient.AddIngredientRow(recipeRow, ingredient.RohmaterialNummer, null, null, null,
                    ingredient.SollMenge.ToString(CultureInfo.InvariantCulture),
                    null, null, null, null, null, null, null, null, null, null, null, null, null, false, false);
            }

            // The request data goes in as property rows of the recipe, under the same ids the
            // readers and the correction search use.
            foreach (var property in RequestProperties(request))
            {
                ds.Properties.AddPropertiesRow(recipeRow, property.Key, property.Value);
            }

            // Every recipe built from the data set is saved; nothing is stored until this loop
            // runs.
            var recipes = ExternalRecipeImplHelper.GetRecipesFromExportRecipeDs(ds, folderPath, true, false);
            foreach (var recipe in recipes)
            {
                recipe.Save();
            }
        }

        private static void UpdateCorrectionRequest(LanletixRecipeDataObject request)
        {
            // The search needs the order number, the recipe number without extension and the
            // material name all to match. Sorting by newest modification means the most recently
            // changed recipe is the one updated when several match.
            var search = new RecipeSearch();
            search.AddCustomProperty(PropertyAuftragsnummer, request.Auftragsnummer);
            search.AddCustomProperty(PropertyRezeptnummer, request.RezeptnummerWithoutExtension);
            search.AddCustomProperty(PropertyIsFLogic, FLogicMaterialName);
            search.SortColumn = "ModificationDate DESC";
            search.Search();
            var recipe = search.SearchResult.FirstOrDefault();
            if (recipe == null)
            {
                Log?.Warn($"UpdateCorrectionRequest: LANLETIX_RECIPE_NOT_FOUND {request.UniqueName}");
                return;
            }

            var properties = new CustomPropertyContainerImpl(CustomPropertiesType.RESULT, (Guid)recipe.OID);
            foreach (var property in RequestProperties(request))
            {
                var value = properties.GetCustomProperty(property.Key);
                // Only properties the recipe already has are updated; a correction never adds new
                // ones.
                if (value != null)
                {
                    value.AsString = property.Value;
                }
            }

            // All changed values are saved together once the loop has finished.
            properties.SaveProperties();
        }

        private static void DeleteInitialRequest(string auftragsnummer, string rezeptnummer)
        {
            // All results in the request folder are loaded, each one matching both numbers is
            // marked deleted, and one SaveResults call stores the deletions. If nothing matches,
            // the set is saved unchanged.
            var requests = Selratia.BusinessLayer.Results.GetAllResultsByFolder(GetTemplateFolderForInitialRequests().OID);
            foreach (ResultDS.ResultRow row in requests.Result)
            {
                // Extension and amounts play no part in the match.
                ReadGeneralRecipeCustomProperties(row, out var order, out var recipeNumber, out _, out _, out _, out _);
                if (order == auftragsnummer && recipeNumber == rezeptnummer)
                {
                    row.Delete();
                }
            }

            Selratia.BusinessLayer.Results.SaveResults(requests);
        }

        /// <summary>
        /// Yields 13 pairs. The last always sets RIsFLogic to FLogicMaterialName, which is what
        /// lets UpdateCorrectionRequest's search find recipes made by AddInitialRequest.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> RequestProperties(LanletixRecipeDataObject request)
        {
            yield return new KeyValuePair<string, string>(PropertyAuftragsnummer, request.Auftragsnummer);
            yield return new KeyValuePair<string, string>(PropertyRezeptnummer, request.RezeptnummerWithoutExtension);
            yield return new KeyValuePair<string, string>(PropertyExtension, request.Extension);
            yield return new KeyValuePair<string, string>(PropertyDosierMenge, request.DosierAndKorrekturMenge);
            yield return new KeyValuePair<string, string>(PropertyIstGesamtMenge, request.IstGesamtMenge);
            yield return new KeyValuePair<string, string>(PropertySollGesamtMenge, request.SollGesamtMenge);
            yield return new KeyValuePair<string, string>(PropertyFolientyp, request.Folientyp);
            yield return new KeyValuePair<string, string>(PropertyBetriebsmittel, request.Betriebsmittel);
            yield return new KeyValuePair<string, string>(PropertyDruckDessin, request.DruckDessin);
            yield return new KeyValuePair<string, string>(PropertyVeredelung, request.Veredelung);
            yield return new KeyValuePair<string, string>(PropertyFolienfarbe, request.Folienfarbe);
            yield return new KeyValuePair<string, string>(PropertyPraegung, request.Praegung);
            yield return new KeyValuePair<string, string>(PropertyIsFLogic, FLogicMaterialName);
        }
    }
}
