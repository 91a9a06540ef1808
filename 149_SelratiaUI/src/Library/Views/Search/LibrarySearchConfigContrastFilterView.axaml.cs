/*
 * Memberless view; LibraryModule maps LibrarySearchConfigContrastFilterViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class LibrarySearchConfigContrastFilterView : RamphastosView
{
}
