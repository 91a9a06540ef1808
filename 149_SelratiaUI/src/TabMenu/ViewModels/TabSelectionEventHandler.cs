/*
 * Three event delegates for adding a submenu, removing one and selecting a tab, all sharing
 * TabMenuChangedEventArgs.
 */
namespace Selratia.Ui.TabMenu.ViewModels
{
    public delegate void AddSubMenuEventHandler(object sender, TabMenuChangedEventArgs e);

    public delegate void RemoveSubMenuEventHandler(object sender, TabMenuChangedEventArgs e);

    public delegate void TabSelectionEventHandler(object sender, TabMenuChangedEventArgs e);
}
