/*
 * Creates blank ColibriCollection entities through the shared base, which gives each a new
 * sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ColibriCollectionFactory : EntityFactoryBase<ColibriCollection>, IColibriCollectionFactory
    {
        #region IColibriCollectionFactory
        public ColibriCollection CreateColibriCollection()
        {
            return Create();
        }

        #endregion
    }
}
