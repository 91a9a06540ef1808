/*
 * Names of command-line options, each written with a leading double dash, such as --port and
 * --log-level.
 */
namespace Selratia.ColorHub.Abstractions;

public static class ParamKeys
{
    public const string AutomaticPortSelectionParam = "--automatic-port-selection";
    public const string SettingServiceUrl = "--setting-service-url";
    public const string DisableAuthentication = "--disable-authentication";
    public const string Port = "--port";
    public const string LogLevel = "--log-level";
}
