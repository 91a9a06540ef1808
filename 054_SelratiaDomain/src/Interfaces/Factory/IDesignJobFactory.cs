/*
 * Declares a factory whose one method builds a Design_Job without arguments.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IDesignJobFactory : IEntityFactoryBase<Design_Job>
    {
        Design_Job CreateDesign_Job();
    }
}
