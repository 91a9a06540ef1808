/*
 * Configures the shared user-settings base class for import/export settings. Rows use the
 * UserImportExportSettings type, a missing value defaults to a new UserImportExportSettings, and
 * UseStreamCompressor is false. The class adds no other members, so loading and saving come from
 * the inherited base class.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class UserImportExportSettingsSaveLoadService(
    ISerializationService serializationService,
    IStreamCompressor streamCompressor,
    IColibriLoggerSingleton logger,
    SettingsSaveLoadService settingsSaveLoadService,
    IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<UserImportExportSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override SettingsType SettingsType => SettingsType.UserImportExportSettings;

    protected override UserImportExportSettings CreateDefault()
    {
        return new UserImportExportSettings();
    }

    protected override bool UseStreamCompressor => false;
}
