using System.ComponentModel;

namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Data source of the target widgets: the target measurements, the selected sequence, the job
/// conditions with their selection list, and the limit templates.
/// </summary>
public interface IHasTargetSequenceConditionsLimit : INotifyPropertyChanged,
    IHasTargetJobMeasurements,
    IHasSelectedJobSequenceChangedEvent,
    IHasJobConditions,
    IHasConditionNameAndOidListAndDefaultConditionOid,
    IHasIsTemplate,
    IHasJobVisibilitySettings,
    IHasLimitTemplate,
    IDisposable
{
}
