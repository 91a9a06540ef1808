/*
 * Turns version strings into SemVersion values. Strict semantic versions pass straight through;
 * otherwise only a leading major.minor.patch is kept. TryParse wraps Parse and turns every failure
 * into false, with Empty as the result.
 */
using System;
using System.Globalization;
using System.Numerics;
using System.Text.RegularExpressions;

using Semver;

namespace Selratia.Licensing.Services;

/// <summary>
/// Selratia currently uses a deviated version of the "Loose" parsing style of Semver to ensure backwards compatibility.
/// If Selratia is able to completely migrate to the Semver's "Strict" mode in the future, this class will no longer be needed.
/// </summary>
public static class SelratiaVersionParser
{
    private static SemVersion Empty => SemVersion.ParsedFrom(0, null, null, "", "");
    
    public static SemVersion Parse(string selratiaVersion)
    {
        if (SemVersion.TryParse(selratiaVersion, SemVersionStyles.Strict, out var semanticVersion))
        {
            return semanticVersion;
        }
        
        var simpleVersionRegex = Regex.Match(selratiaVersion, @"^([0-9]+)\.([0-9]+)\.([0-9]+)");
        
        if (!simpleVersionRegex.Success)
        {
            throw new FormatException($"'{selratiaVersion}' does not represent a valid semantic version number.");
        }
        
        // int.Parse throws OverflowException for a part above int.MaxValue, even though SemVersion
        // stores its parts as BigInteger.
        BigInteger major = int.Parse(simpleVersionRegex.Groups[1].Value, NumberFormatInfo.InvariantInfo);
        BigInteger minor = int.Parse(simpleVersionRegex.Groups[2].Value, NumberFormatInfo.InvariantInfo);
        BigInteger patch = int.Parse(simpleVersionRegex.Groups[3].Value, NumberFormatInfo.InvariantInfo);
        return SemVersion.ParsedFrom(major, minor, patch, "", "");
    }

    public static bool TryParse(string selratiaVersion, out SemVersion semanticVersion)
    {
        try
        {
            semanticVersion = Parse(selratiaVersion);
            return true;
        }
        catch (Exception)
        {
            // Any exception ends up here, including the ArgumentNullException that Regex.Match
            // throws for a null input, or an overflow.
            semanticVersion = Empty;
            return false;
        }
    }
}
