/*
 * Supplies a new SubIndustry_ColorantSet entity through a parameterless method.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISubIndustryColorantSetFactory : IEntityFactoryBase<SubIndustry_ColorantSet>
{
    SubIndustry_ColorantSet CreateSubIndustry_ColorantSet();
}
