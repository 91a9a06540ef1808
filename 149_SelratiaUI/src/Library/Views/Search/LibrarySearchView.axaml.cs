/*
 * Memberless internal view; LibraryModule maps LibrarySearchViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
internal class LibrarySearchView : RamphastosView
{
}
