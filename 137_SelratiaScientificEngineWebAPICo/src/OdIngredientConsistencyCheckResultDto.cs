/*
 * Consistency check result that splits findings into warnings for published ingredients and infos
 * for drafts.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdIngredientConsistencyCheckResultDto
{
    public required IReadOnlyList<OdPublishedIngredientInconsistencyDto> Warnings { get; init; }
    public required IReadOnlyList<OdDraftIngredientInconsistencyDto> Infos { get; init; }
}
