/*
 * Handles desktop configuration tasks on Windows. It rewrites connection strings in the
 * application's XML config files, changes the account a Windows service runs under by calling
 * sc.exe, and reports on the current user and elevation. It can also restart the program elevated.
 * Each public operation returns true on success; on failure it returns false and puts a message in
 * an out parameter instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Linq;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Windows.Configuration;

/// <summary>
/// Application configuration, service account and elevation for the Windows desktop.
/// </summary>
public class ConfigurationService : IConfigurationService
{
    public bool UpdateSqlConnectionString(string appConfig, ColibriDatabaseConnection colibriDatabaseConnection, out string error)
    {
        error = string.Empty;
        try
        {
            // The main config is written first, so if the ".user" file then fails, the main file
            // stays changed while the method still returns false.
            UpdateConnectionStrings(appConfig, colibriDatabaseConnection.ConnectionString);
            var userConfig = appConfig + ".user";
            if (File.Exists(userConfig))
            {
                UpdateConnectionStrings(userConfig, colibriDatabaseConnection.ConnectionString);
            }

            return true;
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
    }

    private static void UpdateConnectionStrings(string configFile, string connectionString)
    {
        var document = XDocument.Load(configFile);
        // Every add element under any connectionStrings section gets the same string; names are
        // not checked.
        foreach (var add in document.Descendants("connectionStrings").Elements("add"))
        {
            add.SetAttributeValue("connectionString", connectionString);
        }

        document.Save(configFile);
    }

    /// <summary>
    /// The privileged tool that grants database access is not part of this installation,
    /// so the grant is refused with that reason.
    /// </summary>
    public bool GrantDatabaseAccess(ColibriDatabaseConnection colibriDatabaseConnection, string user, out string error)
    {
        // No attempt is made here; the call always returns false with this message.
        error = $"No privileged database access tool is installed in '{Application.StartupPath}'; access for '{user}' was not granted.";
        return false;
    }

    public bool ChangeServiceAccount(string serviceName, string username, string password, out string error)
    {
        error = string.Empty;
        try
        {
            // sc.exe expects a space after "obj=" and "password=", which is why the arguments are
            // written this way.
            var startInfo = new ProcessStartInfo("sc.exe", $"config \"{serviceName}\" obj= \"{username}\" password= \"{password}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using var process = Process.Start(startInfo);
            // Standard output is read to the end before WaitForExit, so a full output pipe cannot
            // block the child while this process waits for it.
            var output = process!.StandardOutput.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode == 0)
            {
                return true;
            }

            // Only standard output is captured, so the message is whatever sc.exe printed there.
            error = output;
            return false;
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
    }

    public bool IsElevated
    {
        get
        {
            using var identity = WindowsIdentity.GetCurrent();
            // Under UAC a filtered token does not pass this role check, so this is true only when
            // the process already runs elevated.
            return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }

    public string GetWindowsUserId()
    {
        using var identity = WindowsIdentity.GetCurrent();
        return identity.Name;
    }

    public bool RunElevated(out string error)
    {
        error = string.Empty;
        try
        {
            var startInfo = new ProcessStartInfo(Application.ExecutablePath,
                string.Join(" ", Environment.GetCommandLineArgs().Skip(1).Select(a => "\"" + a + "\"")))
            {
                // The "runas" verb only takes effect through the shell, so UseShellExecute must be
                // true; each original argument is wrapped in quotes.
                UseShellExecute = true,
                Verb = "runas"
            };
            Process.Start(startInfo);
            // This process exits only after the elevated copy has started; if the UAC prompt is
            // declined, Process.Start throws, the method returns false and this process keeps
            // running.
            Application.Exit();
            return true;
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
    }
}
