/*
 * Bad-request error that names the setting and echoes the raw value that failed to parse.
 */
namespace Selratia.ColorHub.Exceptions;

public class SettingParseException: BadRequestException
{
    public SettingParseException(string settingName, string value) : base("Could not parse setting value for " + settingName + ". Found value: " + value)
    {
    }
}
