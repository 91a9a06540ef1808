/*
 * Supplies a new SequentialGroup entity through a parameterless method.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISequentialGroupFactory : IEntityFactoryBase<SequentialGroup>
{
    SequentialGroup CreateSequentialGroup();
}
