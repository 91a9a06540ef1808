/*
 * Declares a factory whose one method builds a Design without arguments.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IDesignFactory : IEntityFactoryBase<Design>
    {
        Design CreateDesign();
    }
}
