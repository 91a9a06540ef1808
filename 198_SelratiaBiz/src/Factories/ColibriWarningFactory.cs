/*
 * Creates blank ColibriWarning entities; the shared base gives each a new sequential Oid and the
 * Added state.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ColibriWarningFactory : EntityFactoryBase<ColibriWarning>, IColibriWarningFactory
    {
        #region IColibriWarningFactory
        public ColibriWarning CreateColibriWarning()
        {
            return Create();
        }
        #endregion
    }
}
