/*
 * Memberless view; LibraryModule maps SubstrateAdvancedSearchViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.SpecificAdvancedSearch;

[ExcludeFromCodeCoverage]
public class SubstrateAdvancedSearchView : RamphastosView
{
}
