/*
 * Wraps an existing AbstractJobMeasurementMetaData, after a null check, in a new
 * JobMeasurementMetaData by assigning it to MetaData.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobMeasurementMetaDataFactory :
    EntityFactoryBase<JobMeasurementMetaData>, IJobMeasurementMetaDataFactory
{
    public JobMeasurementMetaData Create(AbstractJobMeasurementMetaData abstractJobMeasurementMetaData)
    {
        NullCheck(abstractJobMeasurementMetaData, nameof(abstractJobMeasurementMetaData));
        var jobMeasurementMetaData = Create();
        jobMeasurementMetaData.MetaData = abstractJobMeasurementMetaData;
        return jobMeasurementMetaData;
    }
}
