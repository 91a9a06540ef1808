/*
 * Holds one platform's settings, keyed by PlatformId; each value is an optional string.
 */
namespace Selratia.SettingsServer.Abstractions.Entities;

public class PlatformSettings
{
    public string? PlatformId { get; set; }
    public string? ConnectionString { get; set; }
    public string? InstrumattionId { get; set; }
    public string? EMeasPlatformId { get; set; }
}
