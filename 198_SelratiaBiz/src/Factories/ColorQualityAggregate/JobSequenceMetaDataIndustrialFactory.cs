/*
 * Creates a blank JobSequenceMetaDataIndustrial entity through the base factory's Create, with
 * nothing set on it.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobSequenceMetaDataIndustrialFactory : EntityFactoryBase<JobSequenceMetaDataIndustrial>,
    IJobSequenceMetaDataIndustrialFactory
{
    public JobSequenceMetaDataIndustrial CreateMetaData()
    {
        return Create();
    }
}
