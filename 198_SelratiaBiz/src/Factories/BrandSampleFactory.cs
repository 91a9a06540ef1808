/*
 * Creates blank Brand_Sample entities through the shared base, each with a new Oid and marked as
 * Added.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class BrandSampleFactory : EntityFactoryBase<Brand_Sample>, IBrandSampleFactory
    {

        #region IBrandSampleFactory

        public Brand_Sample CreateBrand_Sample()
        {
            return Create();
        }

        #endregion
    }
}
