/*
 * Event delegate carrying ListEntryClickedEventArgs together with its sender.
 */
namespace Selratia.Ui.ToDoList.ViewModels
{
    public delegate void ListEntryClickedEventHandler(object sender, ListEntryClickedEventArgs e);
}
