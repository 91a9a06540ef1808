/*
 * Sets up the per-user settings base class for GroupSettings, keyed by user id and the
 * GroupSettings type and written as uncompressed serialized text. A new GroupSettings is the
 * fallback when a user's row is missing or unreadable.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class GroupUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<GroupSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override GroupSettings CreateDefault()
    {
        return new GroupSettings();
    }

    protected override SettingsType SettingsType => SettingsType.GroupSettings;
    /// <summary>
    /// Uncompressed, so blank or whitespace-only blobs count as missing.
    /// </summary>
    protected override bool UseStreamCompressor => false;
}
