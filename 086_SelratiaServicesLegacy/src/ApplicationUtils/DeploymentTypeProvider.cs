/*
 * Reports how the app was deployed: network deployment counts as ClickOnce, anything else as
 * Windows-installed, never unknown.
 */
using Selratia.Domain.ColibriApp;
using Selratia.Licensing.Abstractions;

namespace Selratia.Services.Legacy.ApplicationUtils;

public class DeploymentTypeProvider : IDeploymentTypeProvider
{
    public bool IsUnknown { get { return false; } }
    public bool IsWindowsInstalled { get { return !IsClickOnce; } }
    public bool IsClickOnce { get { return ColibriApplication.IsNetworkDeployed; } }
}
