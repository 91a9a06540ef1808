using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui.Commands;

/// <summary>
/// Restarts the application; it takes no parameters.
/// </summary>
public interface IRestartCommand : IBaseCommandAsync
{
}
