/*
 * Memberless internal view; LibraryModule maps LibraryFolderNavigationViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
internal class LibraryFolderNavigationView : RamphastosView
{
}
