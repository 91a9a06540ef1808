/*
 * Declares a parameterless CreateMetaData for JobSequenceMetaDataIndustrial, besides the base
 * entity factory members.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSequenceMetaDataIndustrialFactory : IEntityFactoryBase<JobSequenceMetaDataIndustrial>
    {
        JobSequenceMetaDataIndustrial CreateMetaData();
    }
}
