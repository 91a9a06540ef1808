using Selratia.Permissions;

namespace Selratia.Domain.Interfaces.Services;
/// <summary>
/// Switches a license type based on the name.
/// </summary>
public interface ILicenseTypeSwitch
{
    /// <summary>
    /// Gets the name of the license type
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Returns a list of permissions based on the license type
    /// </summary>
    IReadOnlyCollection<Permission> GetPermissions();
}
