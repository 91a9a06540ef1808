/*
 * Reads the command-line arguments once, at construction, into a flag that turns off the remote
 * access blocker.
 */
using System;
using System.Linq;

namespace Selratia.SettingsServer.Abstractions;

// Simple class to parse command-line arguments
public class ProgramArguments(string[] args)
{
    private const string DisableRemoteAccessBlockerParameter = "--disable-remote-access-blocker";
    /// <summary>
    /// Needs an exact, case-sensitive match; without it the flag stays false.
    /// </summary>
    public bool DisableRemoteAccessBlocker { get; } = args.Contains(DisableRemoteAccessBlockerParameter) ? true : false;
}
