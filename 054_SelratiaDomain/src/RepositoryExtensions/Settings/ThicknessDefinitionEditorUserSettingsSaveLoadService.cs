/*
 * Configures the shared user-settings base class for thickness definition editor settings. Rows
 * use the ThicknessDefinitionEditorSettings type, a missing value defaults to a new
 * ThicknessDefinitionEditorSettings, and UseStreamCompressor is true. The class adds no other
 * members, so loading and saving come from the base class.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class ThicknessDefinitionEditorUserSettingsSaveLoadService(
    ISerializationService serializationService,
    IStreamCompressor streamCompressor,
    IColibriLoggerSingleton logger,
    SettingsSaveLoadService settingsSaveLoadService,
    IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<ThicknessDefinitionEditorSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override SettingsType SettingsType => SettingsType.ThicknessDefinitionEditorSettings;

    protected override ThicknessDefinitionEditorSettings CreateDefault()
    {
        return new ThicknessDefinitionEditorSettings();
    }

    protected override bool UseStreamCompressor => true;
}
