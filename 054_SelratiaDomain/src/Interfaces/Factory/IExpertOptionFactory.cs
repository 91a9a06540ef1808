/*
 * Declares how an ExpertOption is built: Copy from a read-only option, from name, info and
 * ExpertKey list, or without arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertOptionFactory : IEntityFactoryBase<ExpertOption>
    {
        ExpertOption Copy(IReadOnlyExpertOption expertGroup);
        ExpertOption Create(string name, string info, List<ExpertKey> expertKeys);
        ExpertOption CreateExpertOption();
    }
}
