/*
 * Contract for saving connection settings from the UI and loading them back.
 */
using Selratia.Framework.Abstractions.ConnectionSettings;

namespace Selratia.Emeas.Ui.Forms.Interfaces;

public interface IConnectionSettingsPersistenceForUi
{
    void SaveSettings(IConnectionSettings connectionSettings);
    IConnectionSettings LoadSettings();
}
