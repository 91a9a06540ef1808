/*
 * Supplies a new SubIndustry entity through a parameterless method.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISubIndustryFactory : IEntityFactoryBase<SubIndustry>
{
    SubIndustry CreateSubIndustry();
}
