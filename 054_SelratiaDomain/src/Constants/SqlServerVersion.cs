/*
 * Lists SQL Server releases, each with its default compatibility level and a predicate over
 * compatibility levels. Supports asks whether one version's predicate accepts another version's
 * default level. GetFromDefaultCompatibilityType turns a level number back into a version. Every
 * instance registers itself under its version text from the private constructor, so two entries
 * with the same text would throw while the type is initialized.
 */
namespace Selratia.Domain.Constants;

public class SqlServerVersion
{
    private static readonly Dictionary<string, SqlServerVersion> Dictionary = [];

    public static readonly SqlServerVersion SqlServer2000 = new(
        "SQL Server 2000",
        80,
        b => 80 == b);

    public static readonly SqlServerVersion SqlServer2005 = new(
        "SQL Server 2005",
        90,
        b => 80 <= b && b <= 90);

    public static readonly SqlServerVersion SqlServer2008 = new(
        "SQL Server 2008",
        100,
        b => 80 <= b && b <= 100);

    public static readonly SqlServerVersion SqlServer2008R2 = new(
        "SQL Server 2008 R2",
        100,
        b => 80 <= b && b <= 100);

    public static readonly SqlServerVersion SqlServer2012 = new(
        "SQL Server 2012",
        110,
        b => 90 <= b && b <= 110);

    public static readonly SqlServerVersion SqlServer2014 = new(
        "SQL Server 2014",
        120,
        b => 100 <= b && b <= 120);

    public static readonly SqlServerVersion SqlServer2016 = new(
        "SQL Server 2016",
        130,
        b => 100 <= b && b <= 130);

    public static readonly SqlServerVersion SqlServer2017 = new(
        "SQL Server 2017",
        140,
        b => 100 <= b && b <= 140);

    public static readonly SqlServerVersion SqlServer2019 = new(
        "SQL Server 2019",
        150,
        b => 100 <= b && b <= 150);

    public static readonly SqlServerVersion SqlServer2022 = new(
        "SQL Server 2022",
        160,
        b => 100 <= b && b <= 160);
    
    public static readonly SqlServerVersion SqlServer2025 = new(
        "SQL Server 2025",
        170,
        b => 100 <= b && b <= 170);
    
    public static readonly SqlServerVersion SqlServerUnknown = new(
        "unknown",
        170,
        b => 100 <= b);

    private SqlServerVersion(
        string version,
        byte defaultLevel,
        Func<byte, bool> supportDelegate)
    {
        Version = version;
        DefaultLevel = defaultLevel;
        SupportDelegate = supportDelegate;

        Dictionary.Add(
            Version,
            this);
    }

    public string Version { get; }

    public byte DefaultLevel { get; }

    private Func<byte, bool> SupportDelegate { get; }

    /// <summary>
    /// Applies this version's predicate to the other version's default level. SQL Server 2012
    /// supports SQL Server 2005 because 90 lies within 90..110, but it does not support SQL Server
    /// 2000, since 80 is below 90.
    /// </summary>
    public bool Supports(SqlServerVersion version)
    {
        return SupportDelegate.Invoke(version.DefaultLevel);
    }

    public override string ToString()
    {
        return Version;
    }

    public static SqlServerVersion GetFromDefaultCompatibilityType(byte compatibility)
    {
        // An exact level match is tried first, taking the first entry in enumeration order where
        // levels repeat, as with 100 or 170. Failing that, it takes the last entry with a lower
        // level, and failing that, SqlServerUnknown. For example, 120 gives SQL Server 2014 and 70
        // gives SqlServerUnknown.
        return Dictionary.Values.FirstOrDefault(i => i.DefaultLevel == compatibility)
               ?? Dictionary.Values.LastOrDefault(
                   i => i.DefaultLevel <= compatibility)
               ?? SqlServerUnknown;
    }
}
