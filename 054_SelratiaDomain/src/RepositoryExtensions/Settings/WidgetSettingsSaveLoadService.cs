/*
 * Saves and loads the current user's widget settings as one compressed settings row of type
 * WidgetSettings. The three spectrum chart settings models travel through their own blob
 * properties. Before saving, the widget settings serializer writes each model into its blob, and
 * then the whole WidgetSettings is serialized and compressed. After loading, each blob is turned
 * back into an ISpectrumChartSettingsModel. The user id comes from the claims principal, and
 * overloads also accept an explicit id.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.DependencyInjection;
using static Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions;
using Selratia.Domain.Abstractions.Constants;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class WidgetSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, SettingsSaveLoadService settingsSaveLoadService,
    IWidgetSettingsSerializationService widgetSettingsSerializationService, IObjectFactory objectFactory, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
{
    public async Task<bool> SaveWidgetSettingsForCurrentUserAsync(WidgetSettings widgetSettings, CancellationToken ct)
    {
        // Despite the shared name, this calls the overload that takes an explicit user id.
        return await SaveWidgetSettingsForCurrentUserAsync(GetUserId(), widgetSettings, ct).ConfigureAwait(false);
    }

    private string GetUserId()
    {
        return selratiaClaimsPrincipalProvider.ClaimsPrincipal?.UserId() ?? "";
    }

    public async Task<bool> SaveWidgetSettingsForCurrentUserAsync(string userId,  WidgetSettings widgetSettings, CancellationToken ct)
    {
        // An empty id, which GetUserId returns when there is no principal, makes the save return
        // false before the store is accessed.
        if (userId == "") return false;
        var settingsEntity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType.WidgetSettings, ct).ConfigureAwait(false);
        settingsSaveLoadService.CreateIfEmpty(ref settingsEntity, userId, SettingsType.WidgetSettings);

        // The chart models are written into blob properties on the passed-in object, so saving
        // changes the caller's WidgetSettings. This runs before the outer serialization so that
        // the fresh blobs are part of the saved state.
        widgetSettings.SpectrumChartSettingsBlob = widgetSettingsSerializationService.Serialize(widgetSettings.SpectrumChartSettings);
        widgetSettings.SpectrumChartSettingsForMeasurementsComparisonBlob = widgetSettingsSerializationService.Serialize(widgetSettings.SpectrumChartSettingsForMeasurementsComparison);
        widgetSettings.SpectrumChartSettingsForLibraryPreviewBlob = widgetSettingsSerializationService.Serialize(widgetSettings.SpectrumChartSettingsForLibraryPreview);

        settingsEntity.SettingsBlob = streamCompressor.Compress(stream =>
        {
            serializationService.Serialize(widgetSettings, stream, SerializationContext.BlobDeblob);
        });

        var result = await settingsSaveLoadService.TrySaveAsync(settingsEntity, ct).ConfigureAwait(false);

        return result;
    }

    public async Task<WidgetSettings> LoadWidgetSettingsForCurrentUserAsync(CancellationToken ct)
    {
        // With no principal, GetUserId returns an empty string, which the overload below rejects
        // with an ArgumentException; the save path returns false in the same case.
        return await LoadWidgetSettingsForCurrentUserAsync(GetUserId(), ct).ConfigureAwait(false);
    }

    public async Task<WidgetSettings> LoadWidgetSettingsForCurrentUserAsync(string userId, CancellationToken ct)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(userId);
        var settingsEntity = await settingsSaveLoadService.LoadSettingsByUserIdAndTypeAsync(userId, SettingsType.WidgetSettings, ct).ConfigureAwait(false);
        settingsSaveLoadService.CreateIfEmpty(ref settingsEntity, userId, SettingsType.WidgetSettings);

        var decompressedIntoStream = streamCompressor.DeCompressIntoStream(settingsEntity.SettingsBlob);
        var widgetSettings = serializationService.Deserialize<WidgetSettings>(decompressedIntoStream, SerializationContext.BlobDeblob);

        // A null result returns fresh defaults without restoring any chart model.
        if (widgetSettings == null)
        {
            return new WidgetSettings();
        }
        // Each blob is turned back into a chart model; the 'as' cast leaves the property null when
        // the result is not an ISpectrumChartSettingsModel.
        widgetSettings.SpectrumChartSettings = widgetSettingsSerializationService.DeBlobWidgetSettings(typeof(ISpectrumChartSettingsModel), widgetSettings.SpectrumChartSettingsBlob) as ISpectrumChartSettingsModel;
        widgetSettings.SpectrumChartSettingsForMeasurementsComparison = widgetSettingsSerializationService.DeBlobWidgetSettings(typeof(ISpectrumChartSettingsModel), widgetSettings.SpectrumChartSettingsForMeasurementsComparisonBlob) as ISpectrumChartSettingsModel;
        widgetSettings.SpectrumChartSettingsForLibraryPreview = widgetSettingsSerializationService.DeBlobWidgetSettings(typeof(ISpectrumChartSettingsModel), widgetSettings.SpectrumChartSettingsForLibraryPreviewBlob) as ISpectrumChartSettingsModel;
     
        return widgetSettings;
    }
}
