/*
 * Memberless internal view; LibraryModule maps ColorMatchTemplatePreviewViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Previews;

[ExcludeFromCodeCoverage]
internal class ColorMatchTemplatePreviewView : RamphastosView
{
}
