using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Creates the extension of a job limit, empty or as a copy of another limit's extension.
    /// </summary>
    public interface IJobLimitExtensionFactory
    {
        JobLimitExtension CreateEmpty();

        JobLimitExtension Copy(JobLimitExtension jobLimitExtension);
    }
}
