/*
 * Combinatorics settings made of read-only ingredient entries, attached ingredient links and a sum
 * limits object that is partly writable.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public interface IReadonlyCombinatoricsParameters
{
    IReadOnlyCollection<IReadonlyCombiParamIngredient> GetIngredients();
    IReadOnlyCollection<IReadOnlyAttachedIngredient> AttachedIngredients { get; }
    ISumLimits SumLimits { get; }
}
