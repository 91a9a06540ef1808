/*
 * Memberless view; LibraryModule maps LibrarySearchMaxResultsViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class LibrarySearchMaxResultsView : RamphastosView
{
}
