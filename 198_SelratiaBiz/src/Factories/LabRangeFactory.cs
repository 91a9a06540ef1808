/*
 * Creates LabRange entities with a new Oid and the Added state, then copies the given min, max and
 * step count unchanged; no range or ordering checks happen here.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class LabRangeFactory : EntityFactoryBase<LabRange>, ILabRangeFactory
    {
        #region ILabRangeFactory

        public LabRange CreateRange(double min, double max, int steps)
        {
            LabRange range = Create();
            range.Min = min;
            range.Max = max;
            range.Steps = steps;
            return range;
        }

        #endregion
    }
}
