/*
 * Memberless RamphastosView subclass; LibraryModule maps QualityControlPreviewViewModel to this
 * view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Previews;

[ExcludeFromCodeCoverage]
public class QualityControlPreviewView : RamphastosView
{
}
