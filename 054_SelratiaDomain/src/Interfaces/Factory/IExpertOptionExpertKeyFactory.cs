/*
 * Declares a factory building an ExpertOption_ExpertKey without arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertOptionExpertKeyFactory : IEntityFactoryBase<ExpertOption_ExpertKey>
    {
        ExpertOption_ExpertKey CreateExpertOption_ExpertKey();
    }
}
