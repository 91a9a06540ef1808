/*
 * Runs one combinatorics recipe calculation for a physical sample and returns the filtered, named
 * recipe suggestions. A copy of the colormatch template is made as a non-checking result, given
 * the substrate and a standard built from the physical sample. A product template is derived from
 * it, its destination folder and save path schema are set, and its standards are cleared. A
 * combinatorics request is then built from it, and each of its parallel templates gets the delta
 * type and the zero-amount flag. The calculator must return exactly one answer. Its intermediate
 * results are logged, stripped of duplicate, NaN-amount and negative-binder recipes, and numbered
 * before being wrapped in CombinatoricsOutputData.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AbstractSample = Selratia.Domain.DbEntities.SampleAggregate.AbstractSample;
using Sample = Selratia.Domain.DbEntities.SampleAggregate.Sample;
using Standard = Selratia.Domain.DbEntities.SampleAggregate.Standard;

namespace Selratia.Computation.Matching.Calculation;

public class RecipeSuggestionOfferer(IColibriLoggerSingleton logger,
    IProductTemplateService productTemplateService,
    ICombiRecipeCalcCreator combiRecipeCalcCreator,
    IRecipeCalcHelper recipeCalcHelper,
    IRecipeCalculator recipeCalculator,
    IStandardFactory standardFactory,
    INonCheckingResultFactory nonCheckingResultFactory) : IRecipeSuggestionOfferer
{
    public CombinatoricsOutputData DoCombinatoricsCalculations(
        Result colormatchTemplate, 
        Sample initialPhysicalSample,
        Standard standard,
        Substrate substrate, 
        ColorantSet colorantSet, 
        
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices, 
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, 
        
        IReadOnlyList<IngredientCombiList> excludeLists, 
        
        int maxNumRecipes, 
        bool keepZeroAmountIngredients, 
        DELTA_TYPE deltaTypeEnum,
        string userId, 
        
        string recipeNamePrefix, 
        string? recipeSavePathSchemaOverride, 
        
        CancellationToken ct)
    {
        // The cast on the next line throws InvalidCastException if the created result's
        // TargetSample is not a Sample.
        var initialNonCheckingTemplate = nonCheckingResultFactory.Create(colormatchTemplate);
        ((Sample)initialNonCheckingTemplate.TargetSample).SetSubstrate(substrate);
        
        // Otherwise no color-check is done!
        var initialNonCheckingStandard = standardFactory.Create(initialPhysicalSample);
        initialNonCheckingTemplate.SetStandardSample(initialNonCheckingStandard);
        
        // The product template is built only after the standard is attached, so it is derived from
        // the completed non-checking template.
        var productTemplate = productTemplateService.CreateProductTemplateFromColormatchTemplate(initialNonCheckingTemplate);
        // A null prefix is stored as an empty string; the same value is later returned as the
        // output's destination folder path.
        productTemplate.ProductTemplateData.DestinationFolderPath = recipeNamePrefix ?? "";
        // A non-blank override wins; otherwise the template's own RecipeSavePath is used, and a
        // missing TemplateData or path yields an empty string.
        productTemplate.ProductTemplateData.RecipeSavePathSchema = !string.IsNullOrWhiteSpace(recipeSavePathSchemaOverride)
            ? recipeSavePathSchemaOverride
            : initialNonCheckingTemplate.TemplateData?.RecipeSavePath ?? "";
            
        // Only an empty schema reaches this fallback, because whitespace-only overrides were
        // already replaced above.
        if (string.IsNullOrEmpty(productTemplate.ProductTemplateData.RecipeSavePathSchema))
        {
            productTemplate.ProductTemplateData.RecipeSavePathSchema = "<Date,yyyy-MM-dd>/<Date,HH:mm:ss>";
            logger.DebugFormat("No recipe save path schema was set, so we use '{0}'.", productTemplate.ProductTemplateData.RecipeSavePathSchema);
        }
            
        // Otherwise the first standard gets overwritten, if a method order with more than one standard is involved
        productTemplateService.RemoveAllStandards(productTemplate);

        // The non-checking template is passed as the only parallel template, and the ingredient
        // prices are copied into a new list before being handed over.
        var recipeCalcRequest = combiRecipeCalcCreator.CreateCombinatoricsRequest(
            productTemplate, 
            initialNonCheckingStandard, 
            colorantSet,
            [initialNonCheckingTemplate],
            excludeLists,
            new List<Ingredient_UserGroup_Price>(ingredientPrices),
            concentrationFactors,
            userId,
            maxNumRecipes);

        // These settings are applied after the request exists, so they override whatever the
        // creator put on each parallel template.
        foreach (var combinatoricsTemplate in recipeCalcRequest.ParallelTemplates)
        {
            combinatoricsTemplate.CalculationParameters.SetDeltaType(deltaTypeEnum);
            // ManuallyChanged is driven directly by keepZeroAmountIngredients, so true here marks
            // every template as manually changed.
            combinatoricsTemplate.CombinatoricsParameters.ManuallyChanged = keepZeroAmountIngredients;
        }

        var calcAnswers = recipeCalculator.CalculateRecipes(recipeCalcRequest, false, ct);
        
        // One standard should result in one calc answer
        if (calcAnswers.Count != 1) throw new Exception($"One standard should result in one calc answer! We got {calcAnswers.Count} of them.");
        // Safe to take First here, because the count check above guarantees exactly one answer.
        var calcAnswer = calcAnswers.First();
        
        // Add some logging
        logger.DebugFormat("Status of recipe calculation: {0}.", calcAnswer.RecipeCalcStatus.DisplayString);
        // Called before filtering, so the debug log lists every recipe the engine returned,
        // including those removed below.
        LogDebugRecipeCalcAnswerDetails(calcAnswer);

        // Remove duplicates
        recipeCalcHelper.RemoveDuplicateRecipes(calcAnswer.IntermediateResults);
        logger.DebugFormat("Number of recipes left after removing duplicates: {0}.", calcAnswer.IntermediateResults.Count);

        // Remove invalid amounts (can happen, if a smaple with very little pigment load is calculated) 
        recipeCalcHelper.RemoveNaNAmountRecipes(calcAnswer.IntermediateResults);
        logger.DebugFormat("After removing invalid amounts, we have '{0}' recipes left.", calcAnswer.IntermediateResults.Count);

        // The three removal calls work in place on IntermediateResults, so later steps and the
        // returned output see only the surviving recipes.
        recipeCalcHelper.RemoveNegativeBinderAmountRecipes(calcAnswer.IntermediateResults);
        logger.DebugFormat("After removing recipes with negative binder amounts, we have '{0}' recipes left.", calcAnswer.IntermediateResults.Count);

        // Set recipe names
        int i = 0;
        // Numbering follows list order after filtering and starts at 0. With prefix "Job" and
        // three survivors, the names are Job_0, Job_1 and Job_2. A null prefix yields _0, _1 and
        // so on.
        foreach (var intermediateResult in calcAnswer.IntermediateResults)
        {
            ((AbstractSample)intermediateResult.Recipe.PredictedSample).Name = recipeNamePrefix + "_" + i;
            i++;
        }

        // The output carries the caller's standard rather than the standard built from the
        // physical sample, together with the filtered results and the folder and schema chosen
        // above.
        var combinatoricsOutputData = new CombinatoricsOutputData(standard,
            initialPhysicalSample,
            colorantSet,
            calcAnswer.IntermediateResults,
            initialNonCheckingTemplate,
            productTemplate.ProductTemplateData.DestinationFolderPath,
            productTemplate.ProductTemplateData.RecipeSavePathSchema);
        return combinatoricsOutputData;
    }
        
    /// <summary>
    /// Builds one combined debug message with the answer status, per-template detail infos and
    /// every recipe's colorimetric, cost and concentration values.
    /// </summary>
    private void LogDebugRecipeCalcAnswerDetails(RecipeCalcAnswer calcAnswer)
    {
        // Returning early when debug logging is off skips all string formatting.
        if (!logger.IsDebugEnabled) return;

        var logMessages = new List<string>();
        logMessages.Add($"Finished recipe calculation request, answer-status='{calcAnswer.RecipeCalcStatus.DisplayString}', L*a*b*=({calcAnswer.CalcCompletedInfo.L:0.00},{calcAnswer.CalcCompletedInfo.A:0.00},{calcAnswer.CalcCompletedInfo.B:0.00}), Error='{calcAnswer.CalcCompletedInfo.ScientificEngineError}', FilterOutReason='{calcAnswer.CalcCompletedInfo.FilterOutReason}', Warning='{calcAnswer.CalcCompletedInfo.WarningMessage}'.\n");
        logMessages.Add("Detailed information:\n");
        foreach (var detailInfo in calcAnswer.CalcCompletedInfo.DetailInfos)
        {
            logMessages.Add($"SequentialGroup '{detailInfo.SequentialGroupName}' ({detailInfo.SequentialGroupOid}), ParallelTemplate '{detailInfo.ParallelTemplateName}' ({detailInfo.ParallelTemplateOid}), Number of results from SE: '{detailInfo.NumResultsFromSe}', DeltaE of best result: '{detailInfo.DeltaEOfBestResult}', CostPerUnit of best result: '{detailInfo.CostPerUnitOfBestResult}', Contrast of best result: '{detailInfo.ContrastOfBestResult}', MI1 of best result: '{detailInfo.Mi1OfBestResult}', MI2 of best result: '{detailInfo.Mi2OfBestResult}'.");
        }
        logMessages.Add("All recipes:");
        foreach (var recipe in calcAnswer.IntermediateResults)
        {
            // Placeholder {0} is the recipe Oid (null if Recipe is null) and {1} is the Index, so
            // the order of arguments differs from the order of the placeholders.
            logMessages.Add(String.Format("Detailed information for recipe ({0}): L*a*b*=({2:0.00},{3:0.00},{4:0.00}), Rating-Index='{1}', DeltaE='{5}', DeltaEWithOffset='{6}', Warning='{7}', CostPerUnit='{8}', NormalizedProductionCost='{9}', ProductionCost='{10}', Contrast='{11}', ColorInconstancy1='{12}', ColorInconstancy2='{13}', ColorInconstancy3='{14}', DeltaECmc='{15}', DeltaE94='{16}', DeltaE00='{17}', ColorantsList='{18}', Conc0='{19}',Conc1='{20}',Conc2='{21}',Conc3='{22}',Conc4='{23}', Conc5='{24}'.\n",
                recipe.Recipe?.Oid, recipe.Index, recipe.L, recipe.a, recipe.b, recipe.DeltaE, recipe.DeltaEWithOffset, recipe.Warning, recipe.CostPerUnit, recipe.NormalizedProductionCost, recipe.ProductionCost, recipe.Contrast, recipe.ColorInconstancy1, recipe.ColorInconstancy2, recipe.ColorInconstancy3, recipe.DeltaECmc, recipe.DeltaE94, recipe.DeltaE00, recipe.ColorantsList, recipe.Conc0, recipe.Conc1, recipe.Conc2, recipe.Conc3, recipe.Conc4, recipe.Conc5));
        }

        // The parts are joined with no separator, so line breaks come only from the "\n" inside
        // each part.
        var message = string.Concat(logMessages);
        logger.Debug(message);
    }
}
