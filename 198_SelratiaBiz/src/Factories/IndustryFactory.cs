/*
 * Creates blank Industry entities, each with a new sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class IndustryFactory : EntityFactoryBase<Industry>, IIndustryFactory
    {
        #region IIndustryFactory

        public Industry CreateIndustry()
        {
            return Create();
        }

        #endregion
    }
}
