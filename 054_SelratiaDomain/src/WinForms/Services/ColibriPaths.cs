// Used by ServiceLegacyWindowsBindings, SpectrometerPathService, ConfigReader, the Selvera/PrismaPro
// writers and, through ColibriPaths.Instance, by other modules.
using System;
using System.IO;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Abstractions.Constants;
using Selratia.Licensing.Services;

namespace Selratia.Domain.WinForms.Services;

/// <summary>
/// The desktop's folders: the program folder, the machine-wide configuration folder
/// (common application data) and the user's configuration folder (local application data),
/// laid out as LicensingPaths lays them out for a release build.
/// </summary>
public sealed class ColibriPaths : IColibriPaths
{
    public static ColibriPaths Instance { get; } = new ColibriPaths();

    private ColibriPaths()
    {
        ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
        ConfigurationPath = GetConfigurationPath(Environment.SpecialFolder.CommonApplicationData);
        UserConfigurationPath = GetConfigurationPath(Environment.SpecialFolder.LocalApplicationData);
    }

    private static string GetConfigurationPath(Environment.SpecialFolder baseFolder)
    {
        return Path.Combine(Environment.GetFolderPath(baseFolder), ColibriPathsConstants.CompanyName,
            ColibriPathsConstants.AppName + ColibriPathsConstants.ReleaseSuffix, ColibriPathsConstants.ConfigDataDirectoryName);
    }

    public string ConfigurationPath { get; }

    public string UserConfigurationPath { get; }

    /// <summary>
    /// The program folder, ending with a directory separator.
    /// </summary>
    public string ApplicationPath { get; }

    /// <summary>
    /// The help files lie in the program folder (no trailing separator).
    /// </summary>
    public string DocPath => ApplicationPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

    /// <summary>
    /// Spectrometer and dispenser drivers lie in the program folder (no trailing separator).
    /// </summary>
    public string SpectrometerAndDispenserDriverPath => ApplicationPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

    /// <summary>
    /// The file in path; if it is not there but in the beta or alpha folder of the same
    /// version, that one (alpha before beta), as LicensingPaths does for a release build.
    /// </summary>
    public string GetExistingFileName(string path, string filename)
    {
        var p = path;
        if (!File.Exists(Path.Combine(path, filename)))
        {
            if (File.Exists(Path.Combine(LicensingPaths.BetaPath(path), filename)))
            {
                p = LicensingPaths.BetaPath(path);
            }

            if (File.Exists(Path.Combine(LicensingPaths.AlphaPath(path), filename)))
            {
                p = LicensingPaths.AlphaPath(path);
            }
        }

        return Path.Combine(p, filename);
    }
}
