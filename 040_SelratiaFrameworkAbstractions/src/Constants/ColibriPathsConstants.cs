/*
 * Holds string constants: a company and an application name, two directory names, and suffixes for
 * alpha, beta and release builds.
 */
namespace Selratia.Framework.Abstractions.Constants;

public static class ColibriPathsConstants
{
    public const string CompanyName = "Cyvavo";
    public const string AppName = "Colibri 22";
    public const string ConfigDataDirectoryName = "config";
    public const string LicenseDirectoryName = "license";
    public const string AlphaSuffix = "_Alpha";
    public const string BetaSuffix = "_Beta";
    public const string ReleaseSuffix = "";
}
