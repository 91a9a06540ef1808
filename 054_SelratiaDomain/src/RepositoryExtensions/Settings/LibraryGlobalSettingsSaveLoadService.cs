/*
 * Keeps one LibraryGlobalSettings object shared by all users in the settings row with the fixed id
 * SettingsKey.LibraryGlobalSettingsOid. The single-row base class loads and saves it as
 * uncompressed serialized text.
 */
using System;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

internal class LibraryGlobalSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISettingsRepository settingsRepository)
    : AbstractDatabaseSettingsSaveLoadService<LibraryGlobalSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, settingsRepository)
{
    /// <summary>
    /// Only the load-or-default path uses this; the plain load hands back null for a missing or
    /// unreadable row.
    /// </summary>
    protected override LibraryGlobalSettings CreateDefault()
    {
        return new LibraryGlobalSettings();
    }

    protected override SettingsType SettingsType => SettingsType.LibraryGlobalSettings;
    protected override bool UseStreamCompressor => false;
    protected override Guid SettingsOid => SettingsKey.LibraryGlobalSettingsOid;
}
