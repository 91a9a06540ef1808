using System.ComponentModel;

namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Data source of the traffic light: the limit templates and the passed indices of the whole job
/// and of the last sequence, refreshed when the selected sequence changes.
/// </summary>
public interface ITrafficLightDataContext : INotifyPropertyChanged,
    IHasSelectedJobSequenceChangedEvent,
    IHasLimitTemplate,
    IHasIndexOfWholeJob,
    IHasLastSequenceIndex,
    IDisposable
{
}
