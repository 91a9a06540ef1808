/*
 * Ink leftover reference with an amount and a location string.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

public interface IReadOnlyLeftover
{
    Guid GetInkLeftoverOid();
    double GetAmount();
    string GetLocation();
}
