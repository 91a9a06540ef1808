/*
 * Gives the per-user settings base class what it needs for AbsorbencyDefinitionEditorSettings: a
 * new object as the fallback, the type key and the compressed blob format. Loading, saving and
 * user lookup all happen in the base class.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class AbsorbencyDefinitionEditorUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<AbsorbencyDefinitionEditorSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override AbsorbencyDefinitionEditorSettings CreateDefault()
    {
        return new AbsorbencyDefinitionEditorSettings();
    }

    /// <summary>
    /// Rows are matched by user id plus this key, so changing it leaves earlier saves unfound.
    /// </summary>
    protected override SettingsType SettingsType => SettingsType.SubstrateEditorSettings;
    protected override bool UseStreamCompressor => true;
}
