/*
 * Memberless internal view; LibraryModule maps LibraryViewModel, the window's root, here.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
internal class LibraryView : RamphastosView
{
}
