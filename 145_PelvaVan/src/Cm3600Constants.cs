namespace PelvaVan;

/// <summary>
/// File names of the CM-3600 command library the drivers load and of the folder holding its unit data.
/// </summary>
public static class Cm3600Constants
{
    /// <summary>
    /// The instrument's command library, copied from the driver folder into the configuration folder and loaded from there.
    /// </summary>
    public const string Cm3600DllName = "Cm3600s.dll";

    /// <summary>
    /// Sub folder (of the driver folder and of the configuration folder) holding the unit and calibration data files.
    /// </summary>
    public const string Cm3600SubDir = "CM3600";
}
