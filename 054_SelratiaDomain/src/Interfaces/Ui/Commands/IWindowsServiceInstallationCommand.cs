using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui.Commands;

// used by 149_SelratiaUI
/// <summary>
/// Runs an administration command (install, start, stop, ...) against a Windows service.
/// </summary>
public interface IWindowsServiceInstallationCommand : IBaseCommandAsyncWithBaseResult<WindowsServiceAdministrationParameters>
{
}
