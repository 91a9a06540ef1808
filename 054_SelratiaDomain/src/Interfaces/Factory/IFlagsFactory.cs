/*
 * Declares how expert-system Flags entities are built: from an existing one, as a List from a
 * read-only collection, or from a single switchedOn bool; every signature spells out the full
 * namespace of Flags.
 */
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IFlagsFactory : IEntityFactoryBase<Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.Flags>
    {
        Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.Flags Create(Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.Flags flags);
        List<Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.Flags> Create(IReadOnlyCollection<Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.Flags> flagsList);
        Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.Flags Create(bool switchedOn);
    }
}
