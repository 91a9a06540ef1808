/*
 * Receives a selection change; contravariant in the selection type it accepts.
 */
namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHandleSelection<in TSelection>
    {
        void SelectionChanged(TSelection selectedItem);
    }
}
