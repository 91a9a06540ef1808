/*
 * Factory for Brand_Sample entities with a parameterless creation method.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IBrandSampleFactory : IEntityFactoryBase<Brand_Sample>
{
    Brand_Sample CreateBrand_Sample();
}
