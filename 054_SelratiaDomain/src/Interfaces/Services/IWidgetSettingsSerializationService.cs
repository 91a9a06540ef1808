/*
 * Declares a contract that turns widget settings models into string blobs and back, either with a
 * generic type or with a type known only at run time.
 */
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using System;

namespace Selratia.Domain.Interfaces.Services
{
    public interface IWidgetSettingsSerializationService
    {
        IWidgetSettingsModel DeBlobWidgetSettings(Type settingsModelType, string settingsBlob);
        T DeserializeAs<T>(string widgetSettingsBlob) where T : IWidgetSettingsModel;
        IWidgetSettingsModel DeserializeAs(Type type, string widgetSettingsBlob);
        /// <summary>
        /// Produces the string blob for a settings model.
        /// </summary>
        string Serialize<T>(T settings) where T : IWidgetSettingsModel;
    }
}
