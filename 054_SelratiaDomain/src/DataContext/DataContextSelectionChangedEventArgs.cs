/*
 * Defines the delegate and argument type for selection-change events, carrying the raising context
 * as Sender and the newly selected element.
 */
namespace Selratia.Domain.DataContext;

public sealed class ContextSelectionChanged<TSelection>
{
    public delegate void SelectionChangedEventHandler(DataContextSelectionChangedEventArgs<TSelection> args);
}

public class DataContextSelectionChangedEventArgs<T> : EventArgs
{
    public DataContextSelectionChangedEventArgs(object sender, T selectedElement)
    {
        Sender = sender;
        SelectedElement = selectedElement;
    }

    public object Sender { get; private set; }
    public T SelectedElement { get; private set; }
}
