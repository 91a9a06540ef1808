/*
 * Common base for every menu node, holding display flags and CSS classes fixed at construction and
 * leaving id, name source and visibility to subclasses.
 */
using ObriLin.Core.Node;

namespace Selratia.Ui.Main.Models;

/// <summary>
/// Base class representing all menu nodes including MenuItem, MenuSeparator, MenuBranch
/// </summary>
public abstract class MenuNode : RamphastosObject
{
    protected MenuNode(bool isRightAligned, string? imageCssClass, string? fontAwesomeCssClass, bool isChecked, bool showMosaicBlock)
    {
        IsRightAligned = isRightAligned;
        ImageCssClass = imageCssClass;
        FontAwesomeCssClass = fontAwesomeCssClass;
        IsChecked = isChecked;
        ShowMosaicBlock = showMosaicBlock;
    }

    public string ItemName
    {
        // The delegate runs on each read, so the name follows changes in its source, such as a
        // command's DisplayName.
        get { return ItemNameDelegate.Invoke(); }
    }

    public bool IsRightAligned { get; }

    public virtual bool IsChecked { get; }

    public string? ImageCssClass { get; }

    public string? FontAwesomeCssClass { get; }

    public bool ShowMosaicBlock { get; }
    
    public abstract string ItemId { get; }

    protected abstract Func<string> ItemNameDelegate { get; }

    public virtual bool Active { get; internal set; }

    /// <summary>
    /// Disabled is the inverse of Visible unless a subclass overrides it.
    /// </summary>
    public virtual bool Disabled { get { return !Visible; } }

    public abstract bool Visible { get; }
}
