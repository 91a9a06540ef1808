/*
 * Memberless view; LibraryModule maps ColorQualityCustomPropertiesFilterViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Search.CustomPropertiesFilters;

[ExcludeFromCodeCoverage]
public class ColorQualityCustomPropertiesFilterView : RamphastosView
{
}
