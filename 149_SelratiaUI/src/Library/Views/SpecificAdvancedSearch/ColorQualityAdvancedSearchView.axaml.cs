/*
 * Memberless view; LibraryModule maps ColorQualityAdvancedSearchViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.SpecificAdvancedSearch;

[ExcludeFromCodeCoverage]
public class ColorQualityAdvancedSearchView : RamphastosView
{
}
