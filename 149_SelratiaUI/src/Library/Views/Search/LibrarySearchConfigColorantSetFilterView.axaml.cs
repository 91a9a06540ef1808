/*
 * Memberless view; LibraryModule maps LibrarySearchConfigColorantSetFilterViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class LibrarySearchConfigColorantSetFilterView : RamphastosView
{
}
