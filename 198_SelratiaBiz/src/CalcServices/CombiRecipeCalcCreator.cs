/*
 * Builds a combinatorics recipe calculation request for one product template and one standard. It
 * first rejects null inputs. It then requires all given parallel templates to share exactly one
 * colorant set, which must be the one passed in. It orders the ingredients of a copy of that set
 * and hands the copy to the templates. The recipe calc service then fills the request in a fixed
 * order: parallel templates, the standard, exclude lists, prices, concentration factors, the
 * recipe limit and the template's properties, and the request is validated last.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.CalcServices;

public class CombiRecipeCalcCreator : ICombiRecipeCalcCreator
{
    private readonly IColorantSetFactory colorantSetFactory;
    private readonly IRecipeCalcService recipeCalcService;

    public CombiRecipeCalcCreator(IRecipeCalcService recipeCalcService, IColorantSetFactory colorantSetFactory)
    {
        this.recipeCalcService = recipeCalcService;
        this.colorantSetFactory = colorantSetFactory;
    }

    /// <summary>
    /// Every reference argument except userId must be non-null; maxNumRecipes is passed on
    /// unchecked.
    /// </summary>
    public RecipeCalcRequest CreateCombinatoricsRequest(
        ProductTemplate productTemplate,
        Standard standard,
        ColorantSet colorantSet,
        IList<Result> parallelTemplates,
        IReadOnlyList<IngredientCombiList> loadedExcludeLists,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        string userId,
        int maxNumRecipes)
    {
        CheckInput(productTemplate, standard, colorantSet, parallelTemplates, loadedExcludeLists, ingredientPrices, concentrationFactors);

        return CreateRequest(productTemplate, standard, colorantSet, parallelTemplates, loadedExcludeLists, ingredientPrices, concentrationFactors, userId, maxNumRecipes);
    }

    private RecipeCalcRequest CreateRequest(
        ProductTemplate productTemplate,
        Standard standard,
        ColorantSet colorantSet,
        IList<Result> parallelTemplates,
        IReadOnlyList<IngredientCombiList> loadedExcludeLists,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        string userId,
        int maxNumRecipes)
    {
        // we need a copy of the ColorantSet because we will change the number of Ingredients/Colorants.
        // If we don't create a copy, these changes will affect the cached version.
        var colorantSetOids = parallelTemplates.Select(i => i.ColorantSetOid ?? Guid.Empty).Distinct().ToList();
        // A template with a null ColorantSetOid counts as Guid.Empty, so templates that mix null
        // and set oids give a count of 2 and throw, and an empty list gives 0 and throws. Three
        // templates that share one oid give a count of 1.
        if (colorantSetOids.Count != 1)
        {
            throw new InvalidOperationException(string.Format("Not supported number of ColorantSets: {0}.", colorantSetOids.Count));
        }
        var expectedColorantSetOid = colorantSetOids[0];

        if (expectedColorantSetOid != colorantSet.Oid)
        {
            throw new InvalidOperationException(
                string.Format("Wrong ColorantSet provided, expected ({0}) but found '{1}' ({2}).", expectedColorantSetOid, colorantSet.Name, colorantSet.Oid));
        }

        // The copy has its ingredients ordered before it is assigned to the templates and added to
        // the request.
        var colorantSetForAddition = this.colorantSetFactory.Copy(colorantSet);
        colorantSetForAddition.OrderIngredients();
        var request = this.recipeCalcService.Create(productTemplate, userId);
        AddLoadedParallelTemplatesToRequest(productTemplate, colorantSetForAddition, parallelTemplates, request);
        this.recipeCalcService.AddStandardsToRequest(new[]
        {
            standard
        }, request);
        // The combi list oids are read from the request, so this runs after the parallel templates
        // and the standard have been added.
        var usedCombiListOids = this.recipeCalcService.GetIngredientCombiListOids(request);

        // fetch listsOids which are part of the combinatorics and add this to the independent exclude lists)
        try
        {
            this.recipeCalcService.AddIngredientCombiExcludeLists(request, usedCombiListOids, loadedExcludeLists);
        }
        catch (ExcludeListNotFoundException e) // For a better error output
        {
            throw new ExcludeListNotFoundException(e.ExcludeListOid, productTemplate.Name, colorantSet.Name);
        }
        this.recipeCalcService.AddIngredientPrices(request, ingredientPrices);
        this.recipeCalcService.AddConcentrationFactors(request, concentrationFactors);
        this.recipeCalcService.SetMaxNumberOfRecipes(maxNumRecipes, request);
        this.recipeCalcService.TakeOverProperties(request, productTemplate);
        this.recipeCalcService.SetIsBatchCalculation(request, false);
        // Validation comes last so that it sees the fully filled request.
        this.recipeCalcService.ValidateRequest(request);

        return request;
    }

    /// <summary>
    /// Walks the product template's sequential groups in order and adds, for each collection item,
    /// the given Result whose Oid matches the item's ItemOid. Given templates the product template
    /// does not reference are ignored, and an item referenced twice is added twice. Any item that
    /// is not a ResultItem, or that has no matching Result, throws before the remaining items are
    /// added.
    /// </summary>
    private static void AddLoadedParallelTemplatesToRequest(
        ProductTemplate productTemplate,
        ColorantSet colorantSet,
        IList<Result> parallelTemplates,
        RecipeCalcRequest request)
    {
        foreach (var sequentialGroup in productTemplate.SequentialGroups)
        {
            foreach (var parallelTemplateItem in sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems)
            {
                if (parallelTemplateItem.SelratiaCollectionItemType != SelratiaCollectionItemType.ResultItem)
                {
                    throw new InvalidOperationException(
                        string.Format("Unsupported collection item type '{0}'. Only '{1}' is supported.",
                            parallelTemplateItem.SelratiaCollectionItemType.DisplayName, SelratiaCollectionItemType.ResultItem.DisplayName));
                }

                var templateToAdd = parallelTemplates.FirstOrDefault(pt => pt.Oid == parallelTemplateItem.ItemOid);
                if (templateToAdd == null)
                {
                    throw new ArgumentException(
                        string.Format("ProductTemplate requires ParallelTemplate '{0}' ({1}) which could not be found in the list of given templates. Perhaps it is not available on this database.",
                            parallelTemplateItem.Name, parallelTemplateItem.ItemOid));
                }

                // This writes to the caller's Result objects, so after the call they point at the
                // ordered copy and no longer at the colorant set passed in.
                templateToAdd.ColorantSet = colorantSet;
                request.ParallelTemplates.Add(templateToAdd);
            }
        }
    }

    private static void CheckInput(
        ProductTemplate productTemplate,
        Standard standard,
        ColorantSet colorantSet,
        IList<Result> parallelTemplates,
        IReadOnlyList<IngredientCombiList> loadedExcludeLists,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors)
    {
        if (productTemplate == null) throw new ArgumentNullException(nameof(productTemplate));

        if (standard == null) throw new ArgumentNullException(nameof(standard));

        if (colorantSet == null) throw new ArgumentNullException(nameof(colorantSet));

        if (parallelTemplates == null) throw new ArgumentNullException(nameof(parallelTemplates));

        if (loadedExcludeLists == null) throw new ArgumentNullException(nameof(loadedExcludeLists));

        if (ingredientPrices == null) throw new ArgumentNullException(nameof(ingredientPrices));

        if (concentrationFactors == null) throw new ArgumentNullException(nameof(concentrationFactors));
    }
}
