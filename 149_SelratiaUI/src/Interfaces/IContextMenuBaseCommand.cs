using Selratia.Domain.Commands;

namespace Selratia.Ui.Interfaces;

/// <summary>
/// What every context menu command shares, whatever its parameter type: identity, display name and enablement.
/// </summary>
public interface IContextMenuBaseCommand : ICommand
{
}
