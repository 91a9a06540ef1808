using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

/// <summary>
/// Mapper for mapping <see cref="IngredientDto"/> objects to internal objects.
/// </summary>
public class IngredientMapper
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="IngredientMapper"/> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="solidRecipeFactory">The solid recipe factory.</param>
    /// <param name="jobRecipeIngredientFactory">The job recipe ingredient factory.</param>
    public IngredientMapper(
        IColibriLoggerSingleton logger,
        ISolidRecipeFactory solidRecipeFactory,
        IJobRecipeIngredientFactory jobRecipeIngredientFactory)
    {
        this.logger = logger;
        this.solidRecipeFactory = solidRecipeFactory;
        this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
    }

    /// <summary>
    /// Maps a list of <see cref="IAssessmentRecipeComponent"/> to a list of <see cref="SolidRecipe"/>.
    /// </summary>
    /// <param name="components">The list of recipe components to map.</param>
    /// <param name="colorantSet">The colorant set to use for mapping SKUs to ingredient and to copy to the return value.</param>
    /// <param name="formulationParameters">The formulation parameters to set on the SolidRecipe entities.</param>
    /// <returns>A list of <see cref="SolidRecipe"/>.</returns>
    public List<SolidRecipe> CreateSolidRecipes(IEnumerable<IAssessmentRecipeComponent>? components, ColorantSet colorantSet, FormulationParameters formulationParameters)
    {
        // A null component list yields an empty list instead of throwing, so callers can pass
        // absent recipe data directly.
        if (components is null)
            return [];

        // Components are copied into DTOs first, so both overloads share the same lookup,
        // duplicate and ordering rules.
        return this.CreateSolidRecipes(components.Select(
            i => new IngredientDto
            {
                Amount = i.Amount,
                Sku = i.Sku
            }
        ).ToList(), colorantSet, formulationParameters);
    }

    /// <summary>
    /// Maps a list of <see cref="IngredientDto"/> to a list of <see cref="SolidRecipe"/>.
    /// </summary>
    /// <param name="responseDtoIngredients">The list of ingredient DTOs to map.</param>
    /// <param name="colorantSet">The colorant set to use for mapping SKUs to ingredient and to set the <see cref="SolidRecipe.ColorantSet"/> of the return value.</param>
    /// <param name="formulationParameters">The formulation parameters to set on the <see cref="SolidRecipe"/> entities.</param>
    /// <returns>A list of <see cref="SolidRecipe"/>.</returns>
    public List<SolidRecipe> CreateSolidRecipes(IReadOnlyCollection<IngredientDto> responseDtoIngredients, ColorantSet colorantSet, FormulationParameters formulationParameters)
    {
        var ingredientSkuToOidMap = this.CreateIngredientSkuToOidMap(colorantSet);
        var byColorantSetIngredientIndex = new SortedList<int, SolidRecipe>();
        foreach (var dto in responseDtoIngredients)
        {
            // A null SKU is looked up as the empty string. The map never holds empty keys, so a
            // DTO without a SKU always ends in IngredientNotFoundException.
            if (!ingredientSkuToOidMap.TryGetValue(dto.Sku ?? "", out var ingredientOid))
                throw new Selratia.Produce.ProductionAssessment.Domain.Exceptions.IngredientNotFoundException(dto.Sku);

            // Only approved ingredients are in the map, so an unapproved ingredient is reported as
            // not found even when its SKU exists in the colorant set.
            var byOid = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientOid);
            var ingredient = byOid?.Ingredient;
            if (ingredient is null)
                throw new Selratia.Produce.ProductionAssessment.Domain.Exceptions.IngredientNotFoundException(ingredientOid.ToString());

            // The position of the ingredient in the colorant set becomes the sort key, so the
            // output follows colorant-set order no matter what order the DTOs arrive in.
            var colorantSetIngredientIndex = colorantSet.ColorantSetIngredient.IndexOf(byOid!);
            // A sequence of -1 is a placeholder; the renumbering loop below replaces it on every
            // recipe.
            SolidRecipe solidRecipe = this.solidRecipeFactory.Create(-1, ingredient, formulationParameters, null, dto.Amount, null, null, null, null);
            solidRecipe.IngredientName = ingredient.GetTradeNameOrName();
            ((Selratia.Framework.Interfaces.IColibriLogger)this.logger).DebugFormat("Mapped SKU '{0}' to ingredient '{1}' ({2}).", solidRecipe.ProductCode, solidRecipe.IngredientName, solidRecipe.IngredientOid);
            // SortedList.Add throws ArgumentException when two DTOs resolve to the same
            // colorant-set ingredient, so duplicate SKUs in the input are rejected rather than
            // merged or overwritten.
            byColorantSetIngredientIndex.Add(colorantSetIngredientIndex, solidRecipe);
        }

        // Sequences are renumbered densely from 1 in colorant-set order. For example, ingredients
        // at colorant-set positions 4, 0 and 7 get sequences 2, 1 and 3.
        int sequence = 1;
        foreach (var kv in byColorantSetIngredientIndex)
        {
            kv.Value.Sequence = sequence;
            ++sequence;
        }

        return byColorantSetIngredientIndex.Select(i => i.Value).ToList();
    }

    /// <summary>
    /// Creates a mapping of ingredient SKUs to their corresponding ingredient object identifiers (OIDs) from the specified colorant set.
    /// </summary>
    /// <param name="colorantSet">The colorant set containing the ingredients to map. Cannot be null.</param>
    /// <returns>A dictionary that maps each ingredient SKU (or ProductCode) to its corresponding ingredient OID.</returns>
    public Dictionary<string, Guid> CreateIngredientSkuToOidMap(ColorantSet colorantSet)
    {
        // Only approved ingredients are included. The map is built in colorant-set order, so when
        // a SKU appears more than once the first approved entry is kept and the later ones are
        // only logged.
        var skuAndOid = colorantSet.ColorantSetIngredient
                                   .Where(i => i.Ingredient.GetApprovedOrDefault())
                                   .Select(i => Tuple.Create(i.Ingredient.ProductCode, i.IngredientOid))
                                   .ToArray();

        var ingredientSkuToOidMap = new Dictionary<string, Guid>();
        foreach (var (sku, oid) in skuAndOid)
        {
            try
            {
                // Ingredients without a SKU are skipped rather than rejected, so they can never be
                // matched by SKU.
                if (string.IsNullOrEmpty(sku))
                {
                    this.logger.DebugFormat("Ingredient '{0}' has no SKU/ProductCode defined - cannot map it.", oid);
                    continue;
                }
                // A duplicate SKU is logged as an error but does not stop mapping. Lookups for
                // that SKU then resolve to the earlier ingredient.
                if (ingredientSkuToOidMap.ContainsKey(sku))
                {
                    this.logger.ErrorFormat("Ingredient SKU/ProductCode '{0}' is duplicated - cannot map it.", sku);
                    continue;
                }

                ingredientSkuToOidMap.Add(sku, oid);
            }
            catch (Exception ex)
            {
                this.logger.DebugFormat("Could not add ingredient SKU '{0}'.", sku);
                throw new Exception($"Could not add ingredient SKU '{sku}'.", ex);
            }
        }


        return ingredientSkuToOidMap;
    }

    /// <summary>
    /// Resolves a collection of fixed ingredient SKUs to their corresponding <see cref="Guid"/> values using the provided
    /// colorant set.
    /// </summary>
    /// <remarks>The method maps each SKU in <paramref name="fixedIngredientSkus"/> to its corresponding
    /// <see cref="Guid"/> as defined in the <paramref name="colorantSet"/>. The returned set contains only unique
    /// <see cref="Guid"/> values corresponding to the resolved ingredient objects.</remarks>
    /// <param name="fixedIngredientSkus">A read-only list of SKU strings identifying the fixed ingredients to resolve. Cannot be null.</param>
    /// <param name="colorantSet">The colorant set containing the mapping between ingredient objects and their unique identifiers. Cannot be null.</param>
    /// <returns>A read-only set of <see cref="Guid"/> values representing the unique identifiers of the resolved fixed
    /// ingredient objects.</returns>
    /// <exception cref="InvalidFixedIngredientsException">Thrown when one or more SKUs in <paramref name="fixedIngredientSkus"/> cannot be resolved to a valid ingredient OID in the
    /// specified colorant set.</exception>
    public HashSet<Guid> ResolveFixedIngredientOids(IReadOnlyList<string> fixedIngredientSkus, ColorantSet colorantSet)
    {
        // The map is rebuilt on every call; the same approval and duplicate rules apply as for
        // recipe mapping.
        var skuToOid = this.CreateIngredientSkuToOidMap(colorantSet);
        return fixedIngredientSkus.Select(sku =>
        {
            // A SKU missing from the map, whether unknown, unapproved, empty or without a product
            // code, rejects the whole set instead of being skipped.
            if (!skuToOid.TryGetValue(sku, out var ingredientOid))
                throw new InvalidFixedIngredientsException(sku);
            return ingredientOid;
        }).ToHashSet();
    }

    /// <summary>
    /// Resolves the collection of SKUs representing fixed ingredient objects into corresponding object identifiers
    /// for use in overwrite operations.
    /// </summary>
    /// <remarks>If <paramref name="fixedIngredients"/> is null, the method
    /// returns <see cref="FixedIngredientOverwrites.Empty"/> and does not perform any
    /// resolution.</remarks>
    /// <param name="fixedIngredients">A list of SKU strings identifying fixed ingredient objects, or <see langword="null"/> to indicate that no
    /// fixed ingredient resolution should occur.</param>
    /// <param name="colorantSet">The colorant set used to resolve SKUs to object identifiers. Cannot be null.</param>
    /// <returns>A <see cref="FixedIngredientOverwrites"/> instance containing the resolved object identifiers if
    /// <paramref name="fixedIngredients"/> is not null; otherwise, an empty overwrite instance.</returns>
    public FixedIngredientOverwrites ResolveFixedIngredientOverwrites(IReadOnlyList<string>? fixedIngredients, ColorantSet colorantSet) =>
        fixedIngredients == null 
            ? FixedIngredientOverwrites.Empty 
            : new FixedIngredientOverwrites(this.ResolveFixedIngredientOids(fixedIngredients, colorantSet), true);

    /// <summary>
    /// Maps a list of <see cref="IAssessmentRecipeComponent"/> to a list of <see cref="JobRecipeIngredient"/>.
    /// </summary>
    /// <param name="recipeComponents">The list of recipe components to map.</param>
    /// <param name="colorantSet">The colorant set to use for mapping SKUs to ingredient and to copy to the <see cref="SolidRecipe"/>s of the return value.</param>
    /// <param name="formulationParameters">The formulation parameters to set on the <see cref="SolidRecipe"/>s of the return value.</param>
    /// <returns>A list of <see cref="JobRecipeIngredient"/>.</returns>
    public List<JobRecipeIngredient> CreateJobRecipeIngredients(IEnumerable<IAssessmentRecipeComponent> recipeComponents, ColorantSet colorantSet, FormulationParameters formulationParameters)
    {
        var solidRecipes = this.CreateSolidRecipes(recipeComponents, colorantSet, formulationParameters);

        // The factory output is sorted by Sequence again, so the job lines follow colorant-set
        // order regardless of the order the factory returns them in.
        return this.jobRecipeIngredientFactory.Create(
                        solidRecipes.Select(sr => sr.ToCQSolidRecipe()).ToList(),
                        colorantSet.GetAmountType()
                   )
                   .OrderBy(x => x.Sequence)
                   .ToList();
    }
}
