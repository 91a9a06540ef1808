/*
 * Memberless RamphastosView subclass; LibraryModule maps PreviewViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
public class PreviewView : RamphastosView
{
}
