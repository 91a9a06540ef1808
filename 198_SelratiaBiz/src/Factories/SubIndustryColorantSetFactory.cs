/*
 * Creates new SubIndustry_ColorantSet entities of the colorant set aggregate by delegating to the
 * inherited base Create, with no extra setup.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class SubIndustryColorantSetFactory : EntityFactoryBase<SubIndustry_ColorantSet>, ISubIndustryColorantSetFactory
    {
        public SubIndustry_ColorantSet CreateSubIndustry_ColorantSet()
        {
            return Create();
        }
    }
}
