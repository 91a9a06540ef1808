/*
 * Memberless internal view; LibraryModule maps PreviewModalViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
internal class PreviewModalView : RamphastosView
{
}
