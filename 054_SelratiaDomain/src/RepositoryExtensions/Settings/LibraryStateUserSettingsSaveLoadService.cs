/*
 * Fits the per-user settings base class to LibraryStateSettings. Each user's row is found by id
 * and the LibraryStateSettings type, its blob is compressed, and a new object is returned when the
 * row is missing or cannot be parsed.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class LibraryStateUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<LibraryStateSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override LibraryStateSettings CreateDefault()
    {
        return new LibraryStateSettings();
    }

    protected override SettingsType SettingsType => SettingsType.LibraryStateSettings;
    /// <summary>
    /// Compressed blobs count as missing only when they are null or empty.
    /// </summary>
    protected override bool UseStreamCompressor => true;
}
