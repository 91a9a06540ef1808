/*
 * Memberless view; LibraryModule maps LibrarySearchConfigWhatViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class LibrarySearchConfigWhatView : RamphastosView
{
}
