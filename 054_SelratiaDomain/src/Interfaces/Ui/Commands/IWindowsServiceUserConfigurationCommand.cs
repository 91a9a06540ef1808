using Selratia.Domain.Commands;

namespace Selratia.Domain.Interfaces.Ui.Commands;

/// <summary>
/// Sets the account a Windows service runs under.
/// </summary>
public interface IWindowsServiceUserConfigurationCommand : IBaseCommandAsyncWithBaseResult<WindowsServiceUserConfigurationParameters>
{
}
