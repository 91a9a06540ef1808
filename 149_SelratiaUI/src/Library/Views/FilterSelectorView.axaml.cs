/*
 * Memberless RamphastosView subclass; LibraryModule maps FilterSelectorViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
public class FilterSelectorView : RamphastosView
{
}
