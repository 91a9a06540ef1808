/*
 * Adds local-only options to the base argument parsing: turning off authentication, automatic port
 * selection and an explicit port. The base constructor reads its flag first. Each value is then
 * set once in this constructor and stays false or null when its argument is absent.
 */
using System;
using System.Linq;

namespace Selratia.SettingsServer.Abstractions;

public class ProgramArgumentsLocal : ProgramArguments
{
    private const string DisableAuthorizationParameter = "--disable-authentication";
    private const string AutomaticPortSelectionParameter = "--automatic-port-selection";
    private const string PortParameter = "--port";

    public bool DisableAuthentication { get; } = false;
    public bool AutomaticPortSelection { get; } = false;

    private readonly int? _requestedPort;
    public int? RequestedPort => _requestedPort;

    // Simple class to parse command-line arguments
    public ProgramArgumentsLocal(string[] args) : base(args)
    {
        if (args.Contains(DisableAuthorizationParameter))
        {
            DisableAuthentication = true;
        }

        if (args.Contains(AutomaticPortSelectionParameter))
        {
            AutomaticPortSelection = true;
            _requestedPort = null;
        }

        // Runs after the automatic-selection check, so a port given with --port is kept even when
        // --automatic-port-selection is also present.
        var index = Array.FindIndex(args, (s) => s == PortParameter);
        if (index > -1)
        {
            int res;
            // Takes the argument after --port: "--port 5000" gives 5000, while a missing or
            // non-numeric value gives null.
            var isParsedSuccessfuly = int.TryParse(args.ElementAtOrDefault(index + 1) ?? "", out res);
            _requestedPort = isParsedSuccessfuly ? res : null;
        }
    }
}
