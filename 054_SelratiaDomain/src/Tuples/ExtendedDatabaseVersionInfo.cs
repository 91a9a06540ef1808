/*
 * Carries parsed version numbers plus the raw version string, and reads markers from that string.
 * DoNotUpdate is fixed at construction. ToString joins the six numbers and the schema version with
 * dots.
 */
namespace Selratia.Domain.Tuples;

public record ExtendedDatabaseVersionInfo(DboSchemaVersionInfo VersionInfo, string Version, int Major, int Minor, int Build, int Revision,
    int SchemaVersion, int ProceduresVersion)
{
    public bool DoNotUpdate { get; } = Version.Contains("DONOTUPDATE");

    public override string ToString()
    {
        return $"{Major}.{Minor}.{Build}.{Revision}.{SchemaVersion}.{ProceduresVersion}.{VersionInfo.GetVersion()}";
    }

    public bool ContainsAllowedProceduresVersion(int proceduresVersion)
    {
        if (Version.Contains("ALLOWEDPROCEDURESVERSIONS"))
        {
            // This takes everything after the first 25 characters, which is the list only when the
            // string starts with the marker. For example, "ALLOWEDPROCEDURESVERSIONS3,4" gives
            // "3,4".
            string allowedProcedureVersions = Version.Substring("ALLOWEDPROCEDURESVERSIONS".Length, Version.Length - "ALLOWEDPROCEDURESVERSIONS".Length);
            string[] allowedVersions = allowedProcedureVersions.Split(',');
            foreach (string allowedVersion in allowedVersions)
            {
                // Entries that fail to parse are skipped. Surrounding spaces are accepted.
                if (int.TryParse(allowedVersion, out int parsedVersion) && parsedVersion == proceduresVersion)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the text between "PUBLISHER=" and the next ';', so "PUBLISHER=X;" gives "X". Without
    /// a following ';', Substring(0, -1) throws ArgumentOutOfRangeException.
    /// </summary>
    public string Publisher => !Version.Contains("PUBLISHER=") ? "" : Version.Substring(Version.IndexOf("PUBLISHER=", StringComparison.Ordinal) + "PUBLISHER=".Length).Substring(0,
        Version.Substring(Version.IndexOf("PUBLISHER=", StringComparison.Ordinal) + "PUBLISHER=".Length).IndexOf(';'));

    /// <summary>
    /// Uses the same extraction and the same closing-';' requirement for "PUBLICATION=".
    /// </summary>
    public string Publication => !Version.Contains("PUBLICATION=") ? "" : Version.Substring(Version.IndexOf("PUBLICATION=", StringComparison.Ordinal) + "PUBLICATION=".Length).Substring(0,
        Version.Substring(Version.IndexOf("PUBLICATION=", StringComparison.Ordinal) + "PUBLICATION=".Length).IndexOf(';'));
}
