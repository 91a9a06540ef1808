using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui.Commands;

// used by 149_SelratiaUI
/// <summary>
/// Sets the account a Windows service runs under.
/// </summary>
public interface IWindowsServiceUserConfigurationCommand : IBaseCommandAsyncWithBaseResult<WindowsServiceUserConfigurationParameters>
{
}
