/*
 * Memberless view; LibraryModule maps SpecificAdvancedSearchBaseViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.SpecificAdvancedSearch;

[ExcludeFromCodeCoverage]
public class SpecificAdvancedSearchBaseView : RamphastosView
{
}
