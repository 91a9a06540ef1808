/*
 * Creates blank ProductTemplate entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ProductTemplateFactory : EntityFactoryBase<ProductTemplate>, IProductTemplateFactory
    {
        #region IProductTemplateFactory

        public ProductTemplate CreateProductTemplate()
        {
            return Create();
        }

        #endregion
    }
}
