/*
 * Web-host license manager: license lookups always fail, while every permission from
 * Permission.GetAllPermissions is reported as licensed.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Permissions;
using Selratia.Licensing.Abstractions;

namespace Selratia.Licensing.Web.Services;

public class LicenseManagerWeb : ILicenseManager
{
    /// <summary>
    /// Holds permission Oids as strings; duplicate Oids collapse, and it is filled once at
    /// construction.
    /// </summary>
    private readonly HashSet<string> allPermissions = new HashSet<string>();

    public LicenseManagerWeb()
    {
        // In the web context no license is available; treat all known
        // permissions as licensed.
        allPermissions.UnionWith(Permission.GetAllPermissions().Select(p => p.Oid.ToString()));
    }

    /// <summary>
    /// Ignores both parameters; always yields a null license and false.
    /// </summary>
    public bool TryGetLicense(out ISelratiaDeviceLicense license, LicenseType licType = LicenseType.All, string licenseFileName = null)
    {
        license = null;
        return false;
    }

    public IEnumerable<string> GetLicensePermissions()
    {
        // Returns the set itself, not a copy.
        return allPermissions;
    }
}
