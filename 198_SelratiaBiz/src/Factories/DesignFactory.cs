/*
 * Creates blank Design entities, each with a new sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class DesignFactory : EntityFactoryBase<Design>, IDesignFactory
    {
        #region IDesignFactory

        public Design CreateDesign()
        {
            return Create();
        }

        #endregion
    }
}
