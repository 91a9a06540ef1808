/*
 * Works out where license files and configuration live. The inputs are the deployment type
 * (ClickOnce or setup), the session type (terminal server or not) and the version's prerelease
 * tag. The constructor computes the paths once and creates most directories with full permission
 * for everyone through FileHelper. GetColibriSpecificVersionDependentPath adds the
 * per-version-type suffix. GetExistingFileName resolves a file name, falling back to an alpha or
 * beta sibling folder when the file exists only there. The two GetStandardLicenseFileNamePath
 * methods apply this to the ClickOnce user path or the shared license path.
 */
using System;
using System.IO;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Entities;
using Semver;

namespace Selratia.Licensing.Services
{
    /// <summary>
    ///     Class which provides Licensing path information
    /// </summary>
    public class LicensingPaths
    {
        public const string ColibriClickOnceLicenseFile = "colibri.license";
        public const string EmeasClickOnceLicenseFile = "eMeas.license";
        public const string ColibriPermanentLicenseFile = "Colibri.license";
        public const string ColibriTestLicenseFile = "ColibriTest.license";

        /// <summary>
        ///     Path of ApplicationConfiguration
        /// </summary>
        public string ConfigurationPath { get; }

        /// <summary>
        ///     Path of the user specific ApplicationConfiguration
        /// </summary>
        public string UserConfigurationPath { get; }

        /// <summary>
        ///     Path of the License files
        /// </summary>
        public string LicensePath { get; }

        /// <summary>
        ///     Path of the License files
        /// </summary>
        public string LocalUserClickOnceLicensePath { get; }

        /// <summary>
        ///     Path of application.
        /// </summary>
        public string ApplicationPath { get; }

        /// <summary>
        /// Captured once in the constructor and read by the suffix logic and the file lookup.
        /// </summary>
        private readonly SemVersion semVer;

        /// <summary>
        ///     Constrcutor
        /// </summary>
        /// <param name="versionProvider"></param>
        /// <param name="sessionTypeProvider"></param>
        /// <param name="suppressException"></param>
        /// <param name="deploymentTypeProvider"></param>
        public LicensingPaths(IColibriVersionProvider versionProvider, IDeploymentTypeProvider deploymentTypeProvider,
            ISessionTypeProvider sessionTypeProvider, bool suppressException)
        {
            // Assigned before the try block, so the path methods still have a version even when a
            // later step fails and the exception is suppressed.
            semVer = versionProvider.SemVer;

            try
            {
                // The location of the assembly containing this class, not necessarily the entry
                // executable.
                var applicationLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;

                // GetDirectoryName returns null for an empty or root location. In that case every
                // path property stays null.
                ApplicationPath = Path.GetDirectoryName(applicationLocation);

                if (ApplicationPath != null)
                {
                    // Used only for ConfigurationPath: per-user local data in terminal server
                    // sessions, shared common data otherwise.
                    var basePath = sessionTypeProvider.IsTerminalServerSession
                        ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                        : Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                    // In ClickOnce, license files sit next to the application, and no license or
                    // user-configuration directory is created in this branch.
                    if (deploymentTypeProvider.IsClickOnce)
                    {
                        LicensePath = ApplicationPath;
                        LocalUserClickOnceLicensePath = Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cyvavo",
                            "license");
                        UserConfigurationPath = Path.Combine(
                            GetColibriSpecificVersionDependentPath(
                                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)),
                            "config");
                    }
                    else
                    {
                        // In setup installs, licenses go to a shared folder under common
                        // application data, created with full permissions so that any user can
                        // write there.
                        LicensePath =
                            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "Cyvavo", "license");
                        FileHelper.CreateDirectoryWithFullPermissionToEverybody(LicensePath);
                        UserConfigurationPath = Path.Combine(
                            GetColibriSpecificVersionDependentPath(
                                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)),
                            "config");
                        FileHelper.CreateDirectoryWithFullPermissionToEverybody(UserConfigurationPath);
                    }

                    // For example, with a beta prerelease the folder gets the "_Beta" suffix, and
                    // config is placed beneath it.
                    var basePathWithColibriSpecificVersion = GetColibriSpecificVersionDependentPath(basePath);
                    FileHelper.CreateDirectoryWithFullPermissionToEverybody(basePathWithColibriSpecificVersion);
                    ConfigurationPath = Path.Combine(basePathWithColibriSpecificVersion, "config");
                    FileHelper.CreateDirectoryWithFullPermissionToEverybody(ConfigurationPath);
                }
            }
            catch (Exception)
            {
                // When suppressException is true, the exception is dropped and every property
                // assigned after the failing step stays null.
                if (!suppressException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        ///     Get path including _Alpha, or _Beta dependent on semVersion.
        /// </summary>
        /// <param name="inPath"></param>
        /// <returns></returns>
        public string GetColibriSpecificVersionDependentPath(string inPath)
        {
            // Two fixed folder names are appended first; the version suffix is then added to the
            // last one.
            inPath = Path.Combine(inPath, "Cyvavo", "Colibri 22");
            var versionType = VersionType.GetVersionTypeFromString(semVer.Prerelease);
            switch (versionType.Enum)
            {
                case VersionType.VersionTypeEnum.Alpha:
                    inPath += "_Alpha";
                    break;
                case VersionType.VersionTypeEnum.Beta:
                case VersionType.VersionTypeEnum.Gamma:
                    inPath += "_Beta";
                    break;
                // Release, release candidate and bug-fix builds share the unsuffixed folder.
                case VersionType.VersionTypeEnum.Release:
                case VersionType.VersionTypeEnum.ReleaseCandidate:
                case VersionType.VersionTypeEnum.BugFix:
                    inPath += "";
                    break;
                // Any other enum value stops path building with an exception.
                default:
                    throw new ArgumentOutOfRangeException(nameof(versionType), versionType,
                        "Unknown version type.");
            }

            return inPath;
        }

        /// <summary>
        /// Finds the last occurrence of the fixed product folder name and replaces whatever follows
        /// it, up to the next separator, with versionSuffix. For example, a segment
        /// "&lt;name&gt;_Alpha" with suffix "_Beta" becomes "&lt;name&gt;_Beta", and the rest of
        /// the path is kept. Paths without the name come back unchanged.
        /// </summary>
        private static string GetRealPath(string path, string versionSuffix)
        {
            var versionStringPosition = path.LastIndexOf("Colibri 22", StringComparison.Ordinal);
            if (versionStringPosition == -1)
            {
                return path;
            }

            var nextSlashAfterVersionPartString =
                path.IndexOf(Path.DirectorySeparatorChar, versionStringPosition);

            if (nextSlashAfterVersionPartString == -1)
            {
                // With no separator after the name, everything following it is replaced by the
                // suffix.
                path = path.Substring(0, versionStringPosition + "Colibri 22".Length) + versionSuffix;
            }
            else
            {
                path = path.Substring(0, versionStringPosition + "Colibri 22".Length) + versionSuffix +
                       path.Substring(nextSlashAfterVersionPartString);
            }

            return path;
        }

        public static string BetaPath(string path)
        {
            return GetRealPath(path, "_Beta");
        }

        public static string AlphaPath(string path)
        {
            return GetRealPath(path, "_Alpha");
        }
        
        /// <summary>
        /// The given path wins when the file exists there. Otherwise, beta and gamma builds look in
        /// the alpha sibling folder, and release-type builds check beta, then alpha. Because alpha
        /// is checked last, it wins when both exist. Alpha builds have no fallback.
        /// </summary>
        public string GetExistingFileName(string path, string filename)
        {
            var versionType = VersionType.GetVersionTypeFromString(semVer.Prerelease);
            var p = path;
            if (!File.Exists(Path.Combine(path, filename)))
            {
                switch (versionType.Enum)
                {
                    case VersionType.VersionTypeEnum.Alpha:
                        break;
                    case VersionType.VersionTypeEnum.Beta:
                    case VersionType.VersionTypeEnum.Gamma:
                        if (File.Exists(Path.Combine(AlphaPath(path), filename)))
                        {
                            p = AlphaPath(path);
                        }

                        break;
                    case VersionType.VersionTypeEnum.Release:
                    case VersionType.VersionTypeEnum.ReleaseCandidate:
                    case VersionType.VersionTypeEnum.BugFix:
                        if (File.Exists(Path.Combine(BetaPath(path), filename)))
                        {
                            p = BetaPath(path);
                        }

                        if (File.Exists(Path.Combine(AlphaPath(path), filename)))
                        {
                            p = AlphaPath(path);
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // The chosen directory is created even when no file was found, so the returned path
            // can be written to directly.
            FileHelper.CreateDirectoryWithFullPermissionToEverybody(p);
            return Path.Combine(p, filename);
        }

        /// <summary>
        /// Meant for ClickOnce deployments, where the constructor sets
        /// LocalUserClickOnceLicensePath; outside ClickOnce that property is null.
        /// </summary>
        public string GetStandardLicenseFileNamePathForClickOnceInstalledLicenses(string fileNameWithExtensionWithoutPath)
        {
            return GetExistingFileName(
                LocalUserClickOnceLicensePath, fileNameWithExtensionWithoutPath);
        }

        /// <summary>
        ///     Verzeichnis jenachdem ob Clickonce (Anwendungsverzeichnis) oder Setup (für alle user (profiles)
        ///     (per common app data) )
        /// </summary>
        /// <param name="fileNameWithExtensionWithoutPath"></param>
        /// <returns></returns>
        public string GetStandardLicenseFileNamePath(string fileNameWithExtensionWithoutPath)
        {
            // LicensePath is the application folder under ClickOnce and the shared common-data
            // license folder under setup.
            return GetExistingFileName(LicensePath, fileNameWithExtensionWithoutPath);
        }
    }
}
