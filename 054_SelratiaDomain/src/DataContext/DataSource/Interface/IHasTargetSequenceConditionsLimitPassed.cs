namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Target widget data source that also gives the passed index from the job settings.
/// </summary>
public interface IHasTargetSequenceConditionsLimitPassed : IHasTargetSequenceConditionsLimit, IHasSettingsPassedIndex
{
}
