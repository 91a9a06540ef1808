/*
 * Memberless RamphastosView subclass; LibraryModule maps MultiPreviewViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Previews;

[ExcludeFromCodeCoverage]
public class MultiPreviewView : RamphastosView
{
}
