/*
 * Keeps one PowerBiSettings object in a single settings row with the fixed id
 * SettingsKey.PowerBiSettingsOid, with no user id involved. The single-row base class loads and
 * saves it as uncompressed serialized text.
 */
using System;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.PowerBi;

namespace Selratia.Domain.RepositoryExtensions.Settings;

internal class PowerBiUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISettingsRepository settingsRepository)
    : AbstractDatabaseSettingsSaveLoadService<PowerBiSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, settingsRepository)
{
    protected override PowerBiSettings CreateDefault()
    {
        return new PowerBiSettings();
    }

    protected override SettingsType SettingsType => SettingsType.PowerBiSettings;
    protected override bool UseStreamCompressor => false;
    /// <summary>
    /// All callers read and write this one row, so a save replaces the settings for everyone.
    /// </summary>
    protected override Guid SettingsOid => SettingsKey.PowerBiSettingsOid;
}
