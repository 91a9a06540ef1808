/*
 * Declares how an ExpertGroup is built: Copy from an IReadOnlyExpertGroup, from name, info and
 * ExpertOption list, or without arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertGroupFactory : IEntityFactoryBase<ExpertGroup>
    {
        ExpertGroup Copy(IReadOnlyExpertGroup expertGroup);
        ExpertGroup Create(string name, string info, List<ExpertOption> expertOptions);
        ExpertGroup CreateExpertGroup();
    }
}
