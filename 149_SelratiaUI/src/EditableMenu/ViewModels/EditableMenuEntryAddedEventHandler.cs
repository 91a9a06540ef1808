/*
 * Handler signature for entry additions, taking sender and EditableMenuEntryChangedEventArgs.
 */
namespace Selratia.Ui.EditableMenu.ViewModels
{
    public delegate void EditableMenuEntryAddedEventHandler(object sender, EditableMenuEntryChangedEventArgs e);
}
