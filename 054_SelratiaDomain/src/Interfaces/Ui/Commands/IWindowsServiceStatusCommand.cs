using Selratia.Domain.Commands;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Ui.Commands;

/// <summary>
/// Queries the status of a Windows service.
/// </summary>
public interface IWindowsServiceStatusCommand : IBaseCommandAsync<WindowsServiceStatusCommandParameters, WindowsServiceStatus>
{
}
