/*
 * Holds one group of menu nodes and, by scanning them on each call, reports which are visible and
 * whether any is visible or active; MenuBranch builds its list from these answers.
 */
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Main.Models;

public class MenuGroup : NotifyingObject
{
    public MenuGroup(ICollection<MenuNode> subMenuItems)
    {
        SubItems = subMenuItems;
    }

    [RamphastosSerializeSessionOnly]
    public ICollection<MenuNode> SubItems
    {
        get { return subItems; }
        private set { this.SetValue(ref subItems, value); }
    }

    private ICollection<MenuNode> subItems;

    [RamphastosSerializeClientOnly]
    public IList<MenuNode> VisibleSubItems
    {
        // Returns a new list on each read, so changes to it do not reach SubItems.
        get { return SubItems.Where(si => si.Visible).ToList(); }
    }

    public bool HasVisibleChildren
    {
        get { return SubItems.FirstOrDefault(i => i.Visible) != null; }
    }

    public bool HasActiveChildren
    {
        get { return SubItems.FirstOrDefault(i => i.Active) != null; }
    }
}
