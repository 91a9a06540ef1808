/*
 * Creates blank Industry_SubIndustry entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class IndustrySubIndustryFactory : EntityFactoryBase<Industry_SubIndustry>, IIndustrySubIndustryFactory
    {
        #region IIndustrySubIndustryFactory

        public Industry_SubIndustry CreateIndustry_SubIndustry()
        {
            return Create();
        }

        #endregion
    }
}
