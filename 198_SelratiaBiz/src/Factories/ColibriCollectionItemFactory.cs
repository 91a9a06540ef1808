/*
 * Creates blank ColibriCollectionItem entities through the shared base, which assigns each a new
 * sequential Oid and marks it as Added.
 */
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ColibriCollectionItemFactory : EntityFactoryBase<ColibriCollectionItem>, IColibriCollectionItemFactory
    {

        #region IColibriCollectionItemFactory
        public ColibriCollectionItem CreateColibriCollectionItem()
        {
            return Create();
        }

        #endregion
    }
}
