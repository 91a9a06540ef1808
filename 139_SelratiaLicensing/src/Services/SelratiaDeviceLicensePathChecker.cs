/*
 * Tells whether a device license matches the current installation by comparing its stored
 * LicensePath with the ApplicationPath that a new LicensingPaths computes from the given
 * providers.
 */
using Selratia.Licensing.Abstractions;

namespace Selratia.Licensing.Services;

public class SelratiaDeviceLicensePathChecker : ISelratiaDeviceLicensePathChecker
{
    public bool AreClickOnceApplicationAndLicensePathsTheSame(ISelratiaDeviceLicense deviceLicense, IColibriVersionProvider versionProvider, IDeploymentTypeProvider deploymentTypeProvider, ISessionTypeProvider sessionTypeProvider)
    {
        var currentLicensingPaths = new LicensingPaths(versionProvider, deploymentTypeProvider, sessionTypeProvider, true);
        // String == is ordinal and case-sensitive, so paths that differ only in letter case or a
        // trailing separator count as different.
        var isLicensePathTheSame = deviceLicense.LicensePath == currentLicensingPaths.ApplicationPath;
        return isLicensePathTheSame;
    }
}
