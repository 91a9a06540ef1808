/*
 * Configures the per-user settings base class for AniloxRollerEditorSettings, keyed by the
 * AniloxRollerEditorSettings type and stored compressed. The base class reads the user, loads or
 * saves the row, and falls back to the new object built here.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class AniloxRollerEditorUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<AniloxRollerEditorSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override AniloxRollerEditorSettings CreateDefault()
    {
        return new AniloxRollerEditorSettings();
    }

    protected override SettingsType SettingsType => SettingsType.AniloxRollerEditorSettings;
    /// <summary>
    /// If this flag changes, the base class parses existing rows with the other reader.
    /// </summary>
    protected override bool UseStreamCompressor => true;
}
