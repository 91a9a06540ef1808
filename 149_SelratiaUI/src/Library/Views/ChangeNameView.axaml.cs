/*
 * Memberless RamphastosView subclass; LibraryModule maps ChangeNameViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views;

[ExcludeFromCodeCoverage]
public class ChangeNameView : RamphastosView
{
}
