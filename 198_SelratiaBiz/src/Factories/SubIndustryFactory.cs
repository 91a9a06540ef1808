/*
 * Creates new SubIndustry entities of the colorant set aggregate by delegating to the inherited
 * base Create.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class SubIndustryFactory : EntityFactoryBase<SubIndustry>,ISubIndustryFactory
    {
        public SubIndustry CreateSubIndustry()
        {
            return Create();
        }
    }
}
