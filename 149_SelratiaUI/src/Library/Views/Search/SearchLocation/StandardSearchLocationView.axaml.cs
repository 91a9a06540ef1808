/*
 * Memberless view; LibraryModule maps StandardSearchLocationViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search.SearchLocation;

[ExcludeFromCodeCoverage]
public class StandardSearchLocationView : RamphastosView
{
}
