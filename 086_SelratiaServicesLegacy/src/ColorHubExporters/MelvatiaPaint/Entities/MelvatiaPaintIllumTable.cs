namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

/// <summary>
/// Stores metadata about a general illumionant
/// </summary>
public class MelvatiaPaintIllumTable
{
    /// <summary>
    /// All three fields are plain strings with no defaults or checks.
    /// </summary>
    public string Description { get; set; }
    public string IllumId { get; set; }
    public string IllumIdSecondary { get; set; }
}
