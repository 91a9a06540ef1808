/*
 * Declares a factory building an ExpertGroup_ExpertOption of the colorant-set aggregate without
 * arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertGroupExpertOptionFactory : IEntityFactoryBase<ExpertGroup_ExpertOption>
    {
        ExpertGroup_ExpertOption CreateExpertGroup_ExpertOption();
    }
}
