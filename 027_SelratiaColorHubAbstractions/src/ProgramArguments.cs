/*
 * Parses command-line flags into read-only settings: a settings service URL, authentication and
 * remote-access switches, automatic port selection, a requested port and a log level.
 */
using System;
using System.Linq;

namespace Selratia.ColorHub.Abstractions;

public class ProgramArguments
{
    private const string DisableRemoteAccessBlockerParameter = "--disable-remote-access-blocker";

    public ProgramArguments(string[] args)
    {
        // These defaults of port -1 and log level 3 stay in place when no flag overrides them.
        RequestedPort = -1;
        LogLevelInt = 3;

        // Only the first occurrence of a flag counts, and a missing value after it yields an empty
        // string.
        var settingsServerIndex = Array.FindIndex(args, s => s == "--setting-service-url");
        if (settingsServerIndex > -1)
            SettingsServerUrl = args.ElementAtOrDefault(settingsServerIndex + 1) ?? "";
        else
            SettingsServerUrl = "";

        if (args.Contains("--disable-authentication"))
            DisableAuthentication = true;


        // Also turns authentication off and sets the port to 0. Because --port is read afterwards,
        // passing --automatic-port-selection --port 5000 gives RequestedPort 5000 while
        // RunningOnRandomPort stays true.
        if (args.Contains("--automatic-port-selection"))
        {
            RunningOnRandomPort = true;
            DisableAuthentication = true;
            RequestedPort = 0;
        }

        if (args.Contains(DisableRemoteAccessBlockerParameter))
            DisableRemoteAccessBlocker = true;

        var portIndex = Array.FindIndex(args, s => s == "--port");
        if (portIndex > -1)
        {
            // A value that is absent or not an integer leaves the earlier port unchanged, so
            // --port abc keeps -1, or 0 with automatic selection; --log-level is handled the same
            // way.
            if (int.TryParse(args.ElementAtOrDefault(portIndex + 1) ?? "", out var port))
                RequestedPort = port;
        }

        var logIndex = Array.FindIndex(args, s => s == "--log-level");
        if (logIndex > -1)
        {
            if (int.TryParse(args.ElementAtOrDefault(logIndex + 1) ?? "", out var log))
                LogLevelInt = log;
        }


    }

    public bool RunningOnRandomPort { get; }
    public bool DisableAuthentication { get; }
    public int RequestedPort { get; }
    public string SettingsServerUrl { get; }
    public int LogLevelInt { get; }
    public bool DisableRemoteAccessBlocker { get; }
}
