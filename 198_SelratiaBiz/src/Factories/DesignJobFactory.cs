/*
 * Creates blank Design_Job entities, each with a new sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class DesignJobFactory : EntityFactoryBase<Design_Job>, IDesignJobFactory
    {
        #region IDesignJobFactory

        public Design_Job CreateDesign_Job()
        {
            return Create();
        }

        #endregion
    }
}
