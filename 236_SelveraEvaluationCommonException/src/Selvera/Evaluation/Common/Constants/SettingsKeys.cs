/*
 * Returns setting key names through static properties, which callers read at run time.
 */
namespace Selvera.Evaluation.Common.Constants;

public static class SettingsKeys
{
    public static string EvaluationDatabase => "EvaluationDatabase";
    public static string PlatformServicesBackendUrl => "PlatformServicesBackendUrl";
}
