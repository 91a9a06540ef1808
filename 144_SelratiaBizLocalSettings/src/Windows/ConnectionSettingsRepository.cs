using Newtonsoft.Json;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Abstractions.ConnectionSettings;
using Selratia.Framework.ConnectionSettings;

namespace Selratia.Biz.LocalSettings.Windows;

/// <summary>
///   The desktop's proxy settings (<see cref="IConnectionSettings" />), kept as JSON in the user's
///   configuration folder beside UserSettings.xml.
/// </summary>
public class ConnectionSettingsRepository : IConnectionSettingsRepository // used by BizLocalSettingsWindowsBindings
{
  /// <summary>
  ///   The file the settings are kept in: ConnectionSettings.json in the user's configuration folder.
  /// </summary>
  private static string SettingsFile =>
    System.IO.Path.Combine(Selratia.Domain.WinForms.Services.ColibriPaths.Instance.UserConfigurationPath, "ConnectionSettings.json");

  /// <summary>
  ///   Writes the settings to the user's connection settings file, replacing what was saved before.
  /// </summary>
  /// <param name="connectionSettings">Settings to save.</param>
  public void SaveSettings(IConnectionSettings connectionSettings)
  {
    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(SettingsFile));
    System.IO.File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(connectionSettings, Formatting.Indented));
  }

  /// <summary>
  ///   Loads the settings last saved; without a saved file, the defaults of
  ///   <see cref="ConnectionSettings" /> (system proxy, system credentials).
  /// </summary>
  /// <returns>The connection settings.</returns>
  public IConnectionSettings LoadSettings()
  {
    if (!System.IO.File.Exists(SettingsFile))
    {
      return new ConnectionSettings();
    }

    return JsonConvert.DeserializeObject<ConnectionSettings>(System.IO.File.ReadAllText(SettingsFile));
  }
}
