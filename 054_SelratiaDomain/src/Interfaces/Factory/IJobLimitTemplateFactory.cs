using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds a limit template from its grade templates, kept sorted by their index; the indices
    /// must all differ.
    /// </summary>
    public interface IJobLimitTemplateFactory : IEntityFactoryBase<JobLimitTemplate>
    {
        JobLimitTemplate Create(params JobLimitValueTemplate[] jobLimitValueTemplates);
    }
}
