using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Abstractions.ConnectionSettings;

namespace Selratia.Biz.LocalSettings;
// ReSharper disable once InconsistentNaming
/// <summary>
///   Dummy implementation of <see cref="IConnectionSettingsRepository" />
/// </summary>
public class DummyConnectionSettingsRepository : IConnectionSettingsRepository
{
  /// <summary>
  ///   Saves the provided settings
  /// </summary>
  /// <param name="connectionSettings">Settings to save.</param>
  /// <exception cref="NotImplementedException">Always in dummy implementation</exception>
  public void SaveSettings(IConnectionSettings connectionSettings)
  {
    // Any call throws, so no settings are ever persisted through this repository.
    throw new NotImplementedException();
  }

  /// <summary>
  ///   Loads the settings.
  /// </summary>
  /// <returns>The connection settings.</returns>
  /// <exception cref="NotImplementedException">Always in dummy implementation</exception>
  public IConnectionSettings LoadSettings()
  {
    // Any call throws, so callers get no settings back and must handle the exception.
    throw new NotImplementedException();
  }
}
