/*
 * One ingredient amount within a leftover, linked by both Guids.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public interface IReadOnlyLeftoverIngredient
{
    Guid GetLeftoversOid();
    Guid GetIngredientOid();
    double GetAmount();
}
