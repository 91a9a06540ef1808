using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui.Commands;

/// <summary>
/// Runs an administration command (install, start, stop, ...) against a Windows service.
/// </summary>
public interface IWindowsServiceInstallationCommand : IBaseCommandAsyncWithBaseResult<WindowsServiceAdministrationParameters>
{
}
