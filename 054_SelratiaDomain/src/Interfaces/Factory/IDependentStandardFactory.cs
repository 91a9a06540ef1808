/*
 * Declares how a DependentStandard is built, either from a Standard or without arguments.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IDependentStandardFactory : IEntityFactoryBase<DependentStandard>
    {
        DependentStandard Create(Standard standard);
        DependentStandard CreateDependentStandard();
    }
}
