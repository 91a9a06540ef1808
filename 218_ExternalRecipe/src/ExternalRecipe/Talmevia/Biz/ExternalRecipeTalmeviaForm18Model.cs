/*
 * Backs a recipe form by holding the SapRecipe, the recipes selected in two tabs, a loading flag
 * and a configuration read at construction. Top5Recipes builds and caches up to five recent
 * recipes that carry the ResultTop5 custom property for the selected recipe's StandardProductCode,
 * and it rebuilds only when that code changes. The static helpers search those flagged recipes
 * newest first and clear the flag on all but the newest five. They also check that the custom
 * property types this code reads are defined for recipes.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.ExternalRecipe.Talmevia.Adapter;
using ExternalRecipe.Talmevia.Adapter;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Ui.Message.Windows;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace ExternalRecipe.Talmevia.Biz
{
    public class ExternalRecipeTalmeviaForm18Model
    {
        private static readonly IColibriLogger Log = ObjectFactory.CreateLogger(typeof(ExternalRecipeTalmeviaForm18Model));
        private TalmeviaRecipe sapRecipe = null;
        private TalmeviaRecipe selectedRecipe = null;
        private TalmeviaRecipe selectedTab2Recipe;
        /// <summary>
        /// The same list instance is returned on every get and is cleared and refilled on reload,
        /// so a caller holding it sees the new contents.
        /// </summary>
        private readonly List<TalmeviaRecipe> top5Recipes = new(5);
        /// <summary>
        /// Holds the StandardProductCode the list was built for. It starts null, so with no
        /// selected recipe the first get matches and returns the empty list without searching.
        /// </summary>
        private string sampleIdOfTop5Recipes;
        private readonly ExternalRecipeTalmeviaConfiguration configuration;
        private string targetRecipeFolderName;
        private bool loading = false;
        /// <summary>
        /// Caps the records one search loads; only the first five that convert go into the
        /// displayed list.
        /// </summary>
        private const int MaxLoadingTop5Records = 20;

        public ExternalRecipeTalmeviaForm18Model()
        {
            configuration = new ExternalRecipeTalmeviaConfiguration();
            TargetRecipeFolderName = configuration.RecipeSaveFolder;
            // Must follow the assignment above, since Configuration returns the field set there.
            TalmeviaFactory.CreateAdapter(Configuration, true);
        }

        public string TargetRecipeFolderName
        {
            get
            {
                // Null or empty falls back to "ExternalRecipes", but a whitespace-only name is
                // returned unchanged.
                if (targetRecipeFolderName == null || targetRecipeFolderName.Equals(""))
                    return "ExternalRecipes";
                return targetRecipeFolderName;
            }

            set
            {
                Log.Info("TargetRecipeFolderName/RecipeSaveFolder: " + value);
                targetRecipeFolderName = value;
            }
        }
        public ExternalRecipeTalmeviaConfiguration Configuration
        {
            get { return configuration; }
        }
        public TalmeviaRecipe SapRecipe
        {
            get { return sapRecipe; }
            set { sapRecipe = value; }
        }
        public TalmeviaRecipe SelectedRecipe
        {
            get { return selectedRecipe; }
            set { selectedRecipe = value; }
        }
        public TalmeviaRecipe SelectedTab2Recipe
        {
            get { return selectedTab2Recipe; }
            set { selectedTab2Recipe = value; }
        }
        public bool Loading
        {
            get { return loading; }
            set { loading = value; }
        }

        public const String ResultTop5 = "ResultTop5";
        public const String ResultBatchnumber = "ResultBatchNumber";
        public const String ResultMaterialnumber = "ResultMaterialNumber";
        public const String ResultMaterialname = "ResultMaterialName";
        public const String ResultWorkordernumber = "ResultWorkOrderNr";
        public const String TalmeviaBizCenterId = "TalmeviaBizCenterId";

        public List<TalmeviaRecipe> Top5Recipes
        {
            get
            {
                Log.Debug("get_Top5Recipes");
                // The comparison is by code, not by recipe. Selecting another recipe with the same
                // StandardProductCode reuses the list, and a change to a null code clears it below
                // without searching.
                if (SelectedRecipe?.StandardProductCode == sampleIdOfTop5Recipes)
                {
                    Log.Debug("get_Top5Recipes -> StandardProductCode unchanged returning existing list");
                    return top5Recipes;
                }

                Log.Info("get_Top5Recipes -> StandardProductCode changed: reload list for " + SelectedRecipe?.StandardProductCode);

                top5Recipes.Clear();
                if(SelectedRecipe?.StandardProductCode != null)
                {
                    List<RecipeImpl> top5RecipeImpls = SearchTop5RecipeImpls(SelectedRecipe?.StandardProductCode);
                    Log.Info($"get_Top5Recipes -> {top5RecipeImpls?.Count} found");
                    // Stops at five entries and skips recipes that fail to convert. With eight
                    // results and the second returning null, results one and three to six are
                    // kept.
                    for (int i = 0; i < top5RecipeImpls?.Count && top5Recipes.Count < 5; ++i)
                    {
                        TalmeviaRecipe ivo = TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeFromColibriRecipe(top5RecipeImpls[i]);
                        if (ivo != null)
                        {
                            top5Recipes.Add(ivo);
                        }
                    }

                    if (top5RecipeImpls?.Count > 5) 
                        Log.Info($"get_Top5Recipes has more elements but only first 5 displayed: {top5RecipeImpls.Count} (search limited to {MaxLoadingTop5Records})");
                }
                sampleIdOfTop5Recipes = SelectedRecipe?.StandardProductCode;
                return top5Recipes;
            }
        }

        /// <summary>
        /// Function to get SearchTop5RecipeImpls
        /// </summary>
        /// <param name="standardSampleId">Sample Id string</param>
        /// <returns>List of Colibri recipes</returns>
        public static List<RecipeImpl> SearchTop5RecipeImpls(String standardSampleId)
        {
            Log.Info(">SearchTop5RecipeImpls start: " + standardSampleId);
            if (String.IsNullOrWhiteSpace(standardSampleId))
                return new List<RecipeImpl>();

            // Leading zeros are stripped first: "000123" searches "123", and only if that finds
            // nothing is "000123" searched as given. "000" trims to empty, finds nothing through
            // the guard below, and is then searched unchanged.
            List<RecipeImpl> recipeImpls = SearchTop5RecipeImplsIntenal(standardSampleId.TrimStart("0".ToCharArray()));
            if (recipeImpls.Count == 0 && standardSampleId.StartsWith("0"))
            {
                recipeImpls = SearchTop5RecipeImplsIntenal(standardSampleId);
            }
            Log.Info("<SearchTop5RecipeImpls done");
            return recipeImpls;
        }

        private static List<RecipeImpl> SearchTop5RecipeImplsIntenal(String standardSampleId)
        {
            if (String.IsNullOrWhiteSpace(standardSampleId))
                return new List<RecipeImpl>();//empty List

            RecipeSearch rs = new RecipeSearch();
            // Restricts the search to recipes whose ResultTop5 property is "True", newest
            // modification first and capped at 20, so index 0 is the most recent.
            rs.AddCustomProperty(ResultTop5, "True");
            rs.Standard_Sample_ID = standardSampleId;
            rs.MaxRecords = MaxLoadingTop5Records;
            rs.SortColumn = "ModificationDate DESC";
            rs.Search();
            return rs.SearchResult;
        }

        // remove top5 tag for recipes beyond the first five
        public static int CleanoutOldTop5RecipeFlags(String standardSampleId, List<RecipeImpl> recipeList = null)
        {
            Log.Info("CleanoutOldTop5RecipeFlags " + standardSampleId);
            int cleanedOutFlags = 0;
            // An empty list passed in is treated like null and reloaded through the search.
            if (recipeList == null || recipeList.Count == 0)
            {
                Log.Info("CleanoutOldTop5RecipeFlags -> have to load the list");
                recipeList = SearchTop5RecipeImpls(standardSampleId);
            }
            Log.Info($"CleanoutOldTop5RecipeFlags recipeList.Count: {recipeList.Count}");
            if (recipeList.Count > 5)
            {
                // Because the search sorts newest first, entries from index 5 on are the older
                // ones. With the 20-record cap at most 15 flags are reset per call, so recipes
                // beyond that are only reached by later calls.
                for (int i = 5; i < recipeList.Count; i++)
                {
                    RecipeImpl r = recipeList[i];
                    if (r != null)
                    {
                        Log.Info($"CleanoutOldTop5RecipeFlags reset top5 flag of recipe: {r.Name} {r.ModificationDate}");
                        ICustomPropertyValue top5Flag = r.GetCustomProperty(ResultTop5);
                        if (top5Flag != null)
                        {
                            // Each flag is saved on its own through the recipe's custom property
                            // set. Only recipes that actually carry the property count toward the
                            // returned number.
                            top5Flag.TypedValue = false;
                            ((IBO)r.CustomProperties).Save();
                            cleanedOutFlags++;
                        }
                    }
                }
            }
            Log.Info($"CleanoutOldTop5RecipeFlags cleanedOutFlags: {cleanedOutFlags}");
            return cleanedOutFlags;
        }

        public static void CheckTalmeviaCustomPropertiesWithMsgBox()
        {
            string result = CheckTalmeviaCustomProperties();
            // Shows the error box only when the check returns a non-empty list of missing names.
            if (!String.IsNullOrEmpty(result))
            {
                Log.Error($"CheckTalmeviaCustomProperties: {result} -> CustomProperties.sql / CustomProperty4TalmeviaSapUnits.sql");
                MessageBoxHelper.Instance.Error($"Custom Properties Missing in DB!\n{result}\nContact DB-Administrator or Cyvavo GmbH");
            }
        }

        public static String CheckTalmeviaCustomProperties()
        {
            RecipeImpl recipe = RecipeImpl.CreateNewDummy();
            StringBuilder errors = new StringBuilder();
            // A fresh dummy recipe exposes every defined custom property type, so its IDs tell
            // which names are known.
            List<string> propNames = recipe.CustomProperties.CustomPropertyTypes.Select(pt => pt.ID).ToList();
            if (!propNames.Contains(ResultTop5))
            {
                // Each missing name is appended with a trailing ", ". For example, missing
                // ResultTop5 and ResultMaterialName gives "ResultTop5, ResultMaterialName, ". An
                // empty result means all five checked names are defined.
                errors.Append(ResultTop5);
                errors.Append(", ");
            }
            if (!propNames.Contains(ResultBatchnumber))
            {
                errors.Append(ResultBatchnumber);
                errors.Append(", ");
            }
            if (!propNames.Contains(ResultMaterialnumber))
            {
                errors.Append(ResultMaterialnumber);
                errors.Append(", ");
            }
            if (!propNames.Contains(ResultMaterialname))
            {
                errors.Append(ResultMaterialname);
                errors.Append(", ");
            }
            if (!propNames.Contains(ResultWorkordernumber))
            {
                errors.Append(ResultWorkordernumber);
                errors.Append(", ");
            }

            if (errors.Length > 0)
            {
                Log.Warn($"CheckTalmeviaCustomProperties: {errors}");
            }
            return errors.ToString();
        }
    }
}
