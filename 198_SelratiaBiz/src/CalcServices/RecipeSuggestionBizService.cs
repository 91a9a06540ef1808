/*
 * Runs one combinatorics recipe suggestion for a standard. It first loads the colorant set named
 * by the template and gives the physical sample that set's default thickness when its own is
 * missing or near zero. Next it loads the current user's group settings, which decide whether cost
 * prices and tint-strength concentration factors are loaded. It loads at most one exclude list.
 * Everything is then handed to the suggestion offerer, together with the user id read from the
 * current claims principal.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Biz.CalcServices;

public class RecipeSuggestionBizService : IRecipeSuggestionBizService
{
    /// <summary>
    /// Supplies the colorant set, which gives the default thickness and is passed on to the
    /// calculation.
    /// </summary>
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly ISettingsRepository settingsRepository;
    private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository;
    private readonly IIngredientCombiListRepository ingredientCombiListRepository;
    private readonly IRecipeSuggestionOfferer recipeSuggestionOfferer;
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Only its ClaimsPrincipal is read, to get the user id passed to the offerer.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

    public RecipeSuggestionBizService(IColorantSetRepository colorantSetRepository, ISettingsRepository settingsRepository,
        IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository,
        IRecipeSuggestionOfferer recipeSuggestionOfferer,
        IIngredientCombiListRepository ingredientCombiListRepository, IColibriLoggerSingleton logger,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    {
        this.colorantSetRepository = colorantSetRepository;
        this.settingsRepository = settingsRepository;
        this.ingredientUserGroupPriceRepository = ingredientUserGroupPriceRepository;
        this.recipeSuggestionOfferer = recipeSuggestionOfferer;
        this.ingredientCombiListRepository = ingredientCombiListRepository;
        this.logger = logger;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
    }

    public async Task<CombinatoricsOutputData> DoCombinatoricsCalculationsAsync(Result colormatchTemplate,
        Sample initialPhysicalSample, Standard standard, Substrate substrate, int maxNumRecipes,
        bool keepZeroAmountIngredients, DELTA_TYPE deltaTypeEnum, string recipeNamePrefix, string recipeSavePathSchemaOverride,
        CancellationToken cancellationToken)
    {
        // A template without a colorant set oid passes Guid.Empty to the repository.
        var mergeSet =
            await colorantSetRepository.GetSingleRecipeAsync(colormatchTemplate.ColorantSetOid.GetValueOrDefault(),
                cancellationToken).ConfigureAwait(false);
        // Null, negative or tiny thickness values are replaced. For example, 0 or 0.00000005
        // becomes the set's DefaultThickness, while 0.0000002 is kept. The sample object passed in
        // is changed in place.
        if (initialPhysicalSample.Thickness == null || initialPhysicalSample.Thickness < 0.0000001)
        {
            initialPhysicalSample.Thickness = mergeSet.DefaultThickness;
            
            logger.DebugFormat(
                "The physical sample has no valid thickness. We use the one from the ColorantSet: '{0}'.",
                initialPhysicalSample.Thickness);
        }

        // The group settings decide both optional loads below, so they must be read before the
        // price and factor lists.
        var defaultGroupSettings =
            await settingsRepository.LoadGroupSettingsForCurrentUserAsync(cancellationToken)
                .ConfigureAwait(false);

        var ingredientPrices =
            await TryLoadIngredientPricesAsync(defaultGroupSettings, cancellationToken).ConfigureAwait(false);
        var concentrationFactors = await TryLoadConcentrationFactorsAsync(defaultGroupSettings, cancellationToken)
            .ConfigureAwait(false);

        var excludeLists = await
            TryLoadExcludeListsAsync(colormatchTemplate.CombinatoricsParameters.IngredientCombiListData.ExcludeListOid,
                cancellationToken).ConfigureAwait(false);

        // The lists are wrapped in new List instances before being passed, and the calculation
        // call itself runs synchronously inside this async method.
        var result = recipeSuggestionOfferer.DoCombinatoricsCalculations(
            colormatchTemplate, initialPhysicalSample, standard, substrate, mergeSet,
            new List<Ingredient_UserGroup_Price>(ingredientPrices),
            new List<Ingredient_UserGroup_Price>(concentrationFactors),
            excludeLists, maxNumRecipes, keepZeroAmountIngredients, deltaTypeEnum,
            selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId(), recipeNamePrefix, recipeSavePathSchemaOverride, cancellationToken);
        return result;
    }

    private async Task<IReadOnlyList<IngredientCombiList>> TryLoadExcludeListsAsync(Guid ingredientCombiOid,
        CancellationToken cancellationToken)
    {
        var excludeLists = new List<IngredientCombiList>();

        // Guid.Empty means the template has no exclude list, so an empty list is returned and the
        // repository is not called.
        if (Guid.Empty == ingredientCombiOid)
        {
            // Just no exclude lists, no need to load anything.
            return excludeLists;
        }

        // With a real oid the result has exactly one entry, which holds whatever the repository
        // returns.
        var excludeList = await ingredientCombiListRepository.GetSingleAsync(ingredientCombiOid, cancellationToken)
            .ConfigureAwait(false);
        excludeLists.Add(excludeList);

        return excludeLists;
    }

    private async Task<IList<Ingredient_UserGroup_Price>> TryLoadConcentrationFactorsAsync(
        GroupSettings defaultGroupSettings, CancellationToken cancellationToken)
    {
        IList<Ingredient_UserGroup_Price> concentrationFactors = new List<Ingredient_UserGroup_Price>();
        // A group oid of Guid.Empty means no tint-strength group is configured, and an empty list
        // is returned.
        if (defaultGroupSettings.TintStrengthGroupOid != Guid.Empty)
        {
            concentrationFactors = await ingredientUserGroupPriceRepository.LoadByUserGroupForNavigationAsync(
                defaultGroupSettings.TintStrengthGroupOid,
                cancellationToken).ConfigureAwait(false);
        }

        return concentrationFactors;
    }

    private async Task<IList<Ingredient_UserGroup_Price>> TryLoadIngredientPricesAsync(
        GroupSettings defaultGroupSettings, CancellationToken cancellationToken)
    {
        IList<Ingredient_UserGroup_Price> ingredientPrices = new List<Ingredient_UserGroup_Price>();
        // Same rule as for concentration factors: an empty CostGroupOid gives an empty price list.
        if (defaultGroupSettings.CostGroupOid != Guid.Empty)
        {
            ingredientPrices = await ingredientUserGroupPriceRepository.LoadByUserGroupForNavigationAsync(
                defaultGroupSettings.CostGroupOid,
                cancellationToken).ConfigureAwait(false);
        }

        return ingredientPrices;
    }
}
