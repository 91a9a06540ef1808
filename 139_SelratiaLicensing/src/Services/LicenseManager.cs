/*
 * Keeps the result of the first validation done by LicenseLoader and serves it to later calls,
 * including the permission lookup.
 */
using System.Collections.Generic;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Entities;
using Selratia.Licensing.Logging;
using Microsoft.Extensions.Logging;

namespace Selratia.Licensing.Services;

public class LicenseManager : ILicenseManager
{
    private readonly ILogger log;
    /// <summary>
    /// Set by the first TryGetLicense call; while it is set, no new validation runs.
    /// </summary>
    private ISelratiaDeviceLicense selratiaDeviceLicense;
    private readonly LicenseLoader licenseLoader;

    public LicenseManager(IColibriVersionProvider versionProvider,
        IDeploymentTypeProvider deploymentTypeProvider,
        ISessionTypeProvider sessionTypeProvider,
        IColibriLicensingHttpClient client
    )
    {
        log = LicensingLogging.CreateLogger<LicenseManager>();
        licenseLoader = new LicenseLoader(versionProvider, deploymentTypeProvider, sessionTypeProvider, client);
    }

    public bool TryGetLicense(out ISelratiaDeviceLicense license, LicenseType licType = LicenseType.All, 
        string licenseFileName = null)
    {
        if (selratiaDeviceLicense == null)
        {
            // Validation runs only while nothing is stored. After that, the licType and
            // licenseFileName given to later calls are ignored.
            selratiaDeviceLicense = licenseLoader.LoadAndValidate(licType, licenseFileName);
            if (selratiaDeviceLicense.LicenseStatus != LicenseStatus.Ok)
            {
                license = null;
                log.LogInformation("No License found nor could be added! LicenseStatus: {LicenseStatus}",
                    selratiaDeviceLicense.LicenseStatus);
                return false;
            }
        }
        license = selratiaDeviceLicense;
        return true;
    }

    public IEnumerable<string> GetLicensePermissions()
    {
        // Goes through TryGetLicense, so the first permission request may trigger validation; an
        // empty set is returned when no license is obtained.
        return TryGetLicense(out var licenseWrapper)
            ? licenseWrapper.GetLicensePermissions()
            : new HashSet<string>();
    }
}
