using Selratia.Permissions;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

/// <summary>
/// Represents an interface that is used to create Colibri permissions for the spectrometer.
/// </summary>
public interface ISpectrometerColibriPermissionValidator
{
    #region Methods

    /// <summary>
    /// Determines whether specified permission is included in the Colibri permission list.
    /// </summary>
    /// <param name="permission">The permission.</param>
    /// <returns><c>true</c> if the specified permission set has the permission; otherwise, <c>false</c>.</returns>
    bool HasColibriPermission(Permission permission);

    #endregion
}
