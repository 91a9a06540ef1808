/*
 * Holds the double-dash command-line option names as constants; const values are compiled into
 * referencing assemblies, so changing one requires rebuilding them.
 */
namespace Selvera.Evaluation.Common.Constants;

public static class ParamKeys
{
    public const string AutomaticPortSelectionParam = "--automatic-port-selection";
    public const string SettingServiceUrl = "--setting-service-url";
    public const string DisableAuthentication = "--disable-authentication";
    public const string Port = "--port";
    public const string LogLevel = "--log-level";
}
