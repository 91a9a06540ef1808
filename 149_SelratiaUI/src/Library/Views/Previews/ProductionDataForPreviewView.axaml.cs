/*
 * Memberless RamphastosView subclass; LibraryModule maps ProductionDataForPreviewViewModel to this
 * view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Previews;

[ExcludeFromCodeCoverage]
public class ProductionDataForPreviewView : RamphastosView
{
}
