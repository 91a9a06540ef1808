/*
 * Handler signature for entry removals, using the shared changed-entry argument type.
 */
namespace Selratia.Ui.EditableMenu.ViewModels
{
    public delegate void EditableMenuEntryRemovedEventHandler(object sender, EditableMenuEntryChangedEventArgs e);
}
