/*
 * Context-menu command typed on EditGroupAccessCommand.GroupAccessCommandParameters; adds no
 * members.
 */
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public interface IEditGroupAccessCommand : IContextMenuCommand<EditGroupAccessCommand.GroupAccessCommandParameters>
{
}
