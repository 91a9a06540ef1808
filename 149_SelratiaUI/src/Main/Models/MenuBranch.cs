/*
 * Top-level menu node that owns groups of entries and flattens them into one list for display.
 * Visibility and activity are not stored but read from the groups on each access. SubItems
 * rebuilds its collection on every read, putting a separator after each group that has visible
 * entries. A MenuItem reports activity changes up to its branch, whose Active setter only raises
 * the change notification.
 */
using Selratia.Framework.Collections;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Main.Models;

/// <summary>
/// Node class that represents the parent of MenuGroups and ancestor of all MenuItem leaf nodes.
/// </summary>
public class MenuBranch : MenuNode
{
    private readonly Func<string> myItemNameDelegate;
    private ICollection<MenuGroup> subGroups;
    private ImprovedObservableCollection<MenuNode> subItems;

    public MenuBranch(string itemId, Func<string> itemNameDelegate, ICollection<MenuGroup> subMenuGroups, bool isRightAligned = false, string? imageCssClass = null, string? fontAwesomeCssClass = null, bool showMosaicBlock = false, bool isIncludedInLite = false, string? iconName = null, string? toolTip = null, bool isHighlighted = false)
        : base(isRightAligned, imageCssClass, fontAwesomeCssClass, false, showMosaicBlock)
    {
        ItemId = itemId;
        myItemNameDelegate = itemNameDelegate;
        SubGroups = subMenuGroups;
        IsIncludedInLite = isIncludedInLite;
        IconName = iconName;
        ToolTip = toolTip;
        IsHighlighted = isHighlighted;
    }

    public override string ItemId { get; }

    /// <summary>
    /// Whether the branch belongs to the lite edition's menu.
    /// </summary>
    public bool IsIncludedInLite { get; }

    /// <summary>
    /// Icon shown for the branch in the navigation bar.
    /// </summary>
    public string? IconName { get; }

    public string? ToolTip { get; }

    /// <summary>
    /// Set for the branches drawn highlighted in the navigation bar (Help, Administration).
    /// </summary>
    public bool IsHighlighted { get; }

    protected override Func<string> ItemNameDelegate { get { return myItemNameDelegate; } }

    [RamphastosSerializeSessionOnly]
    public ICollection<MenuGroup> SubGroups
    {
        get { return subGroups; }
        private set { subGroups = value; }
    }

    [RamphastosSerializeClientOnly]
    public ImprovedObservableCollection<MenuNode> SubItems
    {
        get
        {
            // Only visible groups and their visible entries are copied, so a group with nothing
            // visible adds neither items nor a separator. Example: groups A(a1, a2), B(nothing
            // visible) and C(c1) give a1, a2, separator, c1, separator before trimming.
            var childrenList = new List<MenuNode>();
            var visibleGroups = SubGroups.Where(sg => sg.HasVisibleChildren).ToList();
            foreach (var subGroup in visibleGroups)
            {
                foreach (var subitem in subGroup.VisibleSubItems)
                {
                    childrenList.Add(subitem);
                }

                childrenList.Add(MenuSeparator.Get(visibleGroups.LastOrDefault()?.SubItems?.LastOrDefault()?.ItemName ?? "-"));
            }

            // The separator after the last group is dropped, so the example ends with c1 and the
            // list never ends with a separator.
            if (childrenList.LastOrDefault() is MenuSeparator { IsSeparator: true })
            {
                childrenList.RemoveAt(childrenList.Count - 1);
            }

            this.SetValue(ref subItems, new ImprovedObservableCollection<MenuNode>(childrenList));

            return subItems;
        }
    }

    public override bool Visible
    {
        get { return SubGroups.FirstOrDefault(i => i.HasVisibleChildren) != null; }
    }

    public override bool Active
    {
        get { return SubGroups.FirstOrDefault(i => i.HasActiveChildren) != null; }
        // The assigned value is ignored; setting only tells listeners to re-read the getter, which
        // asks the groups.
        internal set => this.OnPropertyChanged(nameof(Active));
    }
}
