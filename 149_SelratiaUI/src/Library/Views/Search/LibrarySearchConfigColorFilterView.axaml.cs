/*
 * Memberless view; LibraryModule maps LibrarySearchConfigColorFilterViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class LibrarySearchConfigColorFilterView : RamphastosView
{
}
