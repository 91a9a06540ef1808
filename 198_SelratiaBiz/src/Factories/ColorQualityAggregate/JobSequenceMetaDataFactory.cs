/*
 * Wraps an existing abstract metadata object in a new JobSequenceMetaData entity, rejecting a null
 * argument before creating anything.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobSequenceMetaDataFactory : EntityFactoryBase<JobSequenceMetaData>, IJobSequenceMetaDataFactory
{
    public JobSequenceMetaData Create(AbstractJobSequenceMetaData abstractJobSequenceMetaData)
    {
        NullCheck(abstractJobSequenceMetaData, nameof(abstractJobSequenceMetaData));

        JobSequenceMetaData jobSequenceMetaData = Create();
        // The given object is assigned as is, so the new entity and the caller point to the same
        // metadata instance.
        jobSequenceMetaData.MetaData = abstractJobSequenceMetaData;
        return jobSequenceMetaData;
    }
}
