/*
 * Creates blank Image entities, each with a new sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ImageFactory : EntityFactoryBase<Image>, IImageFactory
    {
        #region IImageFactory

        public Image CreateImage()
        {
            return Create();
        }

        #endregion
    }
}
