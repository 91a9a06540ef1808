/*
 * Memberless view; LibraryModule maps LibrarySearchConfigNameFilterViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class LibrarySearchConfigNameFilterView : RamphastosView
{
}
