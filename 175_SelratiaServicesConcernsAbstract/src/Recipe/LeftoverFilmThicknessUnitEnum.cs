namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

/// <summary>
/// Represents the unit of measurement for film thickness.
/// </summary>
public enum LeftoverFilmThicknessUnitEnum
{
    /// <summary>
    /// Millimeter (mm).
    /// </summary>
    millimeter,

    /// <summary>
    /// Microns.
    /// </summary>
    microns,

    /// <summary>
    /// Inches.
    /// </summary>
    inches,

    /// <summary>
    /// Mils.
    /// </summary>
    mils,

    /// <summary>
    /// Grams per square meter (g/m²).
    /// </summary>
    g_m2,

    /// <summary>
    /// Cubic centimeters per square meter (cm³/m²).
    /// </summary>
    cm3pm2,

    /// <summary>
    /// BCM.
    /// </summary>
    bcm
}
