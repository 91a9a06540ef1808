/*
 * Exposes two read-only commands, a void command for updating and one for executing.
 */
using ObriLin.Core.Commands;

namespace Selratia.Ui.Interfaces;

public interface IHasContextMenu
{
    RamphastosVoidCommand UpdateContextMenuCommand { get; }
    RamphastosCommand ExecuteContextMenuCommand { get; }
}
