/*
 * Turns a stored ingredient-combination exclude list into lists of ingredient Oids for a colorant
 * set. The Result overload takes the list Oid and the colorant set from a match template. The
 * async overload loads the list through the repository. GetCombiListDto then checks that the list
 * belongs to that colorant set before the combi-list service expands it against the set's
 * ingredients.
 */
using IngredientCombiLists = Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation;
#pragma warning disable RS0030 // Do not use banned APIs
public class ExcludeListService(IIngredientCombiListService ingredientCombiListService, IIngredientCombiListRepository ingredientCombiListRepository)
{
    private readonly IIngredientCombiListService ingredientCombiListService = ingredientCombiListService;
    private readonly IIngredientCombiListRepository ingredientCombiListRepository = ingredientCombiListRepository;

    public Task<CombiListDto> GetExcludeListDtoAsync(Result colorMatchTemplate) => GetExcludeListDtoAsync(colorMatchTemplate.CombinatoricsParameters.IngredientCombiListData.ExcludeListOid, colorMatchTemplate.ColorantSet);

    public async Task<CombiListDto> GetExcludeListDtoAsync(Guid excludeListOid, ColorantSet colorantSet)
    {
        // Loads by a single-element Oid array, and the load cannot be cancelled.
        var list = await ingredientCombiListRepository.LoadIngredientCombiListsFullAsync([excludeListOid], CancellationToken.None);
        // A null result or an empty list gives null, which GetCombiListDto maps to an empty DTO.
        var ingredientCombiBlacklists = list?.FirstOrDefault();

        return GetCombiListDto(ingredientCombiBlacklists, colorantSet);
    }
#pragma warning restore RS0030 // Do not use banned APIs

    public CombiListDto GetCombiListDto(IngredientCombiLists.IngredientCombiList? ingredientCombiBlacklists, ColorantSet colorantSet)
    {
        // A list stored for a different colorant set is treated the same as a missing one and
        // yields an empty DTO, with no exception.
        if (ingredientCombiBlacklists == null || ingredientCombiBlacklists.ColorantSetOid != colorantSet.Oid)
        {
            return CombiListDto.Empty();
        }

        // Each expanded combination is materialised into its own list of Oids inside the DTO.
        return new
            (ingredientCombiListService.ExpandCombinations
                (ingredientCombiBlacklists, colorantSet.ColorantSetIngredient.Select(csi => csi.Ingredient))
            .Select(oids => oids.ToList())
            .ToList());
    }
}
