/*
 * Declares building a JobSequenceMetaData from an AbstractJobSequenceMetaData, on top of the base
 * factory members.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSequenceMetaDataFactory : IEntityFactoryBase<JobSequenceMetaDataPrint>
    {
        JobSequenceMetaData Create(AbstractJobSequenceMetaData abstractJobSequenceMetaData);
    }
}
