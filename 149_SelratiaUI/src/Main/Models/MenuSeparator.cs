/*
 * Divider entry between menu groups, created only through Get; it is always visible and active and
 * has an empty name.
 */
using Selratia.Framework.Architecture;

namespace Selratia.Ui.Main.Models;

public class MenuSeparator : MenuLeaf
{
    private MenuSeparator(string navigationId, bool isRightAligned, string? imageCssClass, string? fontAwesomeCssClass)
        : base(isRightAligned, imageCssClass, fontAwesomeCssClass, false, false)
    {
        Check.ArgumentNullCheck(navigationId, nameof(navigationId));
        // Example: Get("Help") gives the ItemId "Separator-Help".
        ItemId = $"Separator-{navigationId}";
    }

    protected override Func<string> ItemNameDelegate { get { return () => string.Empty; } }

    public override string ItemId { get; }

    public override bool Visible => true;

    public override bool Active => true;

    public override bool IsSeparator => true;

    internal static MenuSeparator Get(string id)
    {
        // Get passes empty CSS classes and no right alignment.
        return new MenuSeparator(id, false, string.Empty, string.Empty);
    }
}
