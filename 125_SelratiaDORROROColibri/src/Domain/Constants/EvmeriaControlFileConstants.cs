/*
 * Fixed file name of this module's JSON settings file.
 */
namespace Selratia.DORRORO.Colibri.Domain.Constants;

public static class EvmeriaControlFileConstants
{
    public const string EvmeriaControlSettingsFileName = "B01Settings.json";
}
