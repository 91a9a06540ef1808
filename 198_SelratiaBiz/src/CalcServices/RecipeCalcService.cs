/*
 * Fills in a recipe calculation request step by step before it is used. It creates the request
 * from a product template and adds filtered standards, whose spectra are arranged by the sample
 * service. It adds price, visibility and concentration-factor rows and checks exclude lists, and
 * it validates that standards exist. The exclude-list oids are gathered from the template's
 * sequential groups and later matched against the loaded lists. Every method changes the request
 * passed in, so callers decide the order; for example, GetIngredientCombiListOids reads
 * ParallelTemplates, which must already be filled.
 */
using System.Collections;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Biz.CalcServices;

public class RecipeCalcService : IRecipeCalcService
{
    private readonly ISampleService sampleService;
    private readonly IColibriLoggerSingleton logger;

    public RecipeCalcService(ISampleService sampleService, IColibriLoggerSingleton logger)
    {
        this.sampleService = sampleService;
        this.logger = logger;
    }

    #region methods

    public void AddStandardsToRequest(IEnumerable<Standard> standardsLoadedByOid, RecipeCalcRequest recipeCalcRequest)
    {
        // The filtered sequence is lazy and is enumerated once by the loop below, so each kept
        // standard is arranged and then added in input order.
        var standards = SelectStandardsToBeAdded(standardsLoadedByOid);

        foreach (var standard in standards)
        {
            sampleService.ArrangeSpectra(standard);
            recipeCalcRequest.Standards.Add(standard);
        }
    }

    public void RemoveReverseNavigationProperty(RecipeCalcRequest recipeCalcRequest)
    {
        // Only the standards' spectrum conditions are touched, and it has to run after the
        // standards have been added to see them.
        RemoveBackReferenceFromSpectrumConditionToSpectra(recipeCalcRequest.Standards);
    }

    public void SetIsBatchCalculation(RecipeCalcRequest recipeCalcRequest, bool isBatchCalculation)
    {
        recipeCalcRequest.ProductTemplate.ProductTemplateData.IsBatchCalculation = isBatchCalculation;
    }

    public void ValidateRequest(RecipeCalcRequest recipeCalcRequest)
    {
        // Zero standards can come from an empty load or from AddStandardsToRequest dropping every
        // inactive or locked standard.
        if (recipeCalcRequest.Standards.Count < 1)
        {
            throw new Exception(
                $"BatchCreator failed because we found 0 standards. Either no standards could be loaded from the database or the scan was adjusted such that no standards has been created.");
        }
    }

    public void TakeOverProperties(RecipeCalcRequest recipeCalcRequest, ProductTemplate productTemplate)
    {
        recipeCalcRequest.Name = productTemplate.Name;
        recipeCalcRequest.Id = productTemplate.Id;
    }

    public void AddIngredientPrices(RecipeCalcRequest recipeCalcRequest, IReadOnlyList<Ingredient_UserGroup_Price> iugp)
    {
        // Prices are added only when the template names a price group; otherwise the passed list
        // is ignored and the request's price list stays as it was.
        if (!recipeCalcRequest.ProductTemplate.ProductTemplateData.IngredientPriceGroupOid.HasValue)
        {
            logger.Debug(
                $"No IngredientPriceGroup was set on ProductTemplate '{recipeCalcRequest.ProductTemplate.Name}', therefore no Prices added.");
            return;
        }

        recipeCalcRequest.IngredientPrices.AddRange(iugp);
    }

    public void AddIngredientVisibilities(RecipeCalcRequest recipeCalcRequest, IReadOnlyList<Ingredient_UserGroup_Price> iugp)
    {
        // The gate here is the visibility group oid, not the price group oid, so visibilities can
        // be skipped while prices are added, or the reverse.
        if (!recipeCalcRequest.ProductTemplate.ProductTemplateData.IngredientVisibilityGroupOid.HasValue)
        {
            logger.Debug(
                $"No IngredientPriceGroup was set on ProductTemplate '{recipeCalcRequest.ProductTemplate.Name}', therefore no Prices added.");
            return;
        }

        recipeCalcRequest.IngredientVisibilities.AddRange(iugp);
    }

    public void AddConcentrationFactors(RecipeCalcRequest recipeCalcRequest,
        IEnumerable<Ingredient_UserGroup_Price> iugp)
    {
        // Added with no condition, so an empty sequence simply adds nothing.
        recipeCalcRequest.ConcentrationFactors.AddRange(iugp);
    }

    public void AddIngredientCombiExcludeLists(RecipeCalcRequest recipeCalcRequest, Guid[] ingredientCombiListOids,
        IReadOnlyList<IngredientCombiList> loadedExcludeLists)
    {
        // First, check that the correct number of exclude lists is available
        if (ingredientCombiListOids.Length != loadedExcludeLists.Count)
        {
            // Oids are checked only when the counts differ. For example, template oids [A, B] with
            // only list A loaded throws for B. With equal counts, the lists are taken without
            // comparing oids.
            var loadedExcludeListOids = new HashSet<Guid>(loadedExcludeLists.Select(i => i.Oid));
            foreach (var oidInProductTemplate in ingredientCombiListOids)
            {
                if (!loadedExcludeListOids.Contains(oidInProductTemplate))
                {
                    // This exception should now stop this update
                    throw new ExcludeListNotFoundException(oidInProductTemplate, "", "");
                }
            }
        }

        // No if all required exclude lists could be found add them to the dictionary of the request.
        foreach (var ingredientCombiListOid in loadedExcludeLists)
        {
            // The dictionary may already hold lists from an earlier call, so repeated oids are
            // logged and skipped rather than letting Add throw on a duplicate key.
            if (recipeCalcRequest.IngredientCombiExcludeListDictionary.ContainsKey(ingredientCombiListOid.Oid))
            {
                logger.DebugFormat("The IngredientCombiList ({0}) is already contained in the dictionary of the request.", ingredientCombiListOid.Oid);
                continue;
            }
            recipeCalcRequest.IngredientCombiExcludeListDictionary.Add(ingredientCombiListOid.Oid,
                ingredientCombiListOid);
        }
    }

    public Guid[] GetIngredientCombiListOids(RecipeCalcRequest recipeCalcRequest)
    {
        // The HashSet removes duplicates, so a list referenced by several groups or templates is
        // returned once.
        var oidValues = new HashSet<Guid>();

        foreach (var sg in recipeCalcRequest.ProductTemplate.SequentialGroups)
        {
            // Each group takes its oids either from the parallel templates it references or from
            // its own exclude-list setting, never from both.
            if (sg.ExcludeList.ApplyExcludeListFromTemplate)
            {
                foreach (var parallelTemplateItem in sg.ParallelTemplateCollection.ColibriCollectionItems)
                {
                    // If the item's oid has no matching parallel template in the request, the null
                    // chain ends in Guid.Empty and the item is skipped.
                    var ingredientCombiOidFromTemplate = recipeCalcRequest.ParallelTemplates
                            .FirstOrDefault(i => i.Oid == parallelTemplateItem.ItemOid)?
                            .CombinatoricsParameters.IngredientCombiListData.ExcludeListOid ??
                        Guid.Empty;
                    if (ingredientCombiOidFromTemplate != Guid.Empty)
                    {
                        oidValues.Add(ingredientCombiOidFromTemplate);
                    }
                }
            }
            else
            {
                // Guid.Empty stands for no list here. For example, groups with oids A, Empty and A
                // give the result [A].
                var excludeOidFromClonly = sg.ExcludeList.IngredientCombiListOid;
                if (excludeOidFromClonly != Guid.Empty)
                {
                    oidValues.Add(excludeOidFromClonly);
                }
            }
        }

        return oidValues.ToArray();
    }

    public void SetMaxNumberOfRecipes(int maxNumRecipes, RecipeCalcRequest request)
    {
        // Every parallel template gets the same limit, and a request with no parallel templates is
        // left unchanged.
        foreach (var parallelTemplate in request.ParallelTemplates)
        {
            parallelTemplate.CalculationParameters.NumberOfRecipes = maxNumRecipes;
        }
    }

    public RecipeCalcRequest Create(ProductTemplate productTemplate, string userId)
    {
        // The UserGroup starts as an empty string, and standards and group data are added later by
        // the other methods.
        var recipeCalcRequest = new RecipeCalcRequest()
                                {
                                    ProductTemplate = productTemplate,
                                    Issuer = userId,
                                    UserGroup = ""
                                };
        return recipeCalcRequest;
    }

    #endregion

    #region private

    private static IEnumerable<Standard> SelectStandardsToBeAdded(
        IEnumerable<Standard> availableStandards)
    {
        // A null status is compared as the enum's default value, and only the Inactive and Locked
        // statuses are excluded.
        var include = availableStandards.Where(s =>
            s.Status.GetValueOrDefault() != SampleLifeCycleStatusEnum.Inactive &&
            s.Status.GetValueOrDefault() != SampleLifeCycleStatusEnum.Locked);
        return include;
    }

    private static void RemoveBackReferenceFromSpectrumConditionToSpectra(IEnumerable<Standard> standards)
    {
        foreach (var standard in standards)
        {
            foreach (var measurement in standard.Measurements)
            {
                foreach (var spectrum in measurement.SpectraOverWhite)
                {
                    // Both the over-white spectrum's condition and the condition of its linked
                    // over-black spectrum, when present, have their Spectra collections cleared,
                    // which removes the link from condition back to spectra.
                    spectrum.SpectrumCondition.Spectra.ClearIKnowWhatIAmDoing();
                    if (spectrum.OverblackSpectrum != null)
                    {
                        spectrum.OverblackSpectrum.SpectrumCondition.Spectra.ClearIKnowWhatIAmDoing();
                    }
                }
            }
        }
    }

    #endregion
}
