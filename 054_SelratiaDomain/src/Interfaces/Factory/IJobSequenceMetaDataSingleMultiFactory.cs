/*
 * Declares a parameterless CreateMetaData for JobSequenceMetaDataSingleMulti, besides the base
 * entity factory members.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSequenceMetaDataSingleMultiFactory : IEntityFactoryBase<JobSequenceMetaDataSingleMulti>
    {
        JobSequenceMetaDataSingleMulti CreateMetaData();
    }
}
