/*
 * Ties an ingredient to a parent ingredient with a ratio and a parent percentage.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public interface IReadOnlyAttachedIngredient
{
    Guid ParentIngredientOid { get; }
    Guid IngredientOid { get; }
    double Ratio { get; }
    double ParentPercentage { get; }
}
