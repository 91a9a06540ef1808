/*
 * Creates DependentStandard entities, either empty or filled from an existing Standard.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate;

public class DependentStandardFactory : EntityFactoryBase<DependentStandard>, IDependentStandardFactory
{
    private readonly StandardFactory standardFactory;

    public DependentStandardFactory(IStandardFactory standardFactory)
    {
        // The injected interface is cast with "as" to the concrete StandardFactory, whose Copy is
        // what Create(Standard) calls.
        this.standardFactory = standardFactory as StandardFactory;
    }
    
    public DependentStandard Create(Standard standard)
    {
        // A new entity is created first, then the standard's data is copied onto it.
        var result = Create();
        standardFactory.Copy(result, standard);

        return result;
    }
    
    public DependentStandard CreateDependentStandard() => Create();
}
