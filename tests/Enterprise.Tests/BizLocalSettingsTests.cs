/*
 * Sorts menu shortcuts with MenuShortcutComparer, first by number and then by label in ordinal
 * order, so upper-case "B" comes before lower-case "a".
 */
using Selratia.Biz.LocalSettings;
using Selratia.Domain.WinForms.Interfaces;
using Xunit;

public class BizLocalSettingsTests
{
    [Fact]
    public void QuickMenuShortcutsSortByNumberThenOrdinalLabel()
    {
        var shortcuts = new List<IMenuShortcut>
        {
            new MenuShortcut(2, "", true, "a", 0, 0, "", ""),
            new MenuShortcut(1, "", true, "z", 0, 0, "", ""),
            new MenuShortcut(2, "", true, "B", 0, 0, "", ""),
        };

        shortcuts.Sort(new MenuShortcutComparer());

        Assert.Equal(new[] { "z", "B", "a" }, shortcuts.Select(s => s.Label));
    }
}
