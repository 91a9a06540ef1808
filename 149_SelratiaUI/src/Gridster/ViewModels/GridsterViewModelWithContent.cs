/*
 * Handler signature for element removal, carrying RemoveElementEventArgs to subscribers.
 */
namespace Selratia.Ui.Gridster.ViewModels
{
    public delegate void RemoveGridsterElementHandler(object sender, RemoveElementEventArgs e);

}
