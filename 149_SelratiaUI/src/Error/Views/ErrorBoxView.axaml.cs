/*
 * Internal code-behind with no members, registered by ErrorModule as ErrorBoxViewModel's view.
 */
using ObriLin.Core;

namespace Selratia.Ui.Error.Views;

internal class ErrorBoxView : RamphastosView
{
}
