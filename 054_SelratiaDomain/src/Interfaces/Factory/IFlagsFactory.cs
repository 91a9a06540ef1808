using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds expert-system flags; the full type name tells these Flags apart from others.
    /// </summary>
    public interface IFlagsFactory : IEntityFactoryBase<ElveTro.JobAggregate.ExpertSystemParametersBlob.Flags>
    {
        ElveTro.JobAggregate.ExpertSystemParametersBlob.Flags Create(ElveTro.JobAggregate.ExpertSystemParametersBlob.Flags flags);
        List<ElveTro.JobAggregate.ExpertSystemParametersBlob.Flags> Create(IReadOnlyCollection<ElveTro.JobAggregate.ExpertSystemParametersBlob.Flags> flagsList);
        /// <summary>
        /// Builds a new flag set either switched on or off.
        /// </summary>
        ElveTro.JobAggregate.ExpertSystemParametersBlob.Flags Create(bool switchedOn);
    }
}
