using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// Marker interface so that we know the datasource for a widget used to determine the index of the last sequence.
    /// </summary>
    public interface IHasLastSequenceIndex : INotifyPropertyChanged
    {
        /// <summary>
        /// Null when no sequence has been evaluated yet.
        /// </summary>
        int? LastSequenceEvaluationIndex { get; }
    }
}
