/*
 * Publishes SelectedSequenceChanged so subscribers can react when the selected job sequence
 * changes.
 */
using Selratia.Domain.Events;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasSelectedJobSequenceChangedEvent
    {
        event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;
    }
}
