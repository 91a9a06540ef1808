/*
 * Computes recipe candidates for every standard in a request by walking the product template's
 * Calculate sequential groups in order and stopping at the first group whose parallel templates
 * yield any result. For each parallel template it works on a copied template: it builds and
 * corrects a target, then runs one of two paths chosen by permission. One is the newer calculator;
 * the other is the scientific engine combinatorics call in several variants, with and without
 * contrast optimisation and with pot flags cleared. Results are then batched, costed, ranked and
 * filtered, and exposed-set deltas are attached. Standards are iterated with Parallel.ForEach, and
 * each answer, including failures turned into Error answers, goes to a callback. Several steps
 * change the copied template's parameters and some restore them afterwards, so the order of calls
 * matters.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks.Sources;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Substrate = Selratia.Domain.DbEntities.SampleAggregate.Substrate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.WebAPI.Contracts;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Every field is assigned only in the constructor, so per-call state lives in locals and in the
/// template copies made for each parallel template.
/// </summary>
public class RecipeCalculator : IRecipeCalculator
{
    private readonly IColibriLoggerSingleton log;
    private readonly ISeRcAnalysis seRcAnalysis;
    private readonly ISampleService sampleService;
    private readonly IRecipeCalcHelper recipeCalcHelper;
    /// <summary>
    /// Held as the concrete ConvertBackFromSe because FillAndSort calls its conversion and
    /// negative-binder methods on this type.
    /// </summary>
    private readonly ConvertBackFromSe convertBackFromSe;
    private readonly IFormulationService formulationService;
    /// <summary>
    /// Like the other three wrappers below, this is kept as its concrete type, taken from the
    /// injected interface in the constructor.
    /// </summary>
    private readonly Poco2SePigmentWrapper poco2SePigmentWrapper;
    private readonly Poco2SeProbeWrapper poco2SeProbeWrapper;
    private readonly Poco2SeSubstrateWrapper poco2SeSubstrateWrapper;
    private readonly Poco2SeLightWrapper poco2SeLightWrapper;
    private readonly ISpectrumConditionHelper spectrumConditionHelper;
    private readonly INonCheckingResultFactory nonCheckingResultFactory;
    private readonly IColorantSetFactory colorantSetFactory;
    private readonly IObjectFactory objectFactory;
    private readonly ISelratiaCalc calc;
    private readonly NewRecipeCalculator recipeCalculator;
    private readonly IntermediateResultFactory intermediateResultFactory;
    private readonly ExcludeListService excludeListService;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;
    /// <summary>
    /// Two pairs of options are built once: one pair limited by the provider's maximum degree of
    /// parallelism and one pair limited to a single worker, so a call only has to pick one.
    /// </summary>
    private readonly ParallelOptions parallelOptionsGoParallelOverStandards = new ();
    private readonly ParallelOptions parallelOptionsGoSequentialOverStandards = new ();
    private readonly ParallelOptions parallelOptionsGoParallelOverPredictions = new ();
    private readonly ParallelOptions parallelOptionsGoSequentialOverPredictions = new ();
    /// <summary>
    /// Cost override of zero that is passed to the ranking of batch results in
    /// CalculateForOneStandard.
    /// </summary>
    private static readonly decimal DefaultCostOverride = (decimal)0.0;
    /// <summary>
    /// Lower and upper bounds for the number of recipes requested from the combinatorics engine;
    /// see the clamp in CallCombinatorics.
    /// </summary>
    private const int MinNumRecipes = 50;
    private const int MaxNumRecipes = 300;

    public RecipeCalculator(
        IColibriLoggerSingleton colibriLog,
        ISpectrumConditionHelper spectrumConditionHelper,
        IPoco2SePigmentWrapper poco2SePigmentWrapper,
        IPoco2SeProbeWrapper poco2SeProbeWrapper,
        IPoco2SeSubstrateWrapper poco2SeSubstrateWrapper,
        IPoco2SeLightWrapper poco2SeLightWrapper,
        ISeRcAnalysis seRcAnalysis,
        IConvertBackFromSe convertBackFromSe,
        IRecipeCalcHelper recipeCalcHelper,
        IFormulationService formulationService,
        IParallelOptionsProvider parallelOptionsProvider,
        INonCheckingResultFactory nonCheckingResultFactory,
        IColorantSetFactory colorantSetFactory,
        ISelratiaCalc calc,
        NewRecipeCalculator recipeCalculator,
        IObjectFactory objectFactory,
        IntermediateResultFactory intermediateResultFactory,
        ISampleService sampleService,
        ExcludeListService excludeListService,
        ICombiParamIngredientFactory combiParamIngredientFactory,
        ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory)
    {
        log = colibriLog;
        this.seRcAnalysis = seRcAnalysis;
        this.recipeCalcHelper = recipeCalcHelper;
        // The injected instance must be a ConvertBackFromSe; with any other implementation the
        // 'as' cast yields null, and the null-forgiving operator lets that through until the first
        // call on the field throws.
        this.convertBackFromSe = (convertBackFromSe as ConvertBackFromSe)!;
        this.formulationService = formulationService;
        // The same concrete-type requirement applies to all four wrappers assigned here.
        this.poco2SePigmentWrapper = (poco2SePigmentWrapper as Poco2SePigmentWrapper)!;
        this.poco2SeProbeWrapper = (poco2SeProbeWrapper as Poco2SeProbeWrapper)!;
        this.poco2SeSubstrateWrapper = (poco2SeSubstrateWrapper as Poco2SeSubstrateWrapper)!;
        this.poco2SeLightWrapper = (poco2SeLightWrapper as Poco2SeLightWrapper)!;
        this.spectrumConditionHelper = spectrumConditionHelper;
        this.nonCheckingResultFactory = nonCheckingResultFactory;
        this.colorantSetFactory = colorantSetFactory;
        this.calc = calc;
        this.recipeCalculator = recipeCalculator;
        this.objectFactory = objectFactory;
        this.intermediateResultFactory = intermediateResultFactory;
        this.sampleService = sampleService;
        this.excludeListService = excludeListService;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;

        // The provider's value is read once per instance and logged, so changing the provider's
        // setting later does not affect an existing calculator.
        var maxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        log.InfoFormat("max degree of parallelism for recipe calc creator (if parallel version is used): '{0}'",
            maxDegreeOfParallelism);
            
        parallelOptionsGoParallelOverStandards.MaxDegreeOfParallelism = maxDegreeOfParallelism;
        // A limit of 1 makes Parallel.ForEach run the body one item at a time, which gives a
        // sequential option set through the same call.
        parallelOptionsGoSequentialOverStandards.MaxDegreeOfParallelism = 1;
        parallelOptionsGoParallelOverPredictions.MaxDegreeOfParallelism = maxDegreeOfParallelism;
        parallelOptionsGoSequentialOverPredictions.MaxDegreeOfParallelism = 1;
    }

    /// <summary>
    /// Blocking wrapper around CalculateRecipesNonBlocking: Parallel.ForEach only returns after
    /// every standard has been handled, so the list is complete before it is sorted and returned.
    /// </summary>
    public IList<RecipeCalcAnswer> CalculateRecipes(RecipeCalcRequest recipeCalcRequest, bool goParallelOverStandards,
        CancellationToken ct)
    {
        var output = new List<RecipeCalcAnswer>();
        CalculateRecipesNonBlocking(recipeCalcRequest, goParallelOverStandards, a =>
        {
            // The callback can run on several worker threads at once when the parallel option set
            // is chosen, and List<T>.Add is not thread-safe, hence the lock.
            lock (output)
            {
                output.Add(a);
            }
        }, ct);
        // Sorts ascending by DeltaE. The comparer returns 1 only when a's DeltaE is strictly
        // larger, for example 1.2 against 0.8. Equal values, or a missing CalcCompletedInfo or
        // DeltaE (the lifted comparison is then false), yield -1, so the relative order of those
        // answers is not fixed.
        output.Sort((a, b) => a?.CalcCompletedInfo?.DeltaE > b?.CalcCompletedInfo?.DeltaE ? 1 : -1);
        return output;
    }

    /// <summary>
    /// Exactly one answer per standard reaches onAnswerCreated, successful or not, because it is
    /// invoked in finally. Validation runs first, so an invalid request throws before any callback.
    /// </summary>
    public void CalculateRecipesNonBlocking(RecipeCalcRequest recipeCalcRequest, bool goParallelOverStandards,
        Action<RecipeCalcAnswer> onAnswerCreated, CancellationToken ct)
    {
        // Throws ApplicationException when the product template is missing or there are no
        // standards; nothing below runs in that case.
        CheckInput(recipeCalcRequest, out IList<Standard> allStandards);

        var parallelOptions = goParallelOverStandards
            ? parallelOptionsGoParallelOverStandards
            : parallelOptionsGoSequentialOverStandards;

        Parallel.ForEach(allStandards, parallelOptions, standard =>
        {
            // Pre-created so that, if CalculateForOneStandard throws, the catch block still has an
            // answer object to mark as Error.
            var recipeCalcAnswer = new RecipeCalcAnswer();
            try
            {
                recipeCalcAnswer = CalculateForOneStandard(
                    standard,
                    recipeCalcRequest.ProductTemplate,
                    recipeCalcRequest.ConcentrationFactors,
                    recipeCalcRequest.IngredientPrices,
                    recipeCalcRequest.IngredientVisibilities,
                    recipeCalcRequest.ParallelTemplates,
                    recipeCalcRequest.IngredientCombiExcludeListDictionary,
                    recipeCalcRequest.AdditionalColorantSets,
                    ct
                );
                // If this throws after a successful calculation, the catch below replaces the
                // answer's CalcCompletedInfo with the error message and sets Error, discarding the
                // computed completed info but not the intermediate results.
                AddDetailInfo(recipeCalcRequest, recipeCalcAnswer);
            }
            catch (Exception exception)
            {
                log.Error(exception);
                // Only the exception message is kept here; CalculateForOneStandard stores the full
                // exception text in its own completed info when a parallel template fails.
                recipeCalcAnswer.CalcCompletedInfo = new RecipeCalcCompletedInfo
                {
                    ErrorMessage = exception.Message
                };
                recipeCalcAnswer.RecipeCalcStatus = RecipeCalcStatus.Error;
            }
            finally
            {
                onAnswerCreated(recipeCalcAnswer);
            }
        });
    }

    /// <summary>
    /// Validates the request and hands back the standards list. A null Standards list fails on the
    /// Count access with a NullReferenceException rather than the ApplicationException.
    /// </summary>
    private static void CheckInput(RecipeCalcRequest recipeCalcRequest, out IList<Standard> allStandards)
    {
        if (recipeCalcRequest.ProductTemplate == null)
        {
            throw new ApplicationException("ProductTemplate was null");
        }

        allStandards = recipeCalcRequest.Standards;

        if (allStandards.Count < 1)
        {
            throw new ApplicationException("No standards given, cannot calculate a recipe.");
        }
    }

    /// <summary>
    /// Copies request identity onto the answer; the name is prefixed, so a request named "Job7"
    /// yields "Answer_of_Job7".
    /// </summary>
    private static void AddDetailInfo(RecipeCalcRequest recipeCalcRequest, RecipeCalcAnswer recipeCalcAnswer)
    {
        recipeCalcAnswer.Issuer = recipeCalcRequest.Issuer;
        recipeCalcAnswer.UserGroup = recipeCalcRequest.UserGroup;
        recipeCalcAnswer.Id = recipeCalcRequest.Id;
        recipeCalcAnswer.Name = "Answer_of_" + recipeCalcRequest.Name;
        recipeCalcAnswer.ColibriTaskOid = recipeCalcRequest.ColibriTaskOid;
        recipeCalcAnswer.ProductTemplateData = recipeCalcRequest.ProductTemplate.ProductTemplateData;
    }

    /// <summary>
    /// Fallback chain over the Calculate groups: every parallel template of a group is run, and the
    /// first group that produces at least one result ends the search. Any exception from one
    /// template aborts the whole standard and returns an Error answer carrying the standard, group
    /// and exception details. If no group finds anything, the status is NoRecipeFound.
    /// </summary>
    private RecipeCalcAnswer CalculateForOneStandard(Standard standard, ProductTemplate productTemplate,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        IList<Result> parallelTemplates,
        Dictionary<Guid, Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiList>
            ingredientCombiExcludeListDictionary, List<ColorantSet> additionalColorantSets, CancellationToken ct)
    {
        log.DebugFormat("'CalculateForOneStandard()' started in Thread [{0}]",
            Environment.CurrentManagedThreadId);

        var results = new List<IntermediateResult>();
        var singleRecipeCalcCompletedInfo = new RecipeCalcCompletedInfo();
        // The standard's colour values are written first, so even an answer with no recipes or an
        // error carries them.
        AddInfoFromStandard(singleRecipeCalcCompletedInfo, standard);

        foreach (var sequentialGroup in productTemplate.GetOrderedSequentialGroups()
                     .Where(sg => sg.SequentialGroupType == SequentialGroupType.Calculate))
        {
            foreach (var parallelTemplateItem in sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems)
            {
                Guid parallelTemplateExcludeListOid;
                // The exclude list comes either from the parallel template itself or from the
                // group. When the template is not in parallelTemplates, the Oid becomes
                // Guid.Empty.
                if (sequentialGroup.ExcludeList.ApplyExcludeListFromTemplate)
                {
                    var parallelTemplate =
                        parallelTemplates.FirstOrDefault(i => i.Oid == parallelTemplateItem.ItemOid);
                    parallelTemplateExcludeListOid = parallelTemplate?.CombinatoricsParameters.IngredientCombiListData
                        .ExcludeListOid ?? Guid.Empty;
                }
                else
                {
                    parallelTemplateExcludeListOid = sequentialGroup.ExcludeList.IngredientCombiListOid;
                }

                // When the Oid is not a key in the dictionary, TryGetValue leaves
                // ingredientCombiBlacklists null, and that null is passed on to the exclude list
                // service.
                ingredientCombiExcludeListDictionary.TryGetValue(parallelTemplateExcludeListOid,
                    out var ingredientCombiBlacklists);
                List<IntermediateResult> tempResults;
                try
                {
                    tempResults = CalcFirstShotRecipes(
                        standard,
                        parallelTemplates,
                        parallelTemplateItem,
                        sequentialGroup,
                        productTemplate.ProductTemplateData.IsBatchCalculation,
                        concentrationFactors,
                        ingredientPrices,
                        visibilities,
                        ingredientCombiBlacklists,
                        singleRecipeCalcCompletedInfo,
                        additionalColorantSets,
                        ct
                    );
                    // Each result is stamped with the product template's Oid before it is merged
                    // into the standard's result list.
                    FillProductTemplateOid(productTemplate, tempResults);
                }
                catch (Exception exception)
                {
                    log.Error("Error during calculation: " + exception);
                    FillRecipeCalcCompletedInfoWithException(standard, singleRecipeCalcCompletedInfo, exception,
                        parallelTemplateItem, sequentialGroup);
                    // Returns immediately, so later parallel templates and groups are not tried
                    // for this standard once one template fails.
                    return GetFailedRecipeCalcAnswer(singleRecipeCalcCompletedInfo);
                }

                lock (results)
                {
                    results.AddRange(tempResults);
                }
            }

            // Results from every parallel template in the group are kept, and the group is
            // recorded in the completed info only when it succeeded.
            if (results.Count > 0)
            {
                AddInfoFromSequentialGroup(singleRecipeCalcCompletedInfo, sequentialGroup);
                break;
            }

            log.Debug("In the current SequentialGroup '" + sequentialGroup.Name +
                      "' we could not find any recipes.");
        }

        var status = results.Count == 0
            ? RecipeCalcStatus.NoRecipeFound
            : RecipeCalcStatus.Ok;
        // For batch calculations the standard's completed info reports the single best recipe.
        // Results are ranked with the default weighting factors, cut, and the first entry's offset
        // DeltaE and cost per unit are recorded.
        if (results.Count > 0 && productTemplate.ProductTemplateData is { IsBatchCalculation: true })
        {
            // The weighting factors come from the first Calculate group with a matching template,
            // which is not necessarily the group that produced the results.
            var weightingFactors = GetDefaultWeightingFactorsPoco(productTemplate, parallelTemplates);
            recipeCalcHelper.CalculateRecipeRanking(results, DefaultCostOverride, weightingFactors);
            recipeCalcHelper.CutRecipeList(results, 1, true);
            var bestResult = results[0];
            singleRecipeCalcCompletedInfo.DeltaE = bestResult.DeltaEWithOffset;
            singleRecipeCalcCompletedInfo.Cost = (double)bestResult.CostPerUnit;
        }

        // The helper creates the answer with Error status, which is overwritten here with the real
        // status; the same helper serves the failure path.
        var recipeCalcAnswer = GetFailedRecipeCalcAnswer(singleRecipeCalcCompletedInfo);
        recipeCalcAnswer.RecipeCalcStatus = status;
        // The answer's list is cleared and refilled with the helper's ordering, so only the sorted
        // results end up in the answer.
        var orderedResults = recipeCalcHelper.SortIntermediateResults(results);
        recipeCalcAnswer.IntermediateResults.Clear();
        foreach (var orderedResult in orderedResults)
        {
            recipeCalcAnswer.IntermediateResults.Add(orderedResult);
        }

        return recipeCalcAnswer;
    }

    /// <summary>
    /// Sets the product template Oid on each result's recipe template data; an empty list is a
    /// no-op.
    /// </summary>
    private static void FillProductTemplateOid(ProductTemplate productTemplate, List<IntermediateResult> tempResults)
    {
        foreach (var tempResult in tempResults)
        {
            tempResult.Recipe.TemplateData.ProductTemplateOid = productTemplate.Oid;
        }
    }

    /// <summary>
    /// Scans the Calculate groups in order and uses the first one whose first parallel template
    /// item matches a supplied template. It throws if no group qualifies, which aborts the batch
    /// ranking and, through the caller, the whole standard.
    /// </summary>
    private WeightingFactorsPoco GetDefaultWeightingFactorsPoco(ProductTemplate productTemplate,
        IList<Result> parallelTemplates)
    {
        foreach (var sequentialGroup in productTemplate.GetOrderedSequentialGroups()
                     .Where(sg => sg.SequentialGroupType == SequentialGroupType.Calculate))
        {
            if (sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.Any())
            {
                var parallelTemplate = parallelTemplates.FirstOrDefault(i =>
                    i.Oid == sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.First().ItemOid);
                if (parallelTemplate != null)
                {
                    return recipeCalcHelper.GetWeightingFactors(sequentialGroup,
                        parallelTemplate.CalculationParameters);
                }
            }
        }

        throw new Exception("Could not find the desired sequential group or parallel template");
    }

    /// <summary>
    /// Runs one parallel template for one standard. In order it copies the template, resolves
    /// colorant conflicts, builds and corrects the target, and validates it. It then runs the
    /// engine, batches and costs the results, ranks and filters them, and records a detail info
    /// entry in recipeCalcCompletedInfo. The returned list may be shorter than the engine output
    /// because filtering can remove entries.
    /// </summary>
    private List<IntermediateResult> CalcFirstShotRecipes(Standard standard,
        IList<Result> parallelTemplates,
        ColibriCollectionItem parallelTemplateItem,
        SequentialGroup sequentialGroup,
        bool isBatchCalculation,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiList ingredientCombiBlacklists,
        RecipeCalcCompletedInfo recipeCalcCompletedInfo,
        List<ColorantSet> additionalColorantSets,
        CancellationToken ct)
    {
        // Later steps change this template's parameters (pot flags, concentration limits, contrast
        // flag, engine model), so they act on the object built here rather than on the entry in
        // parallelTemplates.
        var currentParallelTemplate = GetParallelTemplateDeepCopy(parallelTemplates, parallelTemplateItem.ItemOid);
        var colorantSet = GetColorantSet(currentParallelTemplate);
        
        // Adjusts the combinatorics parameters against the copied colorant set and the ingredient
        // visibilities before anything reads them.
        currentParallelTemplate.CombinatoricsParameters.SolveColorantSetConflicts(
            combiParamIngredientFactory,
            combiParamIngredientGroupFactory,
            colorantSet, 
            visibilities);
        
        var adjustedTarget = recipeCalcHelper.CreateTargetFromStandardAndTemplate(standard, currentParallelTemplate,
            colorantSet);
        var newTarget = recipeCalcHelper.GetTargetCorrected(currentParallelTemplate.CalculationParameters, adjustedTarget);
        // Both lookups yield null when additionalColorantSets is null or has no set with that Oid;
        // CallCombinatorics still decides by the Oid alone.
        var exposedColorantSet1 = additionalColorantSets?.FirstOrDefault(i => i.Oid == currentParallelTemplate.ExpertSystemParameters.Exposed.ColorantSetOid1);
        var exposedColorantSet2 = additionalColorantSets?.FirstOrDefault(i => i.Oid == currentParallelTemplate.ExpertSystemParameters.Exposed.ColorantSetOid2);

        // Both checks throw before any engine call, and that aborts the standard in
        // CalculateForOneStandard.
        ValidateTargetSubstrate(newTarget);
        ValidateHavingBinderOrLeftOver(currentParallelTemplate);

        var combiExcludeList = excludeListService.GetCombiListDto(ingredientCombiBlacklists, colorantSet);
        // Users with the ScientificEngineCombinatorics permission go through NewRecipeCalculator;
        // all others go through the engine combinatorics variants. The exposed colorant sets and
        // the cancellation token are only passed to the second path.
        var tempResults = objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ScientificEngineCombinatorics)
            ? NewCombinatorics(standard, newTarget, currentParallelTemplate,
                sequentialGroup, isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList)
            : CalculateWithAndWithoutContrastOptimization(standard, newTarget, currentParallelTemplate,
                sequentialGroup, isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList,
                exposedColorantSet1, exposedColorantSet2,
                ct);
        // Counted before batching, ranking and filtering, so the detail info reports how many
        // results the engine returned rather than how many survive.
        var numSeResults = tempResults.Count;
        var pigmentMinConc = double.NaN;
        var pigmentMaxConc = double.NaN;
        var maxTotalPigmentLoad = double.NaN;
        // The pigment limits stay NaN unless combinatorics parameters exist, and they are then
        // handed to the filter rules.
        if (currentParallelTemplate.CombinatoricsParameters != null)
        {
            currentParallelTemplate.CombinatoricsParameters.GetPigmentLoad(
                out pigmentMinConc,
                out pigmentMaxConc,
                out maxTotalPigmentLoad
            );
        }

        // Batch and cost calculation are skipped for an empty list.
        if (tempResults.Count > 0)
        {
            var partialFormulation =
                formulationService.CreatePartialFormulation(colorantSet,
                    currentParallelTemplate.CalculationParameters.CoatingTypeEnum);
            formulationService.CalculateBatch(
                partialFormulation,
                tempResults,
                currentParallelTemplate.FormulationParameters,
                currentParallelTemplate.CalculationParameters.Volumetric
            );
            var showAbsoluteCost = currentParallelTemplate.CalculationParameters.ShowAbsoluteCost;
            formulationService.CalculateCost(
                ingredientPrices,
                colorantSet,
                currentParallelTemplate.FormulationParameters,
                tempResults,
                showAbsoluteCost,
                currentParallelTemplate.CalculationParameters.Volumetric
            );
        }

        // Ranking happens before the best result is picked and before filtering, so the detail
        // info describes the best pre-filter result even if filtering later removes it.
        ApplyRankingRules(sequentialGroup, currentParallelTemplate, tempResults);
        var tempBestResult = FindBestIntermediateResult(tempResults);
        recipeCalcHelper.ApplyFilterRules(sequentialGroup, tempResults,
            pigmentMinConc, pigmentMaxConc, maxTotalPigmentLoad,
            currentParallelTemplate,
            recipeCalcCompletedInfo,
            currentParallelTemplate.CalculationParameters.Volumetric,
            BatchRecipeScanType.Standards);
        // One detail entry is added per parallel template that completes, including ones with zero
        // engine results; only the best-result figures need at least one result.
        var recipeCalcDetailInfo = CreateRecipeCalcDetailInfo(sequentialGroup, currentParallelTemplate, numSeResults);
        if (numSeResults > 0)
        {
            ComplementDetailInfo(recipeCalcDetailInfo, tempBestResult);
        }

        // Tags each result with the collection item's name and Oid, which are the values used
        // later to group or show results by template.
        foreach (var tempResult in tempResults)
        {
            tempResult.ParallelTemplateName = parallelTemplateItem.Name;
            tempResult.ParallelTemplateOid = parallelTemplateItem.ItemOid;
        }

        recipeCalcCompletedInfo.DetailInfos.Add(recipeCalcDetailInfo);
        return tempResults;
    }

    /// <summary>
    /// Throws ArgumentException when the target has no substrate, and a general exception with a
    /// localised message when the sample service rejects the target and substrate combination.
    /// </summary>
    private void ValidateTargetSubstrate(Standard newTarget)
    {
        if (newTarget.Substrate == null)
        {
            throw new ArgumentException(LiteralsResx.SUBSTRATE_CANNOT_BE_FOUND);
        }

        if (!sampleService.ValidateCompatibilityWithSubstrate(newTarget, newTarget.Substrate))
        {
            throw new Exception($"{string.Format(LiteralsResx.TARGET_AND_SUBSTRATE_ARE_NOT_COMPATIBLE, newTarget.Name, newTarget.Substrate.Name)}" +
                               " - Target not compatible with substrate.");
        }
    }

    /// <summary>
    /// The combinatorics parameters must contain a binder or a leftover ingredient; otherwise the
    /// template is rejected with a localised message naming it.
    /// </summary>
    private void ValidateHavingBinderOrLeftOver(Result parallelTemplateCopy)
    {
        if (!parallelTemplateCopy.CombinatoricsParameters.CheckIfHasBinderOrLeftover())
        {
            throw new Exception($"{string.Format(LiteralsResx.NO_BINDER_OR_LEFTOVER_SELECTED, parallelTemplateCopy.Name)}" +
                               " - No binder or leftover selected.");
        }
    }

    /// <summary>
    /// Saves the template's contrast flag, forces optimisation on for the first engine pass plus
    /// its pot-less variants, and repeats both with optimisation off only when the substrate has
    /// over-black spectra. Up to four engine calls happen without over-black spectra and up to
    /// eight with them. The saved flag is written back at the end.
    /// </summary>
    private List<IntermediateResult> CalculateWithAndWithoutContrastOptimization(Standard standard, Standard newTarget,
        Result parallelTemplate,
        SequentialGroup sequentialGroup, bool isBatchCalculation, ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, CombiListDto combiExcludeList,
        ColorantSet exposedColorantSet1, ColorantSet exposedColorantSet2, CancellationToken ct)
    {
        bool disableContrastOptimization = parallelTemplate.CalculationParameters.DisableContrastOptimization;
        // The contrast flag is read by the engine call path from the template, so it has to be set
        // before each CallCombinatorics.
        parallelTemplate.CalculationParameters.DisableContrastOptimization = false;
        List<IntermediateResult> tempResultsWithContrastOptimization = CallCombinatorics(standard, newTarget,
            parallelTemplate, sequentialGroup,
            isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList, exposedColorantSet1, exposedColorantSet2, ct);

        IEnumerable<IntermediateResult> tempResultsWithoutPoison = CalculateWithoutPots(standard, newTarget, parallelTemplate,
            sequentialGroup, isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList, exposedColorantSet1, exposedColorantSet2, ct);

        List<IntermediateResult> tempResults = new List<IntermediateResult>(tempResultsWithContrastOptimization);
        tempResults.AddRange(tempResultsWithoutPoison);

        if (newTarget.Substrate.HasOverBlackSpectra())
        {
            parallelTemplate.CalculationParameters.DisableContrastOptimization = true;
            List<IntermediateResult> tempResultsWithoutContrastOptimization = CallCombinatorics(standard, newTarget,
                parallelTemplate, sequentialGroup,
                isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList, exposedColorantSet1, exposedColorantSet2, ct);

            IEnumerable<IntermediateResult> tempResultsWithoutContrastOptimizationWithoutPoison =
                CalculateWithoutPots(standard, newTarget, parallelTemplate,
                    sequentialGroup, isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList, exposedColorantSet1, exposedColorantSet2, ct);

            tempResults.AddRange(tempResultsWithoutContrastOptimization);
            tempResults.AddRange(tempResultsWithoutContrastOptimizationWithoutPoison);
        }

        // Restoring here means the template copy leaves this method with the value it had on
        // entry, as long as no call above threw.
        parallelTemplate.CalculationParameters.DisableContrastOptimization = disableContrastOptimization;


        foreach (IntermediateResult temporaryResult in tempResults)
        {
            temporaryResult.WasContrastOptimizationDisabled = parallelTemplate.CalculationParameters.DisableContrastOptimization;
        }



        return tempResults;
    }

    /// <summary>
    /// Re-runs the engine with pot flags cleared in cumulative steps: first Pot3, then also Pot2,
    /// then also Pot1. Each step runs only if some ingredient still had that flag. It works on a
    /// deep copy of the combinatorics parameters and puts the original object back at the end, so
    /// the flag changes do not persist.
    /// </summary>
    private IEnumerable<IntermediateResult> CalculateWithoutPots(Standard standard, Standard newTarget,
        Result parallelTemplate,
        SequentialGroup sequentialGroup, bool isBatchCalculation,
        ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        CombiListDto combiExcludeList, ColorantSet exposedColorantSet1, ColorantSet exposedColorantSet2, CancellationToken ct)
    {
        // LowConcLimit greater than zero on any ingredient is the trigger; with no such ingredient
        // this method returns an empty list without touching the template.
        if (!parallelTemplate.CombinatoricsParameters.Ingredients.Any(i => i.LowConcLimit > 0))
        {
            // No Poison pot, so no need to calculate the part without Poison Pots
            return new List<IntermediateResult>(0);
        }

        // Despite its name, this variable holds the original parameters object, which is
        // reassigned at the end; the template meanwhile points at the copy that gets modified.
        var clonedParallelTemplate = parallelTemplate.CombinatoricsParameters;
        parallelTemplate.CombinatoricsParameters = clonedParallelTemplate.DeepCopy<CombinatoricsParameters>();

        var results = new List<IntermediateResult>();

        if (parallelTemplate.CombinatoricsParameters.Ingredients.Any(i => i.Pot3))
        {
            foreach (var ingredient in parallelTemplate.CombinatoricsParameters.Ingredients)
            {
                ingredient.Pot3 = false;
            }

            var tempResult = CallCombinatorics(standard, newTarget, parallelTemplate, sequentialGroup,
                isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList, exposedColorantSet1, exposedColorantSet2, ct);
            results.AddRange(tempResult);
        }

        if (parallelTemplate.CombinatoricsParameters.Ingredients.Any(i => i.Pot2))
        {
            foreach (var ingredient in parallelTemplate.CombinatoricsParameters.Ingredients)
            {
                ingredient.Pot2 = false;
            }

            var tempResult = CallCombinatorics(standard, newTarget, parallelTemplate, sequentialGroup,
                isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList, exposedColorantSet1, exposedColorantSet2, ct);
            results.AddRange(tempResult);
        }

        // Clearing Pot1 here leaves every pot flag false, since Pot3 and Pot2 were cleared above.
        if (parallelTemplate.CombinatoricsParameters.Ingredients.Any(i => i.Pot1))
        {
            foreach (var ingredient in parallelTemplate.CombinatoricsParameters.Ingredients)
            {
                ingredient.Pot1 = false;
            }

            // With all pot flags cleared the count reduces to mandatory ingredients: two mandatory
            // ingredients allow this last run, while one or none skips it.
            if (parallelTemplate.CombinatoricsParameters.Ingredients.Count(i =>
                    i.Mandatory || i.Pot1 || i.Pot2 || i.Pot2) > 1)
            {
                var tempResult = CallCombinatorics(standard, newTarget, parallelTemplate, sequentialGroup,
                    isBatchCalculation, colorantSet, concentrationFactors, combiExcludeList, exposedColorantSet1, exposedColorantSet2, ct);
                results.AddRange(tempResult);
            }
        }

        // Restore
        parallelTemplate.CombinatoricsParameters = clonedParallelTemplate;

        return results;
    }

    /// <summary>
    /// Newer calculation path. It rechecks the permission and throws ApplicationException without
    /// it, adjusts the target to the best spectrum condition for the template's engine model, and
    /// calls NewRecipeCalculator. Each predicted recipe becomes an intermediate result built with
    /// its position i in the predicted list.
    /// </summary>
    private List<IntermediateResult> NewCombinatorics(Standard standard, Standard newTarget, Result parallelTemplate,
        SequentialGroup sequentialGroup, bool isBatchCalculation, ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, CombiListDto combiExcludeList)
    {
        if (!objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ScientificEngineCombinatorics))
        {
            throw new ApplicationException("You are not allowed to run the scientific engine combinatorics");
        }
        
        var (modifiedTarget, bestFitSpectrumCondition) = GetBestFitSpectrumConditionAndAdjustTarget(newTarget,
            parallelTemplate, colorantSet, parallelTemplate.CalculationParameters.ScientificEngineModel);
        newTarget = modifiedTarget;

        CombinatoricsResult result = recipeCalculator.Calculate(
            colorantSet,
            newTarget,
            parallelTemplate.CalculationParameters,
            parallelTemplate.FormulationParameters,
            parallelTemplate.CombinatoricsParameters,
            bestFitSpectrumCondition,
            combiExcludeList
        );

        // Every result receives the largest ingredient count over all predicted recipes. It is
        // zero if there are no predicted recipes.
        var maxPigments = result.PredictedRecipes.Select(s => s.Ingredients.Count).DefaultIfEmpty(0).Max();
        var intermediateResults = result.PredictedRecipes
            .Select((r, i) =>
            {
                var intermediateResult = intermediateResultFactory.CreateIntermediateResult(r, bestFitSpectrumCondition,
                    parallelTemplate.CalculationParameters, parallelTemplate.FormulationParameters,
                    standard, newTarget, isBatchCalculation, colorantSet,
                    parallelTemplate, sequentialGroup, concentrationFactors, i, maxPigments);
                return intermediateResult;
            }).ToList();

        return intermediateResults;
    }

    /// <summary>
    /// Mutates newTarget in place: equal spectrum conditions are merged, the best condition is
    /// chosen, and the target is converted to it. The best condition is then chosen again on the
    /// converted target, and that second choice is returned with the same target object.
    /// </summary>
    private (Standard target, SpectrumCondition spectrumCondition) GetBestFitSpectrumConditionAndAdjustTarget(
        Standard newTarget, Result parallelTemplate, ColorantSet colorantSet, ScientificEngineModel scientificEngineModel)
    {
        var geometry = GetPreferredGeometry(newTarget, parallelTemplate);
        var isVolumetric = parallelTemplate.CalculationParameters.Volumetric;
        
        sampleService.MergeEqualSpectrumConditions(newTarget, SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0);
        var bestFitSpectrumCondition = spectrumConditionHelper.GetBestSpectrumCondition(newTarget, colorantSet, scientificEngineModel, isVolumetric, geometry);
        sampleService.Convert(newTarget, bestFitSpectrumCondition);
        
        return (newTarget, spectrumConditionHelper.GetBestSpectrumCondition(newTarget, colorantSet, scientificEngineModel, isVolumetric, geometry));
    }

    /// <summary>
    /// Geometry preference: the template's geometry when set. Otherwise, with exactly one
    /// measurement, the geometry of its default spectrum condition. With zero or several
    /// measurements the result is an empty string, and null when that single measurement has no
    /// default condition.
    /// </summary>
    private static string GetPreferredGeometry(Standard newTarget, Result parallelTemplate)
    {
        string geometry = parallelTemplate.CalculationParameters.Geometry;
        if (geometry == null)
        {
            if (newTarget.Measurements.Count != 1)
            {
                return "";
            }

            var spectrumCondition = newTarget.Measurements[0].GetDefaultSpectrumCondition();
            if (spectrumCondition == null)
            {
                return null;
            }

            geometry = spectrumCondition.Geometry;
        }

        return geometry;
    }

    /// <summary>
    /// Engine combinatorics path. It adjusts the target for the fixed default model and converts
    /// the target, substrate, pigments and lights to engine DTOs. It then requests combinatorics,
    /// optionally refines close predictions with another model, converts the results back, and
    /// finally adds exposed-colorant-set deltas or NaN to every result.
    /// </summary>
    private List<IntermediateResult> CallCombinatorics(Standard standard, Standard newTarget,
        Result parallelTemplate,
        SequentialGroup sequentialGroup, bool isBatchCalculation, ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, CombiListDto combiExcludeList,
        ColorantSet exposedColorantSet1, ColorantSet exposedColorantSet2, CancellationToken ct)
    {
        KeyValuePairs seWarnings = new KeyValuePairs();

        const ScientificEngineModel defaultScientificEngineModel =
            ScientificEngineModel.MultiFluxOptimized16_70_400_700;

        var (modifiedTarget, bestFitSpectrumCondition) = GetBestFitSpectrumConditionAndAdjustTarget(newTarget,
            parallelTemplate, colorantSet, defaultScientificEngineModel);
        newTarget = modifiedTarget;
        
        // Convert to PODOs
        ColibriTargetSampleDto targetDto = poco2SeProbeWrapper.GetSampleDtoForCombinatorics(newTarget,
            bestFitSpectrumCondition, parallelTemplate.FormulationParameters, parallelTemplate.CalculationParameters, false,
            colorantSet.GetSubIndustryOrDefault().HasOpticalContact);
        ColibriMeasuredSubstrateDto substrateDto =
            poco2SeSubstrateWrapper.GetSubstrateDto(newTarget.Substrate, bestFitSpectrumCondition);
        // Must run before the pigment DTOs are built, because it overwrites fixed concentrations
        // or upper limits in the combinatorics parameters that the pigment wrapper receives.
        UpdateFixConcOrUpperLimit(parallelTemplate);
        List<ColibriPigmentDto> pigmentDtos = poco2SePigmentWrapper.GetPigmentsForCombinatorics(colorantSet,
            parallelTemplate.ExpertSystemParameters, parallelTemplate.CombinatoricsParameters,
            parallelTemplate.FormulationParameters, defaultScientificEngineModel, parallelTemplate.CalculationParameters.Volumetric, RECIPE_WIZARD_MODE.NORMAL, bestFitSpectrumCondition);

        // Falls back to 31 spectral values when the chosen spectrum condition does not state a
        // count; the lights are converted with that count.
        int nlambda = bestFitSpectrumCondition.ValuesCount ?? 31;
        var lightDtos = poco2SeLightWrapper.DomainLight2SeLightDto(parallelTemplate.CalculationParameters.Lights.ToList(),
            nlambda, bestFitSpectrumCondition.GetBandpassCorrectedState());
        var expertKeys = parallelTemplate.ExpertSystemParameters.GetExpertKeys();
        DateTime timeterStart = DateTime.UtcNow;
        long timeenStart = timeterStart.Ticks;
        // Asks for twice the configured number of recipes within 50..300: 10 gives 20 and is
        // raised to 50, 40 gives 80, 200 gives 400 and is capped at 300.
        var numberOfRecipes = Math.Clamp(parallelTemplate.CalculationParameters.NumberOfRecipes * 2, MinNumRecipes, MaxNumRecipes);
        // Blocks on the engine task with .Result; an exception from the task surfaces as an
        // AggregateException.
        var returnCalcCombinatoricsResult = calc.Combinatorics(
            new CombinatoricsSeRequest(
                targetDto,
                pigmentDtos,
                substrateDto,
                lightDtos,
                PredictionModel.MultiFluxOptimized16_70_400_700,
                numberOfRecipes,
                expertKeys,
                combiExcludeList)).Result;
        if (returnCalcCombinatoricsResult.is_error)
        {
            log.ErrorFormat("A SE error: {0}",
                returnCalcCombinatoricsResult.error.error_message);
            seRcAnalysis.AnalyzeCalcCombinatoricsRc(returnCalcCombinatoricsResult.error.GetReturnCode());
        }

        List<PredictedSampleDto> predictedSampleDtos = returnCalcCombinatoricsResult.result;
        int sercc = returnCalcCombinatoricsResult.diagnostics.return_code;
        int ntotApproximations = returnCalcCombinatoricsResult.diagnostics.tot_approx;
        int ntotExact = returnCalcCombinatoricsResult.diagnostics.tot_exact;
        DateTime timeterEnd = DateTime.UtcNow;
        long timeenEnd = timeterEnd.Ticks;
        // Tick difference divided by ticks per millisecond gives the elapsed time in milliseconds
        // for the debug log.
        long duration = (timeenEnd - timeenStart) / TimeSpan.TicksPerMillisecond;
        log.DebugFormat("Calc.Combinatorics: {0}ms, rc={1}, total={2}, exact={3}", duration, sercc,
            ntotApproximations, ntotExact);

        // An empty prediction list ends the call early, so no back-conversion or exposed
        // prediction happens.
        if (predictedSampleDtos.Count == 0)
        {
            return new List<IntermediateResult>();
        }

        timeterStart = DateTime.UtcNow;
        timeenStart = timeterStart.Ticks;
        seRcAnalysis.AnalyzeCalcCombinatoricsRc(sercc);
        // One target DTO per prediction, in the same order; CalculateMultiFlux and FillAndSort
        // rely on both lists staying index-aligned.
        List<ColibriTargetSampleDto> targetResults = predictedSampleDtos
            .Select(predicted => targetDto.GetTargetSampleDto(predicted))
            .ToList();
        double deltaELimit = parallelTemplate.CalculationParameters.MaxDeltaE;
        var combinatoricsParameters = parallelTemplate.CombinatoricsParameters;
        // Limit for which predictions get refined: with MaxDeltaE 1.0 it is 2.0 when effect
        // pigments take part in the calculation, otherwise 1.2 × 1.0 + 2 = 3.2.
        double effectRecipLimit = combinatoricsParameters != null && combinatoricsParameters.HasInCalculationEffectPigments() ? 2 * deltaELimit : 1.2 * deltaELimit + 2;
        // May replace entries in predictedSampleDtos and targetResults in place, the pigment list,
        // and, through ref, the spectrum condition used by the conversion below.
        pigmentDtos = CalculateMultiFlux(
            newTarget,
            parallelTemplate,
            colorantSet,
            pigmentDtos,
            seWarnings,
            substrateDto,
            targetResults,
            predictedSampleDtos,
            effectRecipLimit,
            lightDtos,
            expertKeys,
            ref bestFitSpectrumCondition);
        timeterEnd = DateTime.UtcNow;
        timeenEnd = timeterEnd.Ticks;
        // Dividing by 10 and then 1000 equals dividing by the 10,000 ticks in one millisecond.
        duration = (timeenEnd - timeenStart) / 10 / 1000;
        log.DebugFormat("Time for back and 16 flux calculation:{0}ms", duration);

        var tempResults = FillAndSort(
            standard, 
            newTarget, 
            parallelTemplate, 
            sequentialGroup, 
            colorantSet, 
            substrateDto,
            bestFitSpectrumCondition, 
            targetResults, 
            predictedSampleDtos, 
            targetDto, 
            pigmentDtos, 
            isBatchCalculation,
            lightDtos, 
            expertKeys, 
            seWarnings, 
            concentrationFactors);
        // A missing expert system or exposed block counts as Guid.Empty, which selects the NaN
        // branch below.
        var pigmentExposedColorantSet1Oid = parallelTemplate.ExpertSystemParameters?.Exposed?.ColorantSetOid1 ?? Guid.Empty;
        var pigmentExposedColorantSet2Oid = parallelTemplate.ExpertSystemParameters?.Exposed?.ColorantSetOid2 ?? Guid.Empty;
        // The 'as' cast yields null when the target's substrate is not this Substrate type, and
        // that null goes to the exposed prediction.
        var substrate = newTarget.Substrate as Substrate;
        // Reads predictedSampleDtos by the same index as tempResults, so the converted results
        // must stay in prediction order and be no more numerous than the predictions.
        for (var index = 0; index < tempResults.Count; index++)
        {
            var temporaryResult = tempResults[index];
            var rSpectrum = predictedSampleDtos[index].rw_fit;

            // An exposed prediction service is created per result, and it compares the target with
            // the recipe after exposure; the seven delta values are copied from that comparison.
            if (pigmentExposedColorantSet1Oid != Guid.Empty)
            {
                var exposedPrediction = objectFactory.Create<IExposedPredictionService>().Predict(exposedColorantSet1, temporaryResult.Recipe.TargetSample.DefaultSpectrum(), substrate, bestFitSpectrumCondition, temporaryResult.Recipe.PredictedSample, rSpectrum, parallelTemplate.CalculationParameters, parallelTemplate.FormulationParameters, ct);
                temporaryResult.DeltaEExposed1 = exposedPrediction.TargetVsExposed.DeltaE;
                temporaryResult.GreyScaleExposed1 = exposedPrediction.TargetVsExposed.GreyScaleIso105A05;
                temporaryResult.DeltaLExposed1 = exposedPrediction.TargetVsExposed.DeltaL;
                temporaryResult.DeltaAExposed1 = exposedPrediction.TargetVsExposed.DeltaA;
                temporaryResult.DeltaBExposed1 = exposedPrediction.TargetVsExposed.DeltaB;
                temporaryResult.DeltaCExposed1 = exposedPrediction.TargetVsExposed.DeltaC;
                temporaryResult.DeltaHExposed1 = exposedPrediction.TargetVsExposed.DeltaH;
            }
            else
            {
                // NaN marks 'no exposed colorant set configured' rather than a zero difference.
                temporaryResult.DeltaEExposed1 = Double.NaN;
                temporaryResult.GreyScaleExposed1 = Double.NaN;
                temporaryResult.DeltaLExposed1 = Double.NaN;
                temporaryResult.DeltaAExposed1 = Double.NaN;
                temporaryResult.DeltaBExposed1 = Double.NaN;
                temporaryResult.DeltaCExposed1 = Double.NaN;
                temporaryResult.DeltaHExposed1 = Double.NaN;
            }

            if (pigmentExposedColorantSet2Oid != Guid.Empty)
            {
                var exposedPrediction = objectFactory.Create<IExposedPredictionService>().Predict(exposedColorantSet2, temporaryResult.Recipe.TargetSample.DefaultSpectrum(), substrate, bestFitSpectrumCondition, temporaryResult.Recipe.PredictedSample, rSpectrum, parallelTemplate.CalculationParameters, parallelTemplate.FormulationParameters, ct);
                temporaryResult.DeltaEExposed2 = exposedPrediction.TargetVsExposed.DeltaE;
                temporaryResult.GreyScaleExposed2 = exposedPrediction.TargetVsExposed.GreyScaleIso105A05;
                temporaryResult.DeltaLExposed2 = exposedPrediction.TargetVsExposed.DeltaL;
                temporaryResult.DeltaAExposed2 = exposedPrediction.TargetVsExposed.DeltaA;
                temporaryResult.DeltaBExposed2 = exposedPrediction.TargetVsExposed.DeltaB;
                temporaryResult.DeltaCExposed2 = exposedPrediction.TargetVsExposed.DeltaC;
                temporaryResult.DeltaHExposed2 = exposedPrediction.TargetVsExposed.DeltaH;
            }
            else
            {
                temporaryResult.DeltaEExposed2 = Double.NaN;
                temporaryResult.GreyScaleExposed2 = Double.NaN;
                temporaryResult.DeltaLExposed2 = Double.NaN;
                temporaryResult.DeltaAExposed2 = Double.NaN;
                temporaryResult.DeltaBExposed2 = Double.NaN;
                temporaryResult.DeltaCExposed2 = Double.NaN;
                temporaryResult.DeltaHExposed2 = Double.NaN;
            }
        }

        return tempResults;
    }

    /// <summary>
    /// Turns stock amounts into concentration caps. Only in-calculation ingredients with a positive
    /// stock amount are changed, and only when the formulation amount is positive. The percentage
    /// is 100 × stock ÷ amount, at most 100: amount 200 with stock 50 gives 25, and stock 300 gives
    /// 150, capped to 100. Fixed ingredients get it as FixConc, the others as UpperConcLimit. The
    /// template is changed permanently.
    /// </summary>
    private void UpdateFixConcOrUpperLimit(Result parallelTemplate)
    {
        var stockAmount = FormulationParameters.GetAmount(parallelTemplate.FormulationParameters);
        if (stockAmount > 0)
        {
            // Each ingredient is handled on its own, so the ordering by Sequence does not change
            // the values written.
            foreach (var ingredient in parallelTemplate.CombinatoricsParameters.Ingredients.OrderBy(i => i.Sequence))
            {
                if (ingredient.InCalculation)
                {
                    if (ingredient.InStockAmount is > 0.0)
                    {
                        var interim = Math.Min(100, 100.0 * (double)ingredient.InStockAmount.Value / stockAmount);
                        if (ingredient.Fix)
                        {
                            ingredient.FixConc = interim;
                        }
                        else
                        {
                            ingredient.UpperConcLimit = interim;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts engine DTOs into intermediate results and collects warnings keyed by each result's
    /// Index. If any were found, it converts again from the same DTOs and writes the collected
    /// warnings back, with the Warning flag, only onto results whose Index was recorded. Every
    /// result's Index must be a valid position in targetSampleDtos.
    /// </summary>
    private List<IntermediateResult> FillAndSort(Standard standard,
        Standard newTarget,
        Result parallelTemplate,
        SequentialGroup sequentialGroup,
        ColorantSet colorantSet,
        ColibriMeasuredSubstrateDto unterlage,
        SpectrumCondition bestFitSpectrumCondition,
        IList<ColibriTargetSampleDto> targetSampleDtos,
        IList<PredictedSampleDto> predictedSampleDtos, ColibriTargetSampleDto targetProbe,
        List<ColibriPigmentDto> pigments,
        bool isBatchCalculation,
        List<LightDto> lights,
        List<ExpertKeyDto> expertKeys,
        KeyValuePairs seWarnings,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors)
    {
        List<ColibriMeasuredSubstrateDto> unterlages = new List<ColibriMeasuredSubstrateDto>
        {
            unterlage
        };

        var tempResults = convertBackFromSe.ConvertToWysiwygRecipeAndFillPocos(bestFitSpectrumCondition,
            targetSampleDtos,
            predictedSampleDtos,
            unterlages,
            parallelTemplate.CalculationParameters,
            targetProbe,
            null,
            parallelTemplate.FormulationParameters,
            pigments,
            parallelTemplate.CombinatoricsParameters,
            standard,
            newTarget,
            isBatchCalculation,
            lights,
            expertKeys,
            colorantSet,
            parallelTemplate,
            sequentialGroup,
            concentrationFactors,
            Domain.MatchingType.Combinatorics);
        IDictionary<int, KeyValuePairs> warnings = new Dictionary<int, KeyValuePairs>();
        foreach (var intermediateResult in tempResults)
        {
            // Every result first gets the same call-wide engine warnings, so when seWarnings is
            // non-empty the parsed copy below is non-empty for all results and each one is
            // recorded.
            intermediateResult.Recipe.PredictedSample.SeWarning = seWarnings.ToSerialString();
            var intIndex = (int)intermediateResult.Index;
            KeyValuePairs localWarnings =
                KeyValuePairs.FromSerialString(intermediateResult.Recipe.PredictedSample.SeWarning);
            // The negative binder check runs first because of the short-circuiting ||, so it is
            // evaluated for every result whatever the warnings say.
            if (convertBackFromSe.CheckAndHandleNegativeBinderCase(unterlage,
                    targetSampleDtos[intIndex],
                    pigments,
                    expertKeys,
                    lights,
                    parallelTemplate.CalculationParameters,
                    parallelTemplate.FormulationParameters,
                    parallelTemplate.CombinatoricsParameters,
                    colorantSet,
                    intermediateResult.Recipe.PredictedSample, concentrationFactors, Domain.MatchingType.Combinatorics) ||
                localWarnings.Count > 0)
            {
                try
                {
                    // Dictionary.Add throws if two results share an Index; that exception is only
                    // logged, so the first entry for that Index wins.
                    warnings.Add(intIndex,
                        KeyValuePairs.FromSerialString(intermediateResult.Recipe.PredictedSample.SeWarning));
                }
                catch (Exception exception)
                {
                    log.Debug(exception);
                }
            }
        }

        if (warnings.Count > 0)
        {
            // The second conversion replaces the first list entirely, so anything set on the first
            // list's results is not carried over except through the warnings dictionary.
            tempResults = convertBackFromSe.ConvertToWysiwygRecipeAndFillPocos(bestFitSpectrumCondition,
                targetSampleDtos,
                predictedSampleDtos,
                unterlages,
                parallelTemplate.CalculationParameters,
                targetProbe,
                null,
                parallelTemplate.FormulationParameters,
                pigments,
                parallelTemplate.CombinatoricsParameters,
                standard,
                newTarget,
                isBatchCalculation,
                lights,
                expertKeys,
                colorantSet,
                parallelTemplate,
                sequentialGroup,
                concentrationFactors,
                Domain.MatchingType.Combinatorics);

            foreach (var intermediateResult in tempResults)
            {
                var temp = intermediateResult;
                var intIndex = (int)temp.Index;
                if (warnings.ContainsKey(intIndex))
                {
                    intermediateResult.Recipe.PredictedSample.SeWarning = warnings[intIndex].ToSerialString();
                    temp.Warning = true;
                }
            }
        }

        return tempResults;
    }


    /// <summary>
    /// Optional refinement with the template's engine model. It is needed when that model differs
    /// from the default, or for volumetric work with a Shots formulation. If pigment data for the
    /// model is found, each prediction whose delta_w[3] is at or below the limit is recomputed with
    /// the recipe engine, and its prediction and target entries are replaced. Otherwise the
    /// template falls back to the default model and a warning is recorded.
    /// </summary>
    private List<ColibriPigmentDto> CalculateMultiFlux(Standard newTarget,
        Result parallelTemplate,
        ColorantSet colorantSet,
        List<ColibriPigmentDto> pigments,
        KeyValuePairs seWarnings,
        ColibriMeasuredSubstrateDto unterlage,
        IList<ColibriTargetSampleDto> targetSampleDtos,
        IList<PredictedSampleDto> predictions,
        double deltaELimit,
        List<LightDto> lights,
        List<ExpertKeyDto> expertKeys,
        ref SpectrumCondition bestFitSpectrumCondition)
    {
        bool multiFluxDataOk = false;
        ScientificEngineModel scientificEngineModel = parallelTemplate.CalculationParameters.ScientificEngineModel;
        bool isVolumetric = parallelTemplate.CalculationParameters.Volumetric;
        
        bool isMultifluxNeeded = 
            scientificEngineModel != ScientificEngineModel.MultiFluxOptimized16_70_400_700 || 
            (isVolumetric && parallelTemplate.FormulationParameters.GetFormulationTypeSafeOrDefault() == FormulationTypeSafe.Shots);
        
        if (isMultifluxNeeded)
        {
            try
            {
                var bestMultifluxSpectrumCondition = spectrumConditionHelper.GetBestSpectrumCondition(newTarget, colorantSet, scientificEngineModel, isVolumetric, GetPreferredGeometry(newTarget, parallelTemplate));
                pigments = poco2SePigmentWrapper.GetPigmentsForCombinatorics(colorantSet,
                    parallelTemplate.ExpertSystemParameters, parallelTemplate.CombinatoricsParameters,
                    parallelTemplate.FormulationParameters, scientificEngineModel, 
                    isVolumetric,
                    RECIPE_WIZARD_MODE.NORMAL, bestMultifluxSpectrumCondition);
                // Every rebuilt pigment must carry optical data for the requested model; one
                // mismatch throws into the catch below.
                if (pigments.Any(pigment => pigment.PigmentDto.config.model != scientificEngineModel.ToPredictionModelDto()))
                {
                    throw new Exception("multi-flux data not found!");
                }

                multiFluxDataOk = true;
                // The spectrum condition is handed back through ref only after the pigment data
                // has been confirmed.
                bestFitSpectrumCondition = bestMultifluxSpectrumCondition;
            }
            catch
            {
                parallelTemplate.CalculationParameters.SetScientificEngineModel(
                    ScientificEngineModel.MultiFluxOptimized16_70_400_700);
                seWarnings.Put("COMBINATORICS_WARNING_1", LiteralsResx.WARNING,
                    LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);
            }

            if (multiFluxDataOk)
            {
                List<ColibriPhysicalSampleDto> physicalSamples = new List<ColibriPhysicalSampleDto>();
                List<ColibriMeasuredSubstrateDto> unterlages = new List<ColibriMeasuredSubstrateDto>
                {
                    unterlage
                };
                for (var i = 0; i < targetSampleDtos.Count; i++)
                {
                    try
                    {
                        // Predictions above the limit keep their combinatorics values; only the
                        // close ones pay for a recipe engine call.
                        if (predictions[i].delta_w[3] <= deltaELimit)
                        {
                            ResultDto<PredictedSampleDto, ErrorDto, DiagnosticsDto> result = calc.Recipe(
                                new RecipeSeRequest(
                                    targetSampleDtos[i],
                                    physicalSamples,
                                    pigments,
                                    unterlages,
                                    lights,
                                    scientificEngineModel.ToPredictionModelDto(),
                                    expertKeys,
                                    20)).Result;
                            if (result.is_error)
                            {
                                log.ErrorFormat("A SE error: {0}", result.error.error_message);
                                seRcAnalysis.AnalyzeCalcRecipeRc(result.error.GetReturnCode(), -1);
                            }

                            int rc = result.diagnostics.return_code;
                            int iterations = result.diagnostics.iterations;
                            seRcAnalysis.AnalyzeCalcRecipeRc(rc, iterations);

                            // Replacing both list entries keeps predictions and targets aligned
                            // for FillAndSort and the exposed-prediction loop.
                            predictions[i] = result.result;
                            targetSampleDtos[i] = targetSampleDtos[i].GetTargetSampleDto(predictions[i]);
                        }
                    }
                    catch (Exception exception)
                    {
                        log.ErrorFormat("16 flux iteration i={0}", i);
                        log.LogException(exception);
                        // Rethrowing aborts the whole parallel template, and therefore the
                        // standard, on the first failed refinement.
                        throw;
                    }
                }
            }
        }

        return pigments;
    }

    /// <summary>
    /// Ranks the results with the group's weighting factors and a zero cost override.
    /// </summary>
    private void ApplyRankingRules(SequentialGroup sequentialGroup, Result currentParallelTemplate,
        List<IntermediateResult> tempResults)
    {
        var weightingFactors =
            recipeCalcHelper.GetWeightingFactors(sequentialGroup, currentParallelTemplate.CalculationParameters);
        recipeCalcHelper.CalculateRecipeRanking(tempResults, (decimal)0.0, weightingFactors);
    }

    private static void AddInfoFromStandard(RecipeCalcCompletedInfo singleRecipeCalcCompletedInfo, Standard standard)
    {
        singleRecipeCalcCompletedInfo.StandardOid = standard.Oid;
        singleRecipeCalcCompletedInfo.StandardName = standard.Name;
        singleRecipeCalcCompletedInfo.ColorPreview = standard.ColorPreview;
        singleRecipeCalcCompletedInfo.L = standard.L;
        singleRecipeCalcCompletedInfo.A = standard.a;
        singleRecipeCalcCompletedInfo.B = standard.b;
        singleRecipeCalcCompletedInfo.C = standard.C;
        singleRecipeCalcCompletedInfo.H = standard.h;
    }

    private static void AddInfoFromSequentialGroup(RecipeCalcCompletedInfo singleRecipeCalcCompletedInfo,
        SequentialGroup sequentialGroup)
    {
        singleRecipeCalcCompletedInfo.SequentialGroupOid = sequentialGroup.Oid;
        singleRecipeCalcCompletedInfo.SequentialGroupName = sequentialGroup.Name;
    }

    /// <summary>
    /// Builds an answer in Error status around the given completed info; CalculateForOneStandard
    /// also uses it for successful answers and then overwrites the status.
    /// </summary>
    private static RecipeCalcAnswer GetFailedRecipeCalcAnswer(RecipeCalcCompletedInfo recipeCalcCompletedInfo)
    {
        return new RecipeCalcAnswer
        {
            CalcCompletedInfo = recipeCalcCompletedInfo,
            RecipeCalcStatus = RecipeCalcStatus.Error
        };
    }

    /// <summary>
    /// Throws when no template has the requested Oid. The factory-created template gets a copied
    /// colorant set, so later colorant changes act on that copy.
    /// </summary>
    private Result GetParallelTemplateDeepCopy(IEnumerable<Result> parallelTemplates,
        Guid parallelTemplateOid)
    {
        var sourceParallelTemplate = parallelTemplates.FirstOrDefault(i => i.Oid == parallelTemplateOid);
        if (sourceParallelTemplate == null)
        {
            throw new Exception("Could not find the desired ParallelTemplate: " + parallelTemplateOid);
        }

        var parallelTemplate = nonCheckingResultFactory.Create(sourceParallelTemplate);
        var newColorantSet = colorantSetFactory.Copy(sourceParallelTemplate.ColorantSet);
        parallelTemplate.SetColorantSet(newColorantSet);

        return parallelTemplate;
    }

    /// <summary>
    /// Throws when the template has no colorant set.
    /// </summary>
    private ColorantSet GetColorantSet(Result parallelTemplate)
    {
        var newColorantSet = parallelTemplate.ColorantSet;

        if (newColorantSet == null)
        {
            throw new Exception("ColorantSet is null. ParallelTemplate " +
                                parallelTemplate.Oid + ", SequentialGroup " +
                                parallelTemplate.Oid + ", ProductTemplate " +
                                parallelTemplate.Oid);
        }

        return newColorantSet;
    }

    /// <summary>
    /// Records which group and template produced a detail entry and how many engine results it had
    /// before filtering.
    /// </summary>
    private static RecipeCalcDetailInfo CreateRecipeCalcDetailInfo(SequentialGroup sequentialGroup,
        Result parallelTemplate,
        int numSeResults)
    {
        var recipeCalcDetailInfo = new RecipeCalcDetailInfo
        {
            SequentialGroupOid = sequentialGroup.Oid,
            SequentialGroupName = sequentialGroup.Name,
            ParallelTemplateOid = parallelTemplate.Oid,
            ParallelTemplateName = parallelTemplate.Name,
            NumResultsFromSe = numSeResults
        };

        return recipeCalcDetailInfo;
    }

    /// <summary>
    /// A null best result leaves the contrast, delta E and metameric indices as NaN; a failure
    /// converting the cost also gives NaN.
    /// </summary>
    private static void ComplementDetailInfo(RecipeCalcDetailInfo recipeCalcDetailInfo,
        IntermediateResult tempBestResult)
    {
        recipeCalcDetailInfo.ContrastOfBestResult = tempBestResult?.Contrast ?? Double.NaN;
        recipeCalcDetailInfo.DeltaEOfBestResult = tempBestResult?.DeltaE ?? Double.NaN;
        recipeCalcDetailInfo.Mi1OfBestResult = tempBestResult?.MetamericIndex1 ?? Double.NaN;
        recipeCalcDetailInfo.Mi2OfBestResult = tempBestResult?.MetamericIndex2 ?? Double.NaN;
        try
        {
            recipeCalcDetailInfo.CostPerUnitOfBestResult = Convert.ToDouble(tempBestResult?.CostPerUnit);
        }
        catch (Exception)
        {
            recipeCalcDetailInfo.CostPerUnitOfBestResult = Double.NaN;
        }
    }

    /// <summary>
    /// Picks the result with the smallest Index; with equal indices the first one seen wins because
    /// the comparison is strict. An empty sequence gives null.
    /// </summary>
    private static IntermediateResult FindBestIntermediateResult(IEnumerable<IntermediateResult> tempResults)
    {
        IntermediateResult tempBestResult = null;
        double smallesIndex = Double.MaxValue;

        foreach (var result in tempResults)
        {
            if (result.Index < smallesIndex)
            {
                tempBestResult = result;
                smallesIndex = result.Index;
            }
        }

        return tempBestResult;
    }

    private static void FillRecipeCalcCompletedInfoWithException(Standard standard,
        RecipeCalcCompletedInfo singleRecipeCalcCompletedInfo, Exception e, ColibriCollectionItem parallelTemplate,
        SequentialGroup sequentialGroup)
    {
        // Scientific engine exceptions also record the pigment index and return code in their own
        // field, next to the full exception text.
        if (e is ScientificEngineException scientificEngineException)
        {
            singleRecipeCalcCompletedInfo.ScientificEngineError =
                scientificEngineException.Message +
                ", PigmentIndex: " + scientificEngineException.PigmentIndex +
                ", ReturnCode: " + scientificEngineException.ReturnCode;
        }

        singleRecipeCalcCompletedInfo.ErrorMessage = e.ToString();
        // The standard and group are written again so a failed answer still identifies where the
        // calculation stopped.
        AddInfoFromStandard(singleRecipeCalcCompletedInfo, standard);
        AddInfoFromSequentialGroup(singleRecipeCalcCompletedInfo, sequentialGroup);
    }
}
