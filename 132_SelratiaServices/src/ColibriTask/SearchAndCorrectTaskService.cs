/*
 * Finds a stored recipe for each colour standard in a recipe calculation request by running the
 * request's search-type sequential groups in order, and removes every standard that got a usable
 * answer from the request. For each standard and group, it collects the group's folders with their
 * subfolders and runs a colour search against the standard's Lab values. It then ranks the recipe
 * results it finds, either as stored or after a recipe correction, and turns the best one into an
 * answer. Standards that no group could serve stay in the request for later processing, and
 * exceptions from one group are logged without stopping the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;


namespace Selratia.Services.ColibriTask
{
    /// <summary>
    /// Holds no per-request state, so one instance can serve successive requests; every method
    /// works only on its arguments and the injected repositories and helpers.
    /// </summary>
    public class SearchAndCorrectTaskService : ISearchAndCorrectTaskService
    {
        #region Fields

        private readonly IColibriLoggerSingleton logger;
        private readonly IExtendedSearchRepository extendedSearchRepository;

        private readonly IRecipeRepository recipeRepository;

        private readonly IFolderRepository folderRepository;

        private readonly IRecipeCorrector recipeCorrector;

        private readonly IColorantSetRepository colorantSetRepository;

        private readonly ISpectrumConditionHelper spectrumConditionHelper;

        private readonly IRecipeCalcHelper recipeCalcHelper;

        private readonly IObjectFactory objectFactory;

        #endregion

        #region Constructors

        public SearchAndCorrectTaskService(
            IExtendedSearchRepository extendedSearchRepository,
            IRecipeRepository recipeRepository,
            IFolderRepository folderRepository,
            IRecipeCorrector recipeCorrector,
            IColorantSetRepository colorantSetRepository,
            ISpectrumConditionHelper spectrumConditionHelper,
            IColibriLoggerSingleton logger,
            IRecipeCalcHelper recipeCalcHelper,
            IObjectFactory objectFactory)
        {
            this.extendedSearchRepository = extendedSearchRepository;
            this.recipeRepository = recipeRepository;
            this.folderRepository = folderRepository;

            this.recipeCorrector = recipeCorrector;
            this.colorantSetRepository = colorantSetRepository;
            this.spectrumConditionHelper = spectrumConditionHelper;

            this.logger = logger;
            this.recipeCalcHelper = recipeCalcHelper;
            this.objectFactory = objectFactory;
        }

        #endregion Constructors



        /// <summary>
        /// Returns only answers with status Ok, at most one per standard, and mutates
        /// recipeCalcRequest.Standards. Standards that got no Ok answer remain in the request for
        /// the caller.
        /// </summary>
        public async Task<List<RecipeCalcAnswer>> SearchAndCorrectPreprocessingAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken)
        {
            // each group has to find recipes for each standard, if a recipe has been found we can remove the standard from further research
            List<Standard> found = new List<Standard>();

            List<RecipeCalcAnswer> recipeCalcAnswers = new List<RecipeCalcAnswer>();
            // Standards are the outer loop, so each standard walks the groups in order until one
            // succeeds. With groups G1 and G2, a standard matched by G1 never reaches G2.
            foreach (Standard standard in recipeCalcRequest.Standards)
            {
                // Calculate groups are filtered out here, so WorkOnGroupAsync only receives Search
                // and SearchAndCorrect groups from this caller.
                foreach (SequentialGroup sequentialGroup in recipeCalcRequest.ProductTemplate.GetOrderedSequentialGroups().Where(sq => sq.SequentialGroupType != SequentialGroupType.Calculate))
                {
                    try
                    {
                        // Any exception from a group, such as missing folders or a non-recipe
                        // search hit, is caught below and logged, and the loop moves on to the
                        // next group for the same standard.
                        RecipeCalcAnswer recipeCalcAnswer = await WorkOnGroupAsync(cancellationToken, sequentialGroup, standard, recipeCalcRequest).ConfigureAwait(false);

                        // A NoRecipeFound answer is dropped rather than returned, so only the
                        // first group that yields an Ok answer counts.
                        if (recipeCalcAnswer.RecipeCalcStatus == RecipeCalcStatus.Ok)
                        {
                            recipeCalcAnswers.Add(recipeCalcAnswer);
                            found.Add(standard);
                            break; // we dont have to process further groups when one group gives a good result
                        }
                    }
                    catch (Exception e)
                    {
                        logger.ErrorFormat("Problem for standard '{0}' ({1}), sequential group '{2}' ({3}), reason: '{4}'.", standard.Name, standard.Oid, sequentialGroup.Name, sequentialGroup.Oid, e);
                    }
                }
            }

            // Removal waits until the loops finish so the standards collection is not changed
            // while the outer foreach is still enumerating it.
            foreach (Standard standard in found)
            {
                recipeCalcRequest.Standards.Remove(standard);
            }

            return recipeCalcAnswers;
        }

        /// <summary>
        /// Dispatches on the group type. Calculate and unknown types throw, which the caller's
        /// catch turns into a log entry for that group.
        /// </summary>
        private async Task<RecipeCalcAnswer> WorkOnGroupAsync(CancellationToken cancellationToken, SequentialGroup sequentialGroup, Standard standard, RecipeCalcRequest recipeCalcRequest)
        {
            switch (sequentialGroup.SequentialGroupType.Enum)
            {
                case SequentialGroupTypeEnum.Search:
                    return await SearchAsync(standard, sequentialGroup, recipeCalcRequest, cancellationToken).ConfigureAwait(false);
                case SequentialGroupTypeEnum.SearchAndCorrect:
                    return await SearchAndCorrectAsync(standard, sequentialGroup, recipeCalcRequest, cancellationToken).ConfigureAwait(false);
                case SequentialGroupTypeEnum.Calculate: // no calcitall for name search
                    throw new InvalidOperationException("No calculation groups allowed.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(sequentialGroup.SequentialGroupType), sequentialGroup.SequentialGroupType, "Unknown type.");
            }
        }

        /// <summary>
        /// Plain search: the candidates are the stored recipe results themselves, with no
        /// correction. The search radius is the group's DeltaELimit.
        /// </summary>
        private async Task<RecipeCalcAnswer> SearchAsync(Standard standard, SequentialGroup sequentialGroup, RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken)
        {
            // Throws when the group has no folder collection, which ends this group's attempt for
            // the standard.
            ICollection<Guid> folderOids = await GetOidsOfFolderAndSubfoldersAsync(sequentialGroup, cancellationToken).ConfigureAwait(false);
            ExtendedSearchFilterSet extendedSearchFilterSet = CreateExtendedSearchFilterSet(standard, folderOids, sequentialGroup.SearchProperties, sequentialGroup.DeltaELimit);
            IList<SearchResult> searchResults = await extendedSearchRepository.GetByFilterAsync(extendedSearchFilterSet, cancellationToken).ConfigureAwait(false);

            IList<IntermediateResult> intermediateResults = new List<IntermediateResult>();
            // All result and colorant set loading runs inside a read-only repository context that
            // is disposed when the loop ends.
            using (new ReadonlyRepositoryContext())
            {
                foreach (SearchResult searchResult in searchResults)
                {
                    IList<Result> results = await LoadResultsAsync(standard, cancellationToken, searchResult).ConfigureAwait(false);
                    // The spectrum condition comes from the last result's physical sample: its
                    // first measurement and that measurement's first spectrum over white. If any
                    // link in the chain is missing, the whole search hit is skipped.
                    SpectrumCondition spectrumCondition = results.LastOrDefault()?.PhysicalSample?.Measurements.FirstOrDefault()?.SpectraOverWhite.FirstOrDefault()?.SpectrumCondition;
                    if (spectrumCondition == null)
                    {
                        logger.Error("No spectrum condition for target found.");
                        continue;
                    }

                    // One colorant set, taken from the last result, is loaded per search hit and
                    // attached to every result of that recipe.
                    ColorantSet colorantSet = await colorantSetRepository.GetSingleRecipeAsync(results.LastOrDefault()?.ColorantSetOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);
                    foreach (Result item in results)
                    {
                        IntermediateResult intermediateResult = recipeCalcHelper.CreateIntermediateResult(item, spectrumCondition);
                        // Results without a physical sample, or without its oid, are not ranked,
                        // because their colour comes from that sample.
                        if (intermediateResult.Recipe.PhysicalSample != null && intermediateResult.Recipe.PhysicalSampleOid != null)
                        {
                            intermediateResult.Recipe.ColorantSet = colorantSet;
                            intermediateResults.Add(intermediateResult);
                        }
                    }
                }
            }

            // The three metamerism flags are switched on only when the template scans standards.
            // Contrast optimisation is never disabled in plain search, unlike in
            // SearchAndCorrectAsync.
            bool isStandardsScan = recipeCalcRequest.ProductTemplate.ProductTemplateData.BatchRecipeScanType == BatchRecipeScanType.Standards;
            WeightingFactorsPoco weightingFactors = recipeCalcHelper.GetWeightingFactors(sequentialGroup, new WeightingInfluenceForSearchAndCorrect(isStandardsScan, isStandardsScan, isStandardsScan, false));
            // The decimal constructor here yields zero with one decimal place. The helper ranks
            // the collected results, and the result with the smallest Index is taken as the best.
            recipeCalcHelper.CalculateRecipeRanking(intermediateResults, new decimal(0, 0, 0, false, 1), weightingFactors);
            IntermediateResult bestResult = intermediateResults.OrderBy(i => i.Index).FirstOrDefault();
            // An empty candidate list gives a NoRecipeFound answer, which the caller treats as a
            // miss so that the next group is tried.
            if (bestResult == null)
            {
                return CreateNoRecipeFoundAnswer(standard, recipeCalcRequest);
            }

            RecipeCalcAnswer recipeCalcAnswer = CreateAnswer(standard, bestResult, sequentialGroup, recipeCalcRequest);

            return recipeCalcAnswer;
        }

        /// <summary>
        /// Builds the miss answer. It echoes the request identity and the standard's colour values,
        /// but has no recipe, delta E or group data.
        /// </summary>
        private static RecipeCalcAnswer CreateNoRecipeFoundAnswer(Standard standard, RecipeCalcRequest recipeCalcRequest)
        {
            return new RecipeCalcAnswer
            {
                RecipeCalcStatus = RecipeCalcStatus.NoRecipeFound,
                Name = standard.Name,
                Id = recipeCalcRequest.Id,
                Issuer = recipeCalcRequest.Issuer,
                ColibriTaskOid = recipeCalcRequest.ColibriTaskOid,
                UserGroup = recipeCalcRequest.UserGroup,
                ProductTemplateData = recipeCalcRequest.ProductTemplate.ProductTemplateData,
                CalcCompletedInfo = new RecipeCalcCompletedInfo
                {
                    L = standard.L,
                    A = standard.a,
                    B = standard.b,
                    C = standard.C,
                    H = standard.h,
                    StandardOid = standard.Oid,
                    ColorPreview = standard.ColorPreview,
                    StandardName = standard.Name
                }
            };
        }

        /// <summary>
        /// Wraps the chosen result in an Ok answer. The result it returns is the same object the
        /// ranking produced, and this method mutates that object.
        /// </summary>
        private RecipeCalcAnswer CreateAnswer(Standard standard, IntermediateResult intermediateResult, SequentialGroup sequentialGroup, RecipeCalcRequest recipeCalcRequest)
        {
            Result? inRecipe = intermediateResult.Recipe;
            // inRecipe is the same object as intermediateResult.Recipe, so its sequence is set to
            // 1 on the result that goes into the answer.
            inRecipe.Sequence = 1;
            Recipe calcRecipe = new Recipe(inRecipe); // make a regular recipe.
            calcRecipe.CreateNewGuids(true);

            // The returned result is tied to the requested standard and has its folder cleared
            // before it goes into the answer.
            intermediateResult.Recipe.StandardSample = standard;
            intermediateResult.Recipe.Folder = null;

            // The answer carries exactly one intermediate result, the best one, together with its
            // delta E, recipe identity and the group that produced it.
            RecipeCalcAnswer recipeCalcAnswer = new RecipeCalcAnswer
            {
                Name = standard.Name,
                RecipeCalcStatus = RecipeCalcStatus.Ok,
                Id = recipeCalcRequest.Id,
                Issuer = recipeCalcRequest.Issuer,
                ColibriTaskOid = recipeCalcRequest.ColibriTaskOid,
                UserGroup = recipeCalcRequest.UserGroup,
                ProductTemplateData = recipeCalcRequest.ProductTemplate.ProductTemplateData,
                CalcCompletedInfo = new RecipeCalcCompletedInfo
                {
                    L = standard.L,
                    A = standard.a,
                    B = standard.b,
                    C = standard.C,
                    H = standard.h,
                    DeltaE = intermediateResult.DeltaE,
                    RecipeOid = inRecipe.Oid,
                    RecipeName = inRecipe.Name,
                    StandardOid = standard.Oid,
                    ColorPreview = standard.ColorPreview,
                    StandardName = standard.Name,
                    SequentialGroupOid = sequentialGroup.Oid,
                    SequentialGroupName = sequentialGroup.Name
                },
                IntermediateResults = { intermediateResult }
            };
            return recipeCalcAnswer;
        }

        /// <summary>
        /// Loads the full recipe behind one search hit and returns its results after tagging each
        /// with the standard, so later delta E work compares against that standard.
        /// </summary>
        private async Task<IList<Result>> LoadResultsAsync(Standard standard, CancellationToken cancellationToken, SearchResult searchResult)
        {
            // The filter set asks only for recipes, so any other hit type is treated as an error
            // and ends this group's attempt through the caller's catch.
            if (searchResult.SearchDataTypeEnum != SearchDataTypeEnum.Recipe)
            {
                throw new InvalidOperationException($"Wrong search type. '{searchResult.SearchDataTypeEnum}'");
            }

            Recipe recipe = await recipeRepository.GetSingleAsync(searchResult.ItemOid, cancellationToken).ConfigureAwait(false);

            IList<Result> results = recipe.Results;
            foreach (Result item in results)
            {
                item.SetStandardSample(standard);
            }

            return results;
        }

        /// <summary>
        /// Search and correct: each stored result is corrected towards the standard, and the
        /// corrected results are ranked. The search radius is DeltaECandidateRange, while
        /// DeltaELimit only gates results that could not be corrected.
        /// </summary>
        private async Task<RecipeCalcAnswer> SearchAndCorrectAsync(Standard standard, SequentialGroup sequentialGroup, RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken)
        {
            ICollection<Guid> folderOids = await GetOidsOfFolderAndSubfoldersAsync(sequentialGroup, cancellationToken).ConfigureAwait(false);
            ExtendedSearchFilterSet extendedSearchFilterSet = CreateExtendedSearchFilterSet(standard, folderOids, sequentialGroup.SearchProperties, sequentialGroup.DeltaECandidateRange);
            IList<SearchResult> searchResults = await extendedSearchRepository.GetByFilterAsync(extendedSearchFilterSet, cancellationToken).ConfigureAwait(false);
            // Returning early skips loading the colorant set and computing the weighting when
            // nothing matched.
            if (searchResults.Count == 0) // no match, build empty answer and proceed with next standard
            {
                return CreateNoRecipeFoundAnswer(standard, recipeCalcRequest);
            }

            bool isStandardsScan = recipeCalcRequest.ProductTemplate.ProductTemplateData.BatchRecipeScanType == BatchRecipeScanType.Standards;
            // Unlike plain search, contrast optimisation is disabled here whenever the group does
            // not enable contrast.
            WeightingFactorsPoco weightingFactors = recipeCalcHelper.GetWeightingFactors(sequentialGroup, new WeightingInfluenceForSearchAndCorrect(isStandardsScan, isStandardsScan, isStandardsScan, !sequentialGroup.GetIsContrastEnabled()));
            List<IntermediateResult> intermediateResults = new List<IntermediateResult>();
            using (new ReadonlyRepositoryContext())
            {
                foreach (SearchResult searchResult in searchResults)
                {
                    // recipe
                    IList<Result> results = await LoadResultsAsync(standard, cancellationToken, searchResult).ConfigureAwait(false);
                    // A recipe with no results is skipped, because the colorant set and the
                    // calculation parameters are read from its last result.
                    Result? lastResult = results.LastOrDefault();
                    if (lastResult == null)
                    {
                        continue;
                    }

                    ColorantSet colorantSet = await colorantSetRepository.GetSingleRecipeAsync(lastResult.ColorantSetOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);
                    // The spectrum condition is chosen from the standard, the colorant set and the
                    // last result's model, volumetric and geometry settings. Without one, the
                    // whole recipe is skipped.
                    SpectrumCondition? spectrumCondition = spectrumConditionHelper.GetBestSpectrumCondition(standard, colorantSet, lastResult.CalculationParameters.ScientificEngineModel, lastResult.CalculationParameters.Volumetric, lastResult.CalculationParameters.Geometry);
                    if (spectrumCondition == null)
                    {
                        logger.Error("No spectrum condition found.");
                        continue;
                    }

                    foreach (Result inRecipe in results) // all results for one best recipe
                    {
                        // Results lacking a physical sample cannot be corrected and are ignored.
                        if (inRecipe.PhysicalSample == null) continue;
                        var recipe = new Recipe(inRecipe);
                        // The correction works on a new Recipe built from the result, with batch
                        // correction switched off on its last sequence result.
                        recipe.LastSequenceResult.FormulationParameters.BatchCalculationMode = BatchCorrectionMode.Off;
                        // The target substrate comes from the original result, and the physical
                        // substrate falls back to the target's when the result has no physical
                        // sample substrate. Empty price lists and an empty combination list are
                        // passed, and the absolute batch correction flag follows the current
                        // user's permission.
                        List<IntermediateResult> corrected = recipeCorrector.NewCorrectRecipe(recipe, 
                            spectrumCondition, 
                            colorantSet, 
                            inRecipe.TargetSample.Substrate,
                            inRecipe.PhysicalSample?.Substrate ?? inRecipe.TargetSample?.Substrate,
                            false, 
                            objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute), 
                            new List<Ingredient_UserGroup_Price>(), 
                            new List<Ingredient_UserGroup_Price>(), 
                            new IngredientCombiList(),
                            cancellationToken);
                        // When correction yields nothing, the stored result can still compete, but
                        // only if its own delta E is within DeltaELimit. For example, with a limit
                        // of 1.0, an uncorrected delta E of 0.8 is kept and 1.2 is dropped.
                        if (corrected.Count == 0) // no correction possible, because of no suitable ingredients (old, short) or outside of what is allowed
                        {
                            IntermediateResult uncorrectedResult = recipeCalcHelper.CreateIntermediateResult(inRecipe, spectrumCondition);
                            uncorrectedResult.Recipe.ColorantSet = colorantSet;
                            if (uncorrectedResult.DeltaE <= sequentialGroup.DeltaELimit)
                            {
                                intermediateResults.Add(uncorrectedResult);
                            }

                            continue;
                        }

                        // Pigment loads stay NaN unless the result has combinatorics parameters to
                        // read them from.
                        double pigmentLoad1 = double.NaN;
                        double pigmentLoad2 = double.NaN;
                        double pigmentLoad3 = double.NaN;
                        if (inRecipe.CombinatoricsParameters != null)
                        {
                            inRecipe.CombinatoricsParameters.GetPigmentLoad(out pigmentLoad1, out pigmentLoad2, out pigmentLoad3);
                        }

                        RecipeCalcCompletedInfo completedInfo = new RecipeCalcCompletedInfo();
                        // The group's filter rules are applied to the corrected candidates, using
                        // the pigment loads, the source result and the template's scan type.
                        recipeCalcHelper.ApplyFilterRules(sequentialGroup, corrected, pigmentLoad1, pigmentLoad2, pigmentLoad3, inRecipe, completedInfo, inRecipe.CalculationParameters.Volumetric, recipeCalcRequest.ProductTemplate.ProductTemplateData.BatchRecipeScanType);

                        // Corrected results take the source result's name and target substrate, so
                        // the answer reports the stored recipe's name.
                        foreach (IntermediateResult intermediateResult in corrected)
                        {
                            intermediateResult.Recipe.TargetSample.Substrate = inRecipe.TargetSample.Substrate;
                            intermediateResult.Recipe.Name = inRecipe.Name;
                        }

                        intermediateResults.AddRange(corrected);
                    }
                }
            }

            // Ranking and best-result selection match SearchAsync: the smallest Index wins, and an
            // empty pool gives a NoRecipeFound answer.
            recipeCalcHelper.CalculateRecipeRanking(intermediateResults, new decimal(0, 0, 0, false, 1), weightingFactors);
            IntermediateResult bestResult = intermediateResults.OrderBy(i => i.Index).FirstOrDefault();
            if (bestResult == null)
            {
                return CreateNoRecipeFoundAnswer(standard, recipeCalcRequest);
            }

            RecipeCalcAnswer recipeCalcAnswer = CreateAnswer(standard, bestResult, sequentialGroup, recipeCalcRequest);

            return recipeCalcAnswer;
        }

        /// <summary>
        /// Builds a recipe-only colour search around the standard's L, a and b, limited to the
        /// given folders and to the given delta E. The delta E may be null.
        /// </summary>
        private static ExtendedSearchFilterSet CreateExtendedSearchFilterSet(Standard standard, ICollection<Guid> folderOids, IList<SearchProperty> searchProperties, double? deltaELimit)
        {
            // Every category except recipes is switched off. Recipe colour is matched only through
            // the physical sample, which fits the physical-sample checks made later.
            ExtendedSearchFilterSet extendedSearchFilterSet = new()
            {

                SearchSample = false,
                SearchStandards = false,
                SearchSubstrates = false,
                SearchColorQuality = false,
                SearchCatalogs = false,
                SearchBrands = false,
                SearchSkus = false,
                SearchQcJobs = false,
                SearchRecipes = true,
                SearchRecipeColorByTargetSample = false,
                SearchRecipeColorByPhysicalSample = true,
                SearchRecipeColorByPredictedSample = false,
                SearchRecipeColorByStandardSample = false,
                QuickSearch = false,
                SearchPrediction = false,
                SearchSampleInRecipe = false,
                SearchCatalogInFolder = false,
                SearchCatalogInRecipe = false,
                SearchStandardInFolder = false,
                SearchSubstratesInFolder = false,
                SearchStandardInRecipe = false,
                SearchSampleInQcJob = false,
                SearchCatalogInQcJob = false,
                SearchStandardInQcJob = false,
            };
            extendedSearchFilterSet.AddFolderPks(folderOids);
            extendedSearchFilterSet.L = standard.L;
            extendedSearchFilterSet.a = standard.a;
            extendedSearchFilterSet.b = standard.b;
            extendedSearchFilterSet.DeltaE = deltaELimit;

            // Only checked properties become filters. Two checked properties with the same
            // PropertyTypeId make Dictionary.Add throw, and that fails the group.
            if (searchProperties.Count > 0)
            {
                Dictionary<string, string> searchProps = new Dictionary<string, string>();
                foreach (SearchProperty searchProperty in searchProperties)
                {
                    if (searchProperty.IsChecked)
                    {
                        searchProps.Add(searchProperty.PropertyTypeId!, searchProperty.PropertyValue!);
                    }
                }

                extendedSearchFilterSet.AddResultPropertyTypeIdValue(searchProps);
            }

            return extendedSearchFilterSet;
        }

        /// <summary>
        /// Returns the union of each collected folder and all its subfolders, as seen by the
        /// current user state.
        /// </summary>
        private async Task<ICollection<Guid>> GetOidsOfFolderAndSubfoldersAsync(SequentialGroup sequentialGroup, CancellationToken cancellationToken)
        {
            // A group without a folder collection cannot be searched, so this throws instead of
            // searching everywhere.
            if (sequentialGroup.FolderCollection == null)
            {
                throw new InvalidOperationException($"No folders for search specified on group '{sequentialGroup.Name}' ({sequentialGroup.Oid}).");
            }

            using (new ReadonlyRepositoryContext())
            {
                HashSet<Guid> allFolderOids = new();
                foreach (var folder in sequentialGroup.FolderCollection.ColibriCollectionItems)
                {
                    List<Guid> folderOids = await folderRepository.GetFolderOidsByFoldersAndSubFoldersAsync(objectFactory.Create<IUserState>(), folder.ItemOid, cancellationToken).ConfigureAwait(false);
                    // The set removes duplicates when listed folders overlap. If folder A and its
                    // child B are both listed, B's subtree appears once.
                    allFolderOids.UnionWith(folderOids);
                }

                return allFolderOids;
            }
        }

        #region Nested types

        /// <summary>
        /// Carries the fixed weighting flags for one search or search-and-correct run into
        /// GetWeightingFactors. The flags are read-only after construction.
        /// </summary>
        private class WeightingInfluenceForSearchAndCorrect : IWeightingInfluence
        {
            public WeightingInfluenceForSearchAndCorrect(bool showMetamerism1, bool showMetamerism2, bool showMetamerism3, bool disableContrastOptimization)
            {
                ShowMetamerism1 = showMetamerism1;
                ShowMetamerism2 = showMetamerism2;
                ShowMetamerism3 = showMetamerism3;
                DisableContrastOptimization = disableContrastOptimization;
            }
            
            public bool ShowMetamerism1 { get; }
            public bool ShowMetamerism2 { get; }
            public bool ShowMetamerism3 { get; }

            public bool DisableContrastOptimization { get; }
        }

        #endregion Nested types
    }
}
