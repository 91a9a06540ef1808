/*
 * Bad-request error that names the missing setting and asks for it in the hub settings.
 */
namespace Selratia.ColorHub.Exceptions;

public class SettingNotDefinedException : BadRequestException
{
    public SettingNotDefinedException(string settingName) : base("Setting " + settingName + " not defined or found. Please define it in the hub settings.")
    {
    }
}
