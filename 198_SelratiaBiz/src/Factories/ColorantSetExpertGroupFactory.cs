/*
 * Creates blank ColorantSet_ExpertGroup entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ColorantSetExpertGroupFactory : EntityFactoryBase<ColorantSet_ExpertGroup>, IColorantSetExpertGroupFactory
    {
        #region IFactories

        public ColorantSet_ExpertGroup CreateColorantSet_ExpertGroup()
        {
            return Create();
        }

        #endregion
    }
}
