/*
 * Memberless RamphastosView subclass; LibraryModule maps ColorQualityPreviewViewModel to this
 * view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Previews;

[ExcludeFromCodeCoverage]
public class ColorQualityPreviewView : RamphastosView
{
}
