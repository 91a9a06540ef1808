/*
 * Declares a factory whose one method builds a Design_Result without arguments.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IDesignResultFactory : IEntityFactoryBase<Design_Result>
    {
        Design_Result CreateDesign_Result();
    }
}
