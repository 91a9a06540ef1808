/*
 * Declares a factory building an Industry_SubIndustry of the colorant-set aggregate without
 * arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIndustrySubIndustryFactory : IEntityFactoryBase<Industry_SubIndustry>
    {
        Industry_SubIndustry CreateIndustry_SubIndustry();
    }
}
