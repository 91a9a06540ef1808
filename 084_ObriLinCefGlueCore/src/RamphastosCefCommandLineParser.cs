/*
 * Passes the main process's id to child processes through a command-line switch and reads it back.
 * AddProcessIdSwitch appends the current process id under ramMainProcessId. GetProcessId scans the
 * arguments in order and tries the prefixes "--", "-" and "/" on each. It returns the first id
 * that parses.
 */
using System;
using System.Diagnostics;
using ObriLin.Core.Logging;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core
{
    public static class RamphastosCefCommandLineParser
    {
        public const string RamphastosBrowserProcessIdSwitch = "ramMainProcessId";
        private const string SwitchChars1 = "--";
        private const string SwitchChars2 = "-";
        private const string SwitchChars3 = "/";

        private static readonly IRamphastosLogger Logger = RamphastosLogging
              .GetLogger(typeof(RamphastosCefCommandLineParser));

        public static int GetProcessId(string[] args)
        {
            if (args != null && args.Length > 0)
            {
                foreach (string arg in args)
                {
                    int? processArgument = TryGetProcessIdArgument(arg, SwitchChars1);
                    if (processArgument != null)
                    {
                        return processArgument.Value;
                    }
                    processArgument = TryGetProcessIdArgument(arg, SwitchChars2);
                    if (processArgument != null)
                    {
                        return processArgument.Value;
                    }
                    processArgument = TryGetProcessIdArgument(arg, SwitchChars3);
                    if (processArgument != null)
                    {
                        return processArgument.Value;
                    }
                }
            }
            // -1 when args is null or empty, or when no argument carries a parseable id.
            return -1;
        }

        private static int? TryGetProcessIdArgument(string arg, string switchChar)
        {
            if (arg != null)
            {
                // The match uses the lowercased switch name, so "--rammainprocessid=1234" matches
                // but "--ramMainProcessId=1234" does not.
                if (arg.StartsWith(switchChar) && arg.StartsWith(switchChar + RamphastosBrowserProcessIdSwitch.ToLowerInvariant()))
                {
                    try
                    {
                        // The +1 skips one separator character. Example: "--rammainprocessid=1234"
                        // gives 2 + 16 + 1 = 19, and Substring(19) is "1234". The bare switch with
                        // nothing after it is too short, so Substring throws, the exception is
                        // logged, and null is returned.
                        string processIdString = arg.Substring(switchChar.Length + RamphastosBrowserProcessIdSwitch.Length + 1);
                        int id;
                        if (int.TryParse(processIdString, out id))
                        {
                            return id;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(
                              "Exception while trying to read processId of main process from command line arguments. Automatic detection of rough processes will fail.",
                              ex);
                    }
                }
            }
            return null;
        }

        public static void AddProcessIdSwitch(CefCommandLine commandLine)
        {
            int id = Process.GetCurrentProcess().Id;
            // The id is stored as the switch value, which GetProcessId later reads in a child
            // process.
            commandLine.AppendSwitch(RamphastosBrowserProcessIdSwitch, id.ToString());
        }
    }
}
