/*
 * Memberless view; LibraryModule maps RecipeSearchLocationViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search.SearchLocation;

[ExcludeFromCodeCoverage]
public class RecipeSearchLocationView : RamphastosView
{
}
