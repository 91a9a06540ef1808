namespace Selratia.Services.Hub.Repositories
{
    using Selratia.ColorHub.Abstractions.Enums;
    using Selratia.Domain;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.ColorantSetAggregate;
    using Selratia.Domain.DbEntities.JobAggregate;
    using Selratia.Domain.EntitySearchParameters;
    using Selratia.Domain.ExecutionContexts;
    using Selratia.Domain.Interfaces.Computation;
    using Selratia.Domain.Interfaces.Persistence.Repositories;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Domain.Tracking;
    using Selratia.Framework.Collections;
    using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
    using Selratia.Services.Hub.Util.Interfaces;
    using Selratia.Services.Hub.Util.Mappers;

    /// <summary>
    /// The recipe repository parent class. This class is connection with selratia server and provide the all the
    /// <see cref="Result" />, <see cref="ColorantSet" />.
    /// </summary>
    /// <remarks>
    /// Constructor of <see cref="SelratiaRecipeRepository" />.
    /// </remarks>
    /// <param name="logger">The Selratia Logger Singleton.</param>
    /// <param name="contrastOpacityTransparencyCalculator">The contrast opacity transparency calculator.</param>
    /// <param name="spectrumHelper">The spectrum helper.</param>
    /// <param name="resultRepository">The result repository to access the selratia data.</param>
    /// <param name="colorantSetRepository">The colorant set repository.</param>
    public class SelratiaRecipeRepository(
        IColibriLoggerSingleton logger,
        IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator,
        ISpectrumHelper spectrumHelper,
        IResultRepository resultRepository,
        IColorantSetRepository colorantSetRepository)
        : ISelratiaRecipeRepository
    {
        /// <summary>
        /// The Logger.
        /// </summary>
        private readonly IColibriLoggerSingleton logger = logger;

        /// <summary>
        /// The contrast opacity transparency calculator.
        /// </summary>
        private readonly IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator =
            contrastOpacityTransparencyCalculator;

        /// <summary>
        /// The spectrum helper.
        /// </summary>
        private readonly ISpectrumHelper spectrumHelper = spectrumHelper;

        /// <summary>
        /// The result repository to access the selratia data.
        /// </summary>
        private readonly IResultRepository resultRepository = resultRepository;

        /// <summary>
        /// The colorant set repository.
        /// </summary>
        private readonly IColorantSetRepository colorantSetRepository = colorantSetRepository;

        /// <summary>
        /// Returns all the recipes including physical and predicted samples, from the source PC to Hub.
        /// </summary>
        /// <param name="selratiaRecipeOids">The selratia oid of the recipes.</param>
        /// <param name="rgbIllObs">IlluminantObserver for RGB.</param>
        /// <param name="illuminantObservers">List of illuminant observers.</param>
        /// <param name="physicalOrPredictedMode">The current mode <see cref="HubPhysicalOrPredictedMode" />.</param>
        /// <param name="optionalPropertyTypeIdForRecipe">The optional property type id for recipe.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>
        /// Returns all the recipes.
        /// </returns>
        public async Task<ColibriRecipeImportResultDto> GetRecipesFromSelratiaAsync(
            IList<Guid> selratiaRecipeOids,
            IList<IlluminantObserverDtoEnum> illuminantObservers,
            IlluminantObserverDtoEnum rgbIllObs,
            HubPhysicalOrPredictedMode physicalOrPredictedMode,
            string optionalPropertyTypeIdForRecipe,
            IProgress<ProgressInformation>? progress,
            CancellationToken ct)
        {
            var allResults = new List<Domain.DbEntities.JobAggregate.Result>();
            // Loads results 200 at a time to keep each filter query bounded. For example, 450 oids
            // give chunks of 200, 200 and 50.
            var chunks = selratiaRecipeOids.ToList().SplitInChunks(200).ToArray();
            this.logger.DebugFormat(
                "{0} recipes split into {1} chunks of size {2}.",
                selratiaRecipeOids.Count,
                chunks.Length,
                200);

            var counter = 0;
            var numberOfRecipes = selratiaRecipeOids.Count;
            foreach (var cg in chunks)
            {
                var recipeOids = cg.ToArray();

                // Progress reports the running total including the chunk about to load. With 450
                // recipes it reports 200, 400 and then 450, so it reaches the total before the
                // last load finishes.
                progress?.Report(new ProgressInformation(
                    "…",
                    ProgressInfoType.Ok,
                    0,
                    counter += recipeOids.Length,
                    numberOfRecipes));

                this.logger.DebugFormat("Loading {0} recipes.", recipeOids.Length);
                var recipes = await this.GetRecipeWithPhysicalAndPredicted(recipeOids, ct);
                this.logger.DebugFormat("Loaded {0} recipes.", recipes.Count);

                // All chunks are gathered before conversion, so colorant sets are fetched once for
                // the whole batch instead of per chunk.
                allResults.AddRange(recipes);
            }

            return await this.GetRecipeAsync(
                       allResults,
                       physicalOrPredictedMode,
                       illuminantObservers,
                       rgbIllObs,
                       optionalPropertyTypeIdForRecipe,
                       ct).ConfigureAwait(false);
        }

        /// <summary>
        /// To get recipe for the given combination of parameter.
        /// </summary>
        /// <param name="resultList">The list of selratia Results, we need to do it in bulk.</param>
        /// <param name="physicalOrPredictedMode">The actual mode of Hub.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="illuminantObservers">List of illuminant observers.</param>
        /// <param name="rgbIllObs">IlluminantObserver for RGB.</param>
        /// <param name="optionalPropertyTypeIdForRecipe">The optional property type id for recipe.</param>
        /// <returns>
        /// Returns recipe dto s.
        /// </returns>
        public async Task<ColibriRecipeImportResultDto> GetRecipeAsync(
            IList<Domain.DbEntities.JobAggregate.Result> resultList,
            HubPhysicalOrPredictedMode physicalOrPredictedMode,
            IList<IlluminantObserverDtoEnum> illuminantObservers,
            IlluminantObserverDtoEnum rgbIllObs,
            string optionalPropertyTypeIdForRecipe,
            CancellationToken cancellationToken)
        {
            // Duplicate oids are passed on unchanged. Results without a colorant set are excluded
            // here and reported as errors in the loop.
            var colorantSetOidList = resultList
                .Select(result => result.ColorantSetOid)
                .Where(oid => oid.HasValue)
                .Select(oid => oid!.Value).ToList();

            // ToDictionary throws if the repository returns the same oid twice.
            var colorantSetDictionary =
                (await this.GetColorantSet(colorantSetOidList, cancellationToken)).ToDictionary(
                    colorant => colorant.Oid,
                    colorant => colorant);

            var selratiaRecipeImportResultDto = new ColibriRecipeImportResultDto();

            // Mapper to map selratia model  to Hub common model.
            foreach (var result in resultList)
            {
                // A missing colorant set makes that recipe an error entry instead of aborting the
                // import. The exception is only built so it can be logged.
                if (!result.ColorantSetOid.HasValue)
                {
                    selratiaRecipeImportResultDto.Errors.Add("ColorantSetOid is null for recipe " + result.Name);
                    var exc = new Exception($"ColorantSetOid is null for result {result.Oid}");
                    this.logger.ErrorFormat(
                        "The following result has no ColorantSetOid: {0}. Exception: {1}",
                        result.Oid,
                        exc);

                    continue;
                }

                // Any failure while converting one recipe is recorded per recipe, and the
                // remaining recipes still import.
                try
                {
                    string resultCodeForRecipes;
                    if (!string.IsNullOrWhiteSpace(optionalPropertyTypeIdForRecipe))
                    {
                        // With a property type id given, the recipe code comes from that custom
                        // property. If the property is absent, or its value is null, the code
                        // becomes empty, and ResultCode is never used as a fallback.
                        var customProperty = result.CustomProperties
                            .FirstOrDefault(
                                i => i.Key == optionalPropertyTypeIdForRecipe);
                        resultCodeForRecipes = customProperty.Value?.PropertyValue ?? "";
                    }
                    else
                    {
                        resultCodeForRecipes = result.ResultCode;
                    }

                    // Throws KeyNotFoundException when the colorant set was not returned. The
                    // catch below turns that into an error for this recipe only.
                    var colorantSet = colorantSetDictionary[result.ColorantSetOid.Value];
                    selratiaRecipeImportResultDto.Recipes.Add(
                        RecipeMapper.Map(
                            physicalOrPredictedMode,
                            result,
                            colorantSet,
                            this.contrastOpacityTransparencyCalculator,
                            this.spectrumHelper,
                            illuminantObservers,
                            rgbIllObs,
                            resultCodeForRecipes));

                    // The recipe is added before the standard sample is looked up, so a failure
                    // here leaves the recipe in Recipes without a dictionary entry.
                    var preferredSample =
                        RecipeMapper.GetPreferredSample(physicalOrPredictedMode, result);

                    var sampleOid = preferredSample.Item1.Oid;

                    // Add throws on a duplicate result oid, which records an error even though the
                    // recipe was already added.
                    selratiaRecipeImportResultDto.RecipeToStandardSampleDict.Add(
                        result.Oid,
                        sampleOid);
                }
                catch (Exception ex)
                {
                    selratiaRecipeImportResultDto.Errors.Add(
                        "recipe " + result.Name + " cannot be imported. Reason: " + ex.Message);
                    this.logger.ErrorFormat(
                        "The following result could not be converted to a recipe. Please check the exception {0}. Exception: {1}",
                        result.Name,
                        ex);
                }
            }

            return selratiaRecipeImportResultDto;
        }

        /// <summary>
        /// Gets the recipe with physical and predicted.
        /// </summary>
        /// <param name="selratiaRecipeOids">The selratia recipe oids.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// Returns recipe dto s.
        /// </returns>
        public async Task<IList<Domain.DbEntities.JobAggregate.Result>> GetRecipeWithPhysicalAndPredicted(
            IEnumerable<Guid> selratiaRecipeOids,
            CancellationToken cancellationToken)
        {
            ResultFilterSet resultFilterSet = new();
            resultFilterSet.ExcludeSharedBlobs = false;
            resultFilterSet.ExcludeStandard = false;
            resultFilterSet.ExcludeTarget = false;
            resultFilterSet.ExcludePhysical = false;
            resultFilterSet.ExcludePredicted = false;
            resultFilterSet.ForNavigation = false;
            // Only the last sequence is loaded, while standard, target, physical and predicted
            // samples are all included so the mapper can pick either mode. Private custom
            // properties stay excluded.
            resultFilterSet.OnlyLastSequence = true;
            resultFilterSet.ExcludeCustomProperties = false;
            resultFilterSet.ExcludePrivateCustomProperties = true;
            // Starts from an empty key set so that only the given oids are added.
            resultFilterSet.PrimaryKeys = new HashSet<Guid>();
            resultFilterSet.AddPrimaryKeys(selratiaRecipeOids);

            // The read-only context is disposed only after the awaited query completes, because
            // the using declaration spans the await.
            using var repositoryContext = new ReadonlyRepositoryContext();
            return await this.resultRepository.GetByFilterAsync(resultFilterSet, cancellationToken)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the colorant set by the dedicated colorant set oid.
        /// </summary>
        /// <param name="colorantSetOids">The colorant set oids.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// Returns all the list of colorantSet.
        /// </returns>
        public async Task<IList<ColorantSet>> GetColorantSet(
            IEnumerable<Guid> colorantSetOids,
            CancellationToken cancellationToken)
        {
            ColorantSetFilterSet colorantSetFilterSet = new(colorantSetOids);
            // Loads only the ingredient data of each colorant set.
            colorantSetFilterSet.IncludeIngredientOnly = true;
            using var repositoryContext = new ReadonlyRepositoryContext();
            return await this.colorantSetRepository.GetByFilterAsync(colorantSetFilterSet, cancellationToken)
                       .ConfigureAwait(false);
        }
    }
}
