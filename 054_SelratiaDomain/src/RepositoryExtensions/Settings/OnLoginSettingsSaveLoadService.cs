/*
 * Keeps one OnLoginSettings object for the whole system in the row with the fixed id
 * SettingsKey.OnLoginSettingsOid. The single-row base class stores it as uncompressed serialized
 * text.
 */
using System;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

internal class OnLoginSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISettingsRepository settingsRepository)
    : AbstractDatabaseSettingsSaveLoadService<OnLoginSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, settingsRepository)
{
    protected override OnLoginSettings CreateDefault()
    {
        // The default passes true to the constructor; the load-or-default path returns it without
        // saving it.
        return new OnLoginSettings(true);
    }

    protected override SettingsType SettingsType => SettingsType.OnLoginSettings;
    protected override bool UseStreamCompressor => false;
    protected override Guid SettingsOid => SettingsKey.OnLoginSettingsOid;
}
