/*
 * Keeps one GlobalMaintenanceMessageSettings object for the whole system in the settings row with
 * the fixed id SettingsKey.GlobalMaintenanceMessageSettingsOid. It is stored as uncompressed
 * serialized text, and the single-row base class does the loading and saving.
 */
using System;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

/// <summary>
/// Internal, so it can be used only from within its own assembly.
/// </summary>
internal class GlobalMaintenanceMessageSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISettingsRepository settingsRepository)
    : AbstractDatabaseSettingsSaveLoadService<GlobalMaintenanceMessageSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, settingsRepository)
{
    protected override GlobalMaintenanceMessageSettings CreateDefault()
    {
        // Only the load-or-default path returns this; the plain load returns null instead.
        return new GlobalMaintenanceMessageSettings();
    }

    protected override SettingsType SettingsType => SettingsType.GlobalMaintenanceMessageSettings;
    protected override bool UseStreamCompressor => false;
    protected override Guid SettingsOid => SettingsKey.GlobalMaintenanceMessageSettingsOid;
}
