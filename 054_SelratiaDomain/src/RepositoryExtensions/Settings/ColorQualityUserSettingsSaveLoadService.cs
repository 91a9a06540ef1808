/*
 * Adapts the per-user settings base class to ColorQualitySettings. Rows are keyed by user id and
 * the ColorQualitySettings type, blobs are compressed, and a new object stands in when no readable
 * row exists.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class ColorQualityUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<ColorQualitySettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    /// <summary>
    /// The base class calls this on each load that finds nothing readable, so every call returns a
    /// separate object.
    /// </summary>
    protected override ColorQualitySettings CreateDefault()
    {
        return new ColorQualitySettings();
    }

    protected override SettingsType SettingsType => SettingsType.ColorQualitySettings;
    protected override bool UseStreamCompressor => true;
}
