using Selratia.Domain.WinForms.Interfaces;

namespace Selratia.Biz.LocalSettings;

/// <summary>
///   Class to sort the quick shortcuts by their number.
/// </summary>
public class MenuShortcutComparer : IComparer<IMenuShortcut>
{
  /// <summary>
  /// Throws NullReferenceException if either argument is null. The null-forgiving operator only
  /// silences the warning.
  /// </summary>
  int IComparer<IMenuShortcut>.Compare(IMenuShortcut? x, IMenuShortcut? y)
  {
    // Orders by Number first. Equal numbers fall back to an ordinal, case-sensitive comparison of
    // Label, so "B" sorts before "a".
    return x!.Number == y!.Number ? string.Compare(x.Label, y.Label, StringComparison.Ordinal) : x.Number.CompareTo(y.Number);
  }
}
