/*
 * Declares how the ExpertSystemParameters blob is built: empty, from an existing instance, or
 * assembled from read-only collections of parameters, applications and Flags together with an
 * Exposed value.
 */
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IExpertSystemParametersFactory : IEntityFactoryBase<ExpertSystemParameters>
    {
        ExpertSystemParameters CreateEmpty();
        ExpertSystemParameters Create(ExpertSystemParameters expertSystemParameters);
        ExpertSystemParameters Create(IReadOnlyCollection<ExpertSystemParameter> expertSystemParameters,
                                      IReadOnlyCollection<ExpertApplication> expertApplications,
                                      IReadOnlyCollection<Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.Flags> flagsList,
                                      Exposed exposed);
    }
}
