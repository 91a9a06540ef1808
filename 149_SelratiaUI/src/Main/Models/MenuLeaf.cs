/*
 * Base for leaf menu entries; IsSeparator lets consumers tell separators from clickable items
 * without type checks.
 */
namespace Selratia.Ui.Main.Models;

public abstract class MenuLeaf : MenuNode
{
    protected MenuLeaf(bool isRightAligned, string? imageCssClass, string? fontAwesomeCssClass, bool isChecked, bool showMosaicBlock)
        : base(isRightAligned, imageCssClass, fontAwesomeCssClass, isChecked, showMosaicBlock)
    {
    }

    public abstract bool IsSeparator { get; }
}
