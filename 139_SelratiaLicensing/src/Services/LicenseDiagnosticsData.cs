/*
 * Collects text for a support report. The constructor records version, culture and processor
 * details and a copy of the current log file; a static step queries WMI once per process for
 * operating system, processor and computer details; GetClipboardData joins these with license XML,
 * a permission legend and loaded assemblies into one block of text. The system part is shared by
 * all instances and stays null until GatherData has run, so GatherData must be called before
 * GetClipboardData or the system section fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using System.Threading;
using Selratia.Permissions;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Logging;
using Microsoft.Extensions.Logging;

namespace Selratia.Licensing.Services;

public class LicenseDiagnosticsData
{
    /// <summary>
    /// Static and filled only once; later GatherData calls return without querying again, so values
    /// never refresh within the process.
    /// </summary>
    private static Dictionary<string, object>? systemInfo;
    private readonly ILicenseManager licenseManager;
    private readonly IDictionary<string, string> supportInfo = new Dictionary<string, string>();

    public LicenseDiagnosticsData(ILicenseManager licenseManager,
        IColibriVersionProvider versionProvider)
    {
        this.licenseManager = licenseManager;

        supportInfo["Version"] = versionProvider.SemVer.ToString();
        supportInfo["ReleaseDateTime"] = versionProvider.ReleaseDateTimeUtc.ToString(CultureInfo.InvariantCulture);
        var currentThread = Thread.CurrentThread;
        supportInfo["CurrentCulture"] = currentThread.CurrentCulture.DisplayName + " [" + currentThread.CurrentCulture.Name + "]";
        supportInfo["CurrentUICulture"] = currentThread.CurrentUICulture.DisplayName + " [" + currentThread.CurrentUICulture.Name + "]";
        supportInfo["ProcessorCount"] = Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture);

        // The log text is captured at construction; call LoadLogFile again to pick up later
        // entries.
        LoadLogFile();
    }

    public static void GatherData()
    {
        if (systemInfo != null)
        {
            return;
        }

        // gather system related data
        systemInfo = new Dictionary<string, object>();
        // Keys take the form class plus property name, for example "Win32_Processor.Name"; when a
        // class returns several objects, each later object overwrites the same keys.
        GetManagementInfo("Win32_OperatingSystem", systemInfo);
        GetManagementInfo("Win32_Processor", systemInfo);
        GetManagementInfo("Win32_ComputerSystem", systemInfo);
    }

    public void LoadLogFile()
    {
        var logFile = LicensingLogging.LogFilePath;

        if (!string.IsNullOrEmpty(logFile) && File.Exists(logFile))
        {
            // The log is read from a temporary copy that is deleted afterwards, so the reader
            // never holds the live log file open.
            var tempFilePath = Path.GetTempFileName();
            File.Copy(logFile, tempFilePath, true);
            var logFileReader = new StreamReader(tempFilePath);
            // The leading line break puts the log body on its own lines under the "LogFile = "
            // entry.
            supportInfo["LogFile"] = "\r\n" + logFileReader.ReadToEnd();
            logFileReader.Close();
            File.Delete(tempFilePath);
        }
        else
        {
            supportInfo["LogFile"] = "";
        }
    }

    /// <summary>
    /// With reportException true an error is logged and the text built so far is returned; with
    /// false it is rethrown. Failures inside the license and assembly sections are written into the
    /// text instead and never reach that choice.
    /// </summary>
    public string GetClipboardData(bool reportException)
    {
        var data = new StringBuilder();
        try
        {
            // support data
            data.Append("[Support Infos:]\n");
            foreach (var key in supportInfo.Keys)
            {
                data.Append(key);
                data.Append(" = ");
                supportInfo.TryGetValue(key, out var value);
                data.Append(value);
                data.Append('\n');
            }

            // system data
            data.Append("[System Infos:]\n");
            // Throws if GatherData has not run, which ends in the outer catch.
            foreach (var key in systemInfo!.Keys)
            {
                data.Append(key);
                data.Append(" = ");
                systemInfo.TryGetValue(key, out var value);
                data.Append(value);
                data.Append('\n');
            }

            // license data
            data.Append("[License:]\n");
            try
            {
                // Any exception while reading the license or its permissions replaces the rest of
                // that section with a fixed note; the report continues with the following
                // sections.
                if (licenseManager.TryGetLicense(out var license, LicenseType.All))
                {
                    data.Append(license.LicenseXml);
                    data.Append('\n');
                }

                data.Append("[Permissions Legend:]\n");
                var permissions = licenseManager.GetLicensePermissions();
                foreach (var permission in permissions)
                {
                    // Ids the permission table does not know are still listed, flagged as invalid.
                    var p = Permission.GetPermissionItem(permission);
                    if (p != null)
                    {
                        data.Append(p.Oid);
                        data.Append(" = ");
                        data.Append(p.Description);
                        data.Append('(');
                        data.Append(p.Name);
                        data.Append(')');
                    }
                    else
                    {
                        data.Append(permission);
                        data.Append(" is not a valid permission id");
                    }

                    data.Append('\n');
                }
            }
            catch
            {
                data.Append("No License Info available or there was an exception while collecting the License Info!\n");
            }

            data.Append("[End-Of-License:]\n");

            data.Append('\n');
            data.Append("[User Groups:]\n");
            data.Append("No ColibriPrincipal available!");

            data.Append('\n');

            // load assemblies
            try
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    data.Append(assembly.FullName).Append(" from ").Append(assembly.Location);
                }
            }
            catch
            {
                data.Append("Could not get all Assembly data!");
            }
        }
        catch (Exception ex)
        {
            if (reportException)
            {
                LicensingLogging.CreateLogger<LicenseDiagnosticsData>().LogError(ex, "{Message}", ex.Message);
            }
            else
            {
                throw;
            }
        }

        return data.ToString();
    }

    // ReSharper disable once ParameterTypeCanBeEnumerable.Local
    private static void GetManagementInfo(string queryObject, IDictionary<string, object> output)
    {
        try
        {
            var mo = new ManagementObjectSearcher("SELECT * FROM " + queryObject);
            foreach (var obj in mo.Get())
            {
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (var property in obj.Properties)
                {
                    output[queryObject + '.' + property.Name] = property.Value;
                }
            }
        }
        catch (Exception)
        {
            // Failures are recorded under a single "Error" key, so entries already read for a
            // class stay and a later failure overwrites the same key.
            output["Error"] = "Reading Management Info";
        }
    }

    public Dictionary<string, object> SystemInfo => systemInfo!;

    public IDictionary<string, string> SupportInfo => supportInfo;
}
