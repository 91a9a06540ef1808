/*
 * Memberless view; LibraryModule maps LibrarySearchConfigRecipeTypeFilterViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search;

[ExcludeFromCodeCoverage]
public class LibrarySearchConfigRecipeTypeFilterView : RamphastosView
{
}
