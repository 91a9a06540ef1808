/*
 * Creates blank ImageRelation entities through the shared base, each with a new sequential Oid and
 * the Added state.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ImageRelationFactory : EntityFactoryBase<ImageRelation>, IImageRelationFactory
    {
        #region IImageRelationFactory

        public ImageRelation CreateImageRelation()
        {
            return Create();
        }

        #endregion
    }
}
