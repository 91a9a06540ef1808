/*
 * Memberless RamphastosView subclass; LibraryModule maps ColorPickerViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class ColorPickerView : RamphastosView
{
}
