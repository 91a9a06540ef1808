using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds the grade templates of a limit template: one named, coloured grade, or the standard
    /// passed / borderline / failed set.
    /// </summary>
    public interface IJobLimitValueTemplateFactory : IEntityFactoryBase<JobLimitValueTemplate>
    {
        JobLimitValueTemplate Create(string name, string color, int index);

        JobLimitValueTemplate[] CreatePassedBorderlineFailed();
    }
}
