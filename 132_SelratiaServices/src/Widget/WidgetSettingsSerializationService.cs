/*
 * Turns stored widget settings blobs into settings models and back through ISerializationService,
 * using the BlobDeblob context. DeBlobWidgetSettings first resolves the concrete type bound to the
 * requested interface and migrates the blob for that type. It then deserializes the blob and falls
 * back to a new instance with defaults when that gives nothing. Failures during serialization and
 * deserialization are logged at debug level and turned into null, never thrown.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.DependencyInjection;
using System;

namespace Selratia.Services.Widget;

public class WidgetSettingsSerializationService : IWidgetSettingsSerializationService
{
    private readonly ISerializationService serializationService;
    private readonly IColibriLoggerSingleton log;
    private readonly IBlobMigrationService blobMigrationService;
    private readonly IObjectFactory objectFactory;

    public WidgetSettingsSerializationService(ISerializationService serializationService,
        IColibriLoggerSingleton log,
        IBlobMigrationService blobMigrationService,
        IObjectFactory objectFactory)
    {
        this.serializationService = serializationService;
        this.log                  = log;
        this.blobMigrationService = blobMigrationService;
        this.objectFactory        = objectFactory;
    }

    public IWidgetSettingsModel? DeBlobWidgetSettings(Type settingsModelType, string? settingsBlob)
    {
        // The concrete binding is resolved first, because migration and deserialization need the
        // real type, not the interface.
        Type concreteType = objectFactory.GetBinding(settingsModelType);

        settingsBlob = blobMigrationService.Migrate(settingsBlob, concreteType);

        IWidgetSettingsModel? settingsModel = null;
        // Only an empty migrated blob skips deserializing. A null blob still goes through, and
        // DeserializeAs returns null for it.
        if (settingsBlob != "")
        {
            settingsModel = DeserializeAs(concreteType, settingsBlob);
        }

        // A failed deserialization, or a result that is not an IWidgetSettingsModel, also ends
        // here. A new instance is then created for the requested type and given its defaults. The
        // result is null only when the factory's object is not a settings model.
        if (settingsModel == null)
        {
            settingsModel = objectFactory.Create(settingsModelType) as IWidgetSettingsModel;
            if (settingsModel != null) settingsModel.InitializeDefaults();
        }

        return settingsModel;
    }

    public T? DeserializeAs<T>(string widgetSettingsBlob) where T : IWidgetSettingsModel
    {
        return (T?)DeserializeAs(typeof(T), widgetSettingsBlob);
    }

    public IWidgetSettingsModel? DeserializeAs(Type type, string widgetSettingsBlob)
    {
        IWidgetSettingsModel? result = null;

        try
        {
            if (widgetSettingsBlob != null)
            {
                // The 'as' cast yields null, not an exception, when the deserialized object does
                // not implement IWidgetSettingsModel.
                result = serializationService.Deserialize(type, widgetSettingsBlob, SerializationContext.BlobDeblob) as IWidgetSettingsModel;
            }
        }
        catch (Exception exception)
        {
            log.Debug("Error while deserializing settings", exception);
        }

        return result;
    }

    public string? Serialize<T>(T? settings) where T : IWidgetSettingsModel
    {
        try
        {
            // Returns null after logging, so callers cannot tell a failed serialization from a
            // serializer that returned null.
            return serializationService.Serialize<T>(settings, SerializationContext.BlobDeblob);
        }
        catch (Exception exception)
        {
            log.Debug("Error while serializing settings", exception);
            return null;
        }
    }
}
