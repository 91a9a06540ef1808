/*
 * Installs a license file: it loads and validates the source, copies it to a standard file name in
 * the license folder, and records in the registry whether a test or permanent license is
 * installed. Failure is reported by returning false.
 */
using System;
using System.IO;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Logging;
using Microsoft.Extensions.Logging;

namespace Selratia.Licensing.Services;

public class LicenseInstaller
{
    private readonly IDeploymentTypeProvider deploymentTypeProvider;
    private readonly LicenseRegistryReaderWriter licenseRegistryReaderWriter;
    private readonly LicensingPaths paths;
    private readonly LicenseLoader licenseLoader;
    private readonly ILogger log;

    public LicenseInstaller(
        IColibriVersionProvider versionProvider,
        IDeploymentTypeProvider deploymentTypeProvider,
        ISessionTypeProvider sessionTypeProvider,
        IColibriLicensingHttpClient client)
    {
        this.log = LicensingLogging.CreateLogger<LicenseInstaller>();
        this.deploymentTypeProvider = deploymentTypeProvider;
        this.licenseRegistryReaderWriter = LicenseRegistryReaderWriter.Instance(versionProvider, deploymentTypeProvider);
        paths = new LicensingPaths(versionProvider, deploymentTypeProvider, sessionTypeProvider, true);
        licenseLoader = new LicenseLoader(versionProvider, deploymentTypeProvider, sessionTypeProvider, client);
    }

    /// <summary>
    /// Returns false when the file does not load with status Ok, does not validate, or a later file
    /// or registry step throws; the license folder is created before any check.
    /// </summary>
    public bool TryInstallLicense(string source, LicenseType licType)
    {
        FileHelper.CreateDirectoryWithFullPermissionToEverybody(paths.LicensePath);

        var license = licenseLoader.Load(licType, source);

        if (license.LicenseFileStatus != LicenseFileStatus.Ok)
        {
            return false;
        }

        if (licenseLoader.LoadAndValidate(licType, source, null)!.LicenseStatus != LicenseStatus.Ok)
        {
            return false;
        }

        // Time-based licenses count as test licenses: they get the test file name outside
        // ClickOnce and the test registry entry.
        var isTestLicense = license.IsTimeBased;

        try
        {
            // Under ClickOnce the name depends only on the license type; elsewhere only on whether
            // the license is time-based.
            var destination = deploymentTypeProvider.IsClickOnce
                ? paths.GetStandardLicenseFileNamePathForClickOnceInstalledLicenses(licType == LicenseType.Emeas ? "eMeas.license" : "colibri.license")
                : paths.GetStandardLicenseFileNamePath(isTestLicense ? "ColibriTest.license" : "Colibri.license");

            // The comparison is on path strings, so two spellings of the same file count as
            // different paths.
            if (source != destination && File.Exists(destination))
            {
                try
                {
                    // Clearing attributes such as read-only lets the delete succeed; a failure
                    // here is only logged since the delete may still work.
                    File.SetAttributes(destination, FileAttributes.Normal);
                }
                catch (Exception e)
                {
                    log.LogError(e, "Tried to set license file attribute but it failed with following exception. However will try to delete old file and write the new one");
                }

                try
                {
                    File.Delete(destination);
                }
                catch (Exception e)
                {
                    log.LogError(e, "Could not delete the old license file under '{Destination}'. License installation failed. Try to remove the file manually.",
                        destination);
                    return false;
                }
            }

            // When the file is already in place it is copied to a temporary name and back, so it
            // is never copied onto itself, and the temporary copy is then removed.
            if (source == destination)
            {
                var destination1 = paths.GetStandardLicenseFileNamePath("temp.license");
                File.Copy(source, destination1, true);
                File.SetAttributes(destination, FileAttributes.Normal);
                File.Copy(destination1, destination, true);
                File.SetAttributes(destination1, FileAttributes.Normal);
                File.Delete(destination1);
            }
            else
            {
                File.Copy(source, destination, true);
            }

            // Runs only after the file is in place, so a failed copy leaves the registry
            // untouched.
            if (isTestLicense)
            {
                licenseRegistryReaderWriter.InstallTestLicense();
            }
            else
            {
                licenseRegistryReaderWriter.InstallPermanentLicense();
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
