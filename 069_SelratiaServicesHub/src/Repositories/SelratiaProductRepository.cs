/*
 * Builds a product description from a product template. It loads the template and takes the item
 * oids from its Calculate sequential groups as result oids. It loads those results and groups them
 * by colorant set. For each colorant set, it keeps the ingredients that any result in the group
 * marks as in calculation and maps them to ingredient dtos. It returns these with the template's
 * oid and name and the given product name.
 */
namespace Selratia.Services.Hub.Repositories;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.Services.Hub.Util.Interfaces;
using Selratia.Services.Hub.Util.Mappers;

/// <summary>
/// The selratia template repository.
/// </summary>
/// <remarks>
/// Initializes a new instance of the <see cref="SelratiaProductRepository" /> class.
/// </remarks>
/// <param name="logger">The <see cref="IColibriLoggerSingleton" />.</param>
/// <param name="productTemplateRepository">The <see cref="IProductTemplateRepository" />.</param>
/// <param name="resultRepository">The <see cref="IResultRepository" />.</param>
/// <param name="colorantSetCache">The <see cref="IColorantSetWithoutCalibrationSamplesCache" />.</param>
public class SelratiaProductRepository(
    IColibriLoggerSingleton logger,
    IProductTemplateRepository productTemplateRepository,
    IResultRepository resultRepository,
    IColorantSetWithoutCalibrationSamplesCache colorantSetCache)
    : ISelratiaProductRepository
{
    private readonly IColibriLoggerSingleton logger = logger;

    private readonly IProductTemplateRepository productTemplateRepository = productTemplateRepository;

    private readonly IResultRepository resultRepository = resultRepository;

    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetCache = colorantSetCache;

    /// <inheritdoc/>
    public async Task<ColibriProductDto> GetProductAsync(
        Guid productTemplateOid,
        string productName,
        CancellationToken ct)
    {
        var productTemplate =
            await this.productTemplateRepository.GetSingleAsync(productTemplateOid, ct);

        // Only groups of type Calculate contribute, so items in other group types never reach the
        // result query.
        var calcGroups = productTemplate.SequentialGroups
            .Where(i => i.SequentialGroupType == SequentialGroupType.Calculate);

        var calcResultOids = new List<Guid>();

        foreach (var cg in calcGroups)
        {
            foreach (var p in cg.ParallelTemplateCollection.ColibriCollectionItems)
            {
                // Each parallel item's ItemOid is used as a result oid in the filter below.
                calcResultOids.Add(p.ItemOid);
            }
        }

        // Each group is keyed by the nullable colorant set oid, and each element is one result's
        // in-calculation ingredient oids. For example, two results on set A with {1,2} and {2,3}
        // give group A two sequences.
        var resultOidsGroupedByColorantSetDict =
            (await this.resultRepository.GetByFilterAsync(new ResultFilterSet(calcResultOids), ct)).GroupBy(
                    r => r.ColorantSetOid,
                    r => r.CombinatoricsParameters.Ingredients.Where(i => i.InCalculation)
                        .Select(i => i.IngredientOid));

        var ingredientDtos = new List<ColibriIngredientDto>();

        foreach (var s in resultOidsGroupedByColorantSetDict)
        {
            // Results without a colorant set are dropped, so their ingredients appear nowhere in
            // the product.
            if (!s.Key.HasValue)
            {
                continue;
            }

            // Flattening and hashing merges the per-result sequences, so {1,2} and {2,3} become
            // {1,2,3} with no duplicates.
            var flatIngredients = s.SelectMany(l => l).ToHashSet();

            // Ingredients are taken in the colorant set's own order and filtered by that set.
            var ing = (await this.colorantSetCache.GetColorantSetByOidAsync(s.Key.Value, ct))
                .ColorantSetIngredient.Select(i => i.Ingredient)
                .Where(i => flatIngredients.Contains(i.Oid));

            ingredientDtos.AddRange(ing.Select(IngredientMapper.Map));
        }

        return new ColibriProductDto(productTemplate.Oid, ingredientDtos, productName, productTemplate.Name);
    }
}
