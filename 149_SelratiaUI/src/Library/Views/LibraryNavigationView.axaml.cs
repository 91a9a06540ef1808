/*
 * Memberless RamphastosView subclass; LibraryModule maps LibraryNavigationViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
public class LibraryNavigationView : RamphastosView
{
}
