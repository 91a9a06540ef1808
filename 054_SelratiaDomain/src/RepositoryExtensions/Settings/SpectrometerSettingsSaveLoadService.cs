/*
 * Configures the shared user-settings base class for spectrometer settings. Rows use the
 * SpectrometerSettings type, and the default value has SelectedDevice set to the NoSelection
 * constant. UseStreamCompressor is false. Apart from these overrides and the constant, all
 * behaviour comes from AbstractUserSettingsSaveLoadService.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class SpectrometerSettingsSaveLoadService(
    ISerializationService serializationService,
    IStreamCompressor streamCompressor,
    IColibriLoggerSingleton logger,
    SettingsSaveLoadService settingsSaveLoadService,
    IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<SpectrometerSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override SettingsType SettingsType => SettingsType.SpectrometerSettings;

    /// <summary>
    /// A static constant, so every default instance starts with the same marker for no selected
    /// device.
    /// </summary>
    private static readonly string NoSelection = "";

    protected override SpectrometerSettings CreateDefault()
    {
        return new SpectrometerSettings
        {
            SelectedDevice = NoSelection
        };
    }

    protected override bool UseStreamCompressor => false;
}
