/*
 * Copies breakdowns one at a time or as a collection, and creates a breakdown for a sample with an
 * optional breakdown level.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IBreakdownFactory
    {
        List<Breakdown> CopyBreakdown(IReadOnlyCollection<Breakdown> breakdowns);

        Breakdown CopyBreakdown(Breakdown breakdown);

        Breakdown CreateBreakdown(double? breakdownLevel, AbstractSample sample);
    }
}
