/*
 * Blob-versioned settings model that can initialize its default values.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

public interface IWidgetSettingsModel : IHasBlobVersion
{
    void InitializeDefaults();
}
