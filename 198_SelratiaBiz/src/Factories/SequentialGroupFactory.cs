/*
 * Supplies new SequentialGroup entities for the job colormatch template code through the inherited
 * base Create, adding no state of its own.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class SequentialGroupFactory : EntityFactoryBase<SequentialGroup>, ISequentialGroupFactory
    {
        public SequentialGroup CreateSequentialGroup()
        {
            return Create();
        }
    }
}
