/*
 * Declares a factory whose one method builds an Industry without arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIndustryFactory : IEntityFactoryBase<Industry>
    {
        Industry CreateIndustry();
    }
}
