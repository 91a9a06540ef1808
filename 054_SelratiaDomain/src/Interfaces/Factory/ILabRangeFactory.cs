/*
 * Declares CreateRange, producing a LabRange from a minimum, a maximum and an integer step count.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ILabRangeFactory : IEntityFactoryBase<LabRange>
    {
        LabRange CreateRange(double min, double max, int steps);
    }
}
