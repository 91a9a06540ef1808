/*
 * Creates blank Design_Sample entities through the shared base, each with a new sequential Oid and
 * the Added state.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class DesignSampleFactory : EntityFactoryBase<Design_Sample>, IDesignSampleFactory
    {
        #region IDesignSampleFactory

        public Design_Sample CreateDesign_Sample()
        {
            return Create();
        }

        #endregion
    }
}
