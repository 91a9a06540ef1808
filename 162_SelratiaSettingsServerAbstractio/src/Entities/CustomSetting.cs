/*
 * Holds one named setting value with its description, tied to a platform; every property is
 * nullable.
 */
namespace Selratia.SettingsServer.Abstractions.Entities;

public class CustomSetting
{
    public string? PlatformId { get; set; }
    public string? Identifier { get; set; }
    public string? SettingDescription { get; set; }
    public string? Value { get; set; }
}
