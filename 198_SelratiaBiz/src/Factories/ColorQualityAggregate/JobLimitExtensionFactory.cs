/*
 * Supplies JobLimitExtension entities; both members return a new entity obtained from
 * EntityFactoryBase.Create through CreateEmpty.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    public class JobLimitExtensionFactory : IJobLimitExtensionFactory
    {
        public JobLimitExtension CreateEmpty()
        {
            return EntityFactoryBase.Create<JobLimitExtension>();
        }

        public JobLimitExtension Copy(JobLimitExtension jobLimitExtension)
        {
            return CreateEmpty();
        }
    }
}
