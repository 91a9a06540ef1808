/*
 * Declares a factory building a Leftover from an ink leftover Guid, an amount and a location
 * string.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombiParamLeftoverFactory : IEntityFactoryBase<Leftover>
    {
        Leftover Create(Guid inkLeftoverOid, double amount, string location);
    }
}
