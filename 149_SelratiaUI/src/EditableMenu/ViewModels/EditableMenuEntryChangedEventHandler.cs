/*
 * Handler signature for entry changes; it has the same shape as the added and removed handlers.
 */
namespace Selratia.Ui.EditableMenu.ViewModels
{
    public delegate void EditableMenuEntryChangedEventHandler(object sender, EditableMenuEntryChangedEventArgs e);
}
