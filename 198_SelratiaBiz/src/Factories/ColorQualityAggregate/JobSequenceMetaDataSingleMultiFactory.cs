/*
 * Creates a blank JobSequenceMetaDataSingleMulti entity through the base factory's Create, with
 * nothing set on it.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobSequenceMetaDataSingleMultiFactory : EntityFactoryBase<JobSequenceMetaDataSingleMulti>,
    IJobSequenceMetaDataSingleMultiFactory
{
    public JobSequenceMetaDataSingleMulti CreateMetaData()
    {
        return Create();
    }
}
