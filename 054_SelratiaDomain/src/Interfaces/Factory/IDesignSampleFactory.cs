/*
 * Declares a factory whose one method builds a Design_Sample without arguments.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IDesignSampleFactory : IEntityFactoryBase<Design_Sample>
    {
        Design_Sample CreateDesign_Sample();
    }
}
