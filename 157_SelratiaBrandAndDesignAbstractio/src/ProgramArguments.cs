/*
 * Parses command-line switches into read-only settings: the settings service URL, authentication
 * and remote-access flags, automatic port selection, a requested port and a log level. Each switch
 * is found by exact match and only its first occurrence counts; a value switch reads the argument
 * right after it.
 */
using System.Linq;

namespace Selratia.BrandAndDesign.Abstractions;

/// <summary>
/// Process the command line arguments.
///<list type="number">
///<item>
/// <description>--disable-remote-access-blocker;</description></item>
/// <item>
/// <description>--log-level [7|6|5|4|3|2|1|0];</description></item>
/// <item>
/// <description>--automatic-port-selection;</description></item>
/// <item>
/// <description>--disable-authentication;</description></item>
/// <item>
/// <description>--setting-service-url;</description></item>
/// <item>
/// <description>--port.</description></item>
///</list>
/// </summary>
public class ProgramArguments
{
    private const string DisableRemoteAccessBlockerParameter = "--disable-remote-access-blocker";

    public bool RunningOnRandomPort { get; }
    public bool DisableAuthentication { get; }
    public int RequestedPort { get; }
    public string SettingsServerUrl { get; }
    public int LogLevelInt { get; }
    public bool DisableRemoteAccessBlocker { get; }

    public ProgramArguments(string[] args)
    {
        // -1 means no port was requested, and Warning stays the log level when --log-level is
        // absent or unparsable.
        RequestedPort = -1;
        LogLevelInt = LogLevelConstants.Warning;

        int idx = Array.FindIndex(args, s => s == "--setting-service-url");
        // A trailing --setting-service-url with nothing after it yields an empty string rather
        // than null.
        SettingsServerUrl = idx > -1 ? args.ElementAtOrDefault(idx + 1) ?? "" : "";

        if (args.Contains("--disable-authentication"))
        {
            DisableAuthentication = true;
        }

        if (args.Contains("--automatic-port-selection"))
        {
            RunningOnRandomPort = true;
            // Automatic port selection also disables authentication and requests port 0.
            DisableAuthentication = true;
            RequestedPort = 0;
        }

        if (args.Contains(DisableRemoteAccessBlockerParameter))
        {
            DisableRemoteAccessBlocker = true;
        }

        // Parsed after the automatic switch, so --port wins: "--automatic-port-selection --port
        // 5000" gives RequestedPort 5000 with RunningOnRandomPort still true.
        idx = Array.FindIndex(args, s => s == "--port");
        if (idx > -1)
        {
            if (Int32.TryParse(args.ElementAtOrDefault(idx + 1) ?? "", out var portNumber))
            {
                RequestedPort = portNumber;
            }
        }

        idx = Array.FindIndex(args, s => s == "--log-level");
        if (idx > -1)
        {
            // Any integer is stored as is, so "--log-level 7" gives 7; non-numeric text leaves
            // Warning.
            if (Int32.TryParse(args.ElementAtOrDefault(idx + 1) ?? "", out var logLevelInt))
            {
                LogLevelInt = logLevelInt;
            }
        }
    }
}
