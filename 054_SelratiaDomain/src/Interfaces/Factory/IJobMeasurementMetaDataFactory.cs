/*
 * Adds, to the base entity factory, conversion from the abstract meta-data type to
 * JobMeasurementMetaData.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IJobMeasurementMetaDataFactory: IEntityFactoryBase<JobMeasurementMetaData>
{
    JobMeasurementMetaData Create(AbstractJobMeasurementMetaData abstractJobMeasurementMetaData);
}
