/*
 * Memberless RamphastosView subclass; all of its behavior comes from the base.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
public class OpenFileView : RamphastosView
{
}
