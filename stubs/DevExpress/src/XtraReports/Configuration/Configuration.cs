// Stand-in written for this project for DevExpress (DevExpress.XtraReports.Configuration): report
// settings a program sets before loading layouts.
namespace DevExpress.XtraReports.Configuration;

/// <summary>Settings of layout loading.</summary>
public class Settings
{
    public static Settings Default { get; } = new Settings();

    public bool AllowCodeDomLayoutDeserialization { get; set; }
}
