/*
 * Exposes the entity's Breakdown entries as an IEnumerable sequence.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IHasBreakdown
{
    IEnumerable<Breakdown> GetBreakdowns();
}
