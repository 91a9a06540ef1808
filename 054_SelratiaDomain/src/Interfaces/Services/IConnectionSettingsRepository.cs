using Selratia.Framework.Abstractions.ConnectionSettings;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Used for store and retrieve IConnectionSettings
/// </summary>
public interface IConnectionSettingsRepository
{
    /// <summary>
    /// Storing the IConnectionSettings
    /// </summary>
    /// <param name="connectionSettings">The IConnectionSettings that should be stored</param>
    void SaveSettings(IConnectionSettings connectionSettings);

    /// <summary>
    /// Retrieves IConnectionSettings
    /// </summary>
    /// <returns>The stored IConnectionSettings</returns>
    IConnectionSettings LoadSettings();
}
