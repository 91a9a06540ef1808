/*
 * Key name for the port setting in the configuration file.
 */
namespace Selratia.DORRORO.Colibri.Domain.Constants;

public static class EvmeriaControlConfigFileConstants
{
    public const string Port = "Port";
}
