/*
 * Fills a RecipeCalcRequest with ingredient prices, visibilities, concentration factors and
 * ingredient combination exclude lists. Each group method reads an oid from the product template
 * data and returns after a debug log when that oid is null. Otherwise it loads the group's entries
 * through the user-group price repository and passes them to the matching IRecipeCalcService
 * method. The exclude-list method asks the service which list oids the request needs, loads those
 * lists in full and passes the oids and the lists back to it. No order among the methods is
 * required by this code.
 */
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Interfaces;

namespace Selratia.Biz.RecipeCalc;

public class RecipeCalcBizService : IRecipeCalcBizService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IIngredientCombiListRepository ingredientCombiListRepositoryProxy;
    private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepositoryProxy;
    private readonly IRecipeCalcService recipeCalcService;

    public RecipeCalcBizService(IColibriLoggerSingleton logger, IRecipeCalcService recipeCalcService, IIngredientCombiListRepository ingredientCombiListRepositoryProxy, IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepositoryProxy)
    {
        this.logger = logger;
        this.recipeCalcService = recipeCalcService;
        this.ingredientCombiListRepositoryProxy = ingredientCombiListRepositoryProxy;
        this.ingredientUserGroupPriceRepositoryProxy = ingredientUserGroupPriceRepositoryProxy;
    }

    public async Task AddIngredientPricesAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken)
    {
        // A null group oid means nothing is loaded and the request is left as it is.
        if (recipeCalcRequest.ProductTemplate.ProductTemplateData.IngredientPriceGroupOid == null)
        {
            logger.Debug($"No IngredientPriceGroup was set on ProductTemplate '{recipeCalcRequest.ProductTemplate.Name}', therefore no Prices added.");
            return;
        }

        var allIngredientUserGroupPricesRepositoryProxy = await ingredientUserGroupPriceRepositoryProxy
            .LoadByUserGroupForNavigationAsync(recipeCalcRequest.ProductTemplate.ProductTemplateData.IngredientPriceGroupOid.Value, cancellationToken).ConfigureAwait(false);

        // The loaded entries are copied into a new List before the service receives them.
        recipeCalcService.AddIngredientPrices(recipeCalcRequest, new List<Domain.DbEntities.ColorantSetAggregate.Ingredient_UserGroup_Price>(allIngredientUserGroupPricesRepositoryProxy));
    }

    public async Task AddVisibilitiesAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken)
    {
        if (recipeCalcRequest.ProductTemplate.ProductTemplateData.IngredientVisibilityGroupOid == null)
        {
            logger.Debug($"No IngredientPriceGroup was set on ProductTemplate '{recipeCalcRequest.ProductTemplate.Name}', therefore no Visibility added.");
            return;
        }

        // Same repository call as for prices, keyed by the visibility group oid instead.
        var allVisibilityRepositoryProxy = await ingredientUserGroupPriceRepositoryProxy
                                                     .LoadByUserGroupForNavigationAsync(recipeCalcRequest.ProductTemplate.ProductTemplateData.IngredientVisibilityGroupOid.Value, cancellationToken).ConfigureAwait(false);

        recipeCalcService.AddIngredientVisibilities(recipeCalcRequest, new List<Domain.DbEntities.ColorantSetAggregate.Ingredient_UserGroup_Price>(allVisibilityRepositoryProxy));
    }

    public async Task AddConcFactorsAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken)
    {
        if (recipeCalcRequest.ProductTemplate.ProductTemplateData.ConcFactorGroupOid == null)
        {
            logger.Debug($"No ConcentrationFactorGroup was set on ProductTemplate '{recipeCalcRequest.ProductTemplate.Name}', therefore no ConcentrationFactors alias TintStrengths added.");
            return;
        }

        // Also loaded through the price repository, keyed by ConcFactorGroupOid; unlike prices and
        // visibilities, the result is passed on without being copied into a new list.
        var concFactors = await ingredientUserGroupPriceRepositoryProxy
                                  .LoadByUserGroupForNavigationAsync(recipeCalcRequest.ProductTemplate.ProductTemplateData.ConcFactorGroupOid.Value, cancellationToken).ConfigureAwait(false);
        recipeCalcService.AddConcentrationFactors(recipeCalcRequest, concFactors);
    }

    public async Task AddIngredientCombiExcludeListsAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken)
    {
        // There is no null guard here; the oids the service derives from the request drive the
        // load and are handed back together with the loaded lists.
        var ingredientCombiListOids = recipeCalcService.GetIngredientCombiListOids(recipeCalcRequest);
        var ingredientCombiLists = await ingredientCombiListRepositoryProxy.LoadIngredientCombiListsFullAsync(ingredientCombiListOids, cancellationToken).ConfigureAwait(false);
        recipeCalcService.AddIngredientCombiExcludeLists(recipeCalcRequest, ingredientCombiListOids, new List<Domain.DbEntities.JobAggregate.IngredientCombiLists.IngredientCombiList>(ingredientCombiLists));
    }
}
