/*
 * Memberless RamphastosView subclass; LibraryModule maps ColorantSetsPreviewViewModel to this
 * view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Previews;

[ExcludeFromCodeCoverage]
public class ColorantSetsPreviewView : RamphastosView
{
}
