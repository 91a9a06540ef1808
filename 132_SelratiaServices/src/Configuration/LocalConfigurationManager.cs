/*
 * Looks up a setting first in the user-level environment variable named COLIBRI_ plus the setting
 * name, then in the app settings. A null or empty result becomes null. Otherwise a literal
 * backslash-n, backslash-r or backslash-t in the value is turned into a real newline, carriage
 * return or tab.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Configuration;

public class LocalConfigurationManager : IConfigurationManager
{
    public string? GetSetting(string name)
    {
        return GetSettingStatic(name);
    }

    public static string? GetSettingStatic(string name)
    {
        var result = Environment.GetEnvironmentVariable("COLIBRI_" + name, EnvironmentVariableTarget.User) ??
                     System.Configuration.ConfigurationManager.AppSettings.Get(name);

        if (String.IsNullOrEmpty(result))
        {
            return null;
        }

        result = result.Replace("\\n", "\n");
        result = result.Replace("\\r", "\r");
        result = result.Replace("\\t", "\t");

        return result;
    }
}
