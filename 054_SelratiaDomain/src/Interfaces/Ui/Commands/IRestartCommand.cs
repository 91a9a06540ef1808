using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui.Commands;

// used by 149_SelratiaUI
/// <summary>
/// Restarts the application; it takes no parameters.
/// </summary>
public interface IRestartCommand : IBaseCommandAsync
{
}
