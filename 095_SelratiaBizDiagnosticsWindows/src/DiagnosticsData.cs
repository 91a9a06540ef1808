/*
 * Collects support text for a user or support report. Each instance fills its own supportInfo at
 * construction with version, cultures, processor count and the current log file contents. The
 * static systemInfo is filled from WMI by GatherData only once per process and is shared by all
 * instances. GetClipboardData formats both dictionaries, then license data, permissions, user
 * groups and loaded assemblies into bracketed sections. GatherData must run before
 * GetClipboardData. Otherwise the null systemInfo makes the formatting throw, and the outer catch
 * either logs the exception and returns partial text or rethrows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Licensing.Abstractions;
using Selratia.Permissions;
using log4net;

namespace Selratia.Biz.Diagnostics.Windows
{
  public class DiagnosticsData
  {
    /// <summary>
    /// Stays null until GatherData runs, and the SystemInfo property returns this shared instance.
    /// </summary>
    private static Dictionary<string, object> systemInfo;
    private readonly IDictionary<string, string> supportInfo = new Dictionary<string, string>();
    private readonly ILicenseManager licenseManager;

    /// <summary>
    /// If ServiceLocator.ObjectFactory is null, the version keys are missing and licenseManager
    /// stays null. The license section then fails inside its own try and prints its fallback
    /// message.
    /// </summary>
    public DiagnosticsData()
    {
      var versionHelper = ServiceLocator.ObjectFactory?.Create<IVersionHelper>();
      licenseManager = ServiceLocator.ObjectFactory?.Create<ILicenseManager>();
      if (versionHelper != null)
      {
        supportInfo["Version"] = versionHelper.ExtendedVersionCaption();
        supportInfo["ReleaseDateTime"] = versionHelper.ReleaseDateTimeUtc.ToString(CultureInfo.InvariantCulture);
      }
      var thread = Thread.CurrentThread;
      supportInfo["CurrentCulture"] = thread.CurrentCulture.DisplayName + " [" + thread.CurrentCulture.Name + "]";
      supportInfo["CurrentUICulture"] = thread.CurrentUICulture.DisplayName + " [" + thread.CurrentUICulture.Name +
                                         "]";
      supportInfo["ProcessorCount"] = Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture);

      // The log is read once here, so entries written after construction appear only if
      // LoadLogFile is called again.
      LoadLogFile();
    }

    /// <summary>
    /// Later calls return at once, even when an earlier query failed and left the dictionary partly
    /// filled.
    /// </summary>
    public static void GatherData()
    {
      if (systemInfo != null)
        return;
      systemInfo = new Dictionary<string, object>();
      GetManagementInfo("Win32_OperatingSystem", systemInfo);
      GetManagementInfo("Win32_Processor", systemInfo);
      GetManagementInfo("Win32_ComputerSystem", systemInfo);
    }

    /// <summary>
    /// The log is read from a temporary copy, and the copy is deleted afterwards. GetLoggingFile
    /// can itself redirect the appender to a temp path when the user lacks rights. The leading
    /// "\r\n" puts the content on its own lines after "LogFile = ".
    /// </summary>
    public void LoadLogFile()
    {
      if (ServiceLocator.ObjectFactory == null)
        return;
      var loggingFile = ServiceLocator.ObjectFactory.Create<ILoggerHelper>().GetLoggingFile();
      if (loggingFile != null && File.Exists(loggingFile))
      {
        var tempFileName = Path.GetTempFileName();
        File.Copy(loggingFile, tempFileName, true);
        var streamReader = new StreamReader(tempFileName);
        supportInfo["LogFile"] = "\r\n" + streamReader.ReadToEnd();
        streamReader.Close();
        File.Delete(tempFileName);
      }
      else
        supportInfo["LogFile"] = "";
    }

    /// <summary>
    /// If reportException is true, an exception is logged and the text built so far is returned. If
    /// it is false, the exception is rethrown. Sections are written in this order: support, system,
    /// license with permission legend, user groups and user permissions, then assemblies.
    /// </summary>
    public string GetClipboardData(bool reportException)
    {
      var stringBuilder = new StringBuilder();
      try
      {
        stringBuilder.Append("[Support Infos:]\n");
        foreach (var key in supportInfo.Keys)
        {
          stringBuilder.Append(key);
          stringBuilder.Append(" = ");
          supportInfo.TryGetValue(key, out var str);
          stringBuilder.Append(str);
          stringBuilder.Append("\n");
        }
        stringBuilder.Append("[System Infos:]\n");
        foreach (var key in systemInfo.Keys)
        {
          stringBuilder.Append(key);
          stringBuilder.Append(" = ");
          systemInfo.TryGetValue(key, out var obj);
          stringBuilder.Append(obj);
          stringBuilder.Append("\n");
        }

        stringBuilder.Append("[License:]\n");
        try
        {
          // The license XML is written only when a license is found, but the permission legend is
          // attempted either way. Any failure in either replaces the rest of this section with one
          // message.
          if (licenseManager.TryGetLicense(out var validLicense))
          {
            stringBuilder.Append(validLicense.LicenseXml);
            stringBuilder.Append("\n");
          }
          stringBuilder.Append("[Permissions Legend:]\n");
          foreach (var permString in licenseManager.GetLicensePermissions())
          {
            var permissionItem = Permission.GetPermissionItem(permString);
            if (permissionItem != null)
            {
              stringBuilder.Append(permissionItem.Oid);
              stringBuilder.Append(" = ");
              stringBuilder.Append(permissionItem.Description);
              stringBuilder.Append("(");
              stringBuilder.Append(permissionItem.Name);
              stringBuilder.Append(')');
            }
            else
            {
              stringBuilder.Append(permString);
              stringBuilder.Append(" is not a valid permission id");
            }
            stringBuilder.Append('\n');
          }
        }
        catch
        {
          stringBuilder.Append("No License Info available or there was an exception while collecting the License Info!\n");
        }

        stringBuilder.Append("[End-Of-License:]\n");
        stringBuilder.Append('\n');
        stringBuilder.Append("[User Groups:]\n");
        // This call does not use the null-conditional check the constructor uses, so a null
        // ObjectFactory throws here into the outer catch.
        var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
        if (principal != null)
        {
          foreach (var uuid in principal.UserGroupsFromClaims())
          {
            stringBuilder.Append(uuid);
            stringBuilder.Append('\n');
          }
          stringBuilder.Append('\n');
          stringBuilder.Append("[User Permissions:]\n");
          foreach (var uuid in principal.PermissionsFromClaims())
          {
            var permissionItemByOid = Permission.GetPermissionItemByOid(uuid);
            if (permissionItemByOid != null)
            {
              stringBuilder.Append(permissionItemByOid.Oid);
              stringBuilder.Append(" = ");
              stringBuilder.Append(permissionItemByOid.Description);
              stringBuilder.Append('(');
              stringBuilder.Append(permissionItemByOid.Name);
              stringBuilder.Append(')');
            }
            else
            {
              stringBuilder.Append(uuid);
              stringBuilder.Append(" is not a valid permission id");
            }
            stringBuilder.Append('\n');
          }
        }
        else
          stringBuilder.Append("No SelratiaPrincipal available!");

        stringBuilder.Append('\n');
        try
        {
          // If any assembly's Location throws, for example a dynamic assembly, the remaining
          // assemblies are skipped and a single message is appended.
          foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            stringBuilder.Append(assembly.FullName).Append(" from ").Append(assembly.Location).Append('\n');
        }
        catch
        {
          stringBuilder.Append("Could not get all Assembly data!");
        }
      }
      catch (Exception ex)
      {
        if (reportException)
          LogManager.GetLogger(GetType()).Error(ex.Message, ex);
        else
          throw;
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Each WMI property is stored as "Class.Property", e.g. "Win32_Processor.Name". When a class
    /// has several instances, later ones overwrite earlier ones under the same key. A failure shows
    /// a message box, and the caller still goes on to the next class.
    /// </summary>
    private static void GetManagementInfo(string queryObject, IDictionary<string, object> output)
    {
      try
      {
        foreach (ManagementBaseObject getObject in new ManagementObjectSearcher("SELECT * FROM " + queryObject).Get())
        {
          foreach (var propertyData in getObject.Properties)
            output[queryObject + "." + propertyData.Name] = propertyData.Value;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
      }
    }

    public Dictionary<string, object> SystemInfo
    {
      [DebuggerStepThrough]
      get => systemInfo;
    }

    public IDictionary<string, string> SupportInfo
    {
      [DebuggerStepThrough]
      get => supportInfo;
    }
  }
}
