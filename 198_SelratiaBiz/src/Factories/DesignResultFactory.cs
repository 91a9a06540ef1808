/*
 * Creates blank Design_Result entities through the shared base, each with a new sequential Oid and
 * the Added state.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class DesignResultFactory : EntityFactoryBase<Design_Result>, IDesignResultFactory
    {
        #region IDesignResultFactory

        public Design_Result CreateDesign_Result()
        {
            return Create();
        }

        #endregion
    }
}
