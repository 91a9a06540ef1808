using System.Collections.Generic;

namespace Selratia.Licensing.Abstractions;

/// <summary>
/// Finds, loads and validates the licence of this installation and tells which permissions it grants.
/// </summary>
public interface ILicenseManager
{
    /// <summary>
    /// Returns true with the licence when a valid licence of the given type is found; false otherwise.
    /// </summary>
    bool TryGetLicense(out ISelratiaDeviceLicense license, LicenseType licType = LicenseType.All, string licenseFileName = null);

    /// <summary>
    /// The permission ids the licence grants; empty without a valid licence.
    /// </summary>
    IEnumerable<string> GetLicensePermissions();
}
